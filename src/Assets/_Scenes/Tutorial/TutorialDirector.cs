/*
 * Runs the tutorial scene. Awake makes sure the system objects and save data exist, gathers the
 * pages under Page and lays out one pagination icon per page. Arrow buttons, pagination taps and
 * flicks all start WaitMove, which cancels any move in progress, shifts every page by moveWidth
 * per page and updates nowPage, the arrows and the icons. GotoSlideTutorial fades to a second
 * canvas where each one-finger release steps through _slideList and reveals panels, until End
 * either opens a popup or, on the first clear, saves and loads the main game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Implements IFlickReceiver so TouchManager can deliver flicks here after Awake registers this
/// object.
/// </summary>
public class TutorialDirector : MonoBehaviour, IFlickReceiver
{
    // ページに格納するオブジェクトの最大値
    private const int SCREEN_ITEM_MAX = 9;

    // プレハブ系
    [SerializeField]
    public GameObject _mainCanvas = null;
    [SerializeField]
    public GameObject _slideTutorialCanvas = null;
    /// <summary>
    /// Shown in place of _mainCanvas once the slide tutorial begins.
    /// </summary>
    [SerializeField]
    public RectTransform _itemPrefab = null;
    [SerializeField]
    public RectTransform[] _pagePrefab = null;
    /// <summary>
    /// Cloned once per page to build the pagination row.
    /// </summary>
    [SerializeField]
    public RectTransform _pagination = null;
    /// <summary>
    /// Indexed by the Pagination values unselect and select.
    /// </summary>
    [SerializeField]
    public Sprite[] _paginationIcon = null;

    // スクロールが１ページごとに移動する距離
    [SerializeField]
    public int moveWidth = 0;

    [HideInInspector]
    // 選択されているアイテム
    public int selectItem = 0;

    /// <summary>
    /// Set in Awake to the number of children under Page.
    /// </summary>
    [HideInInspector]
    // ページの最大数
    public int maxPage = 0;

    // 現在のページ数
    [HideInInspector]
    public int nowPage = 1;

    // ページ移動をキャンセルされた時のために保持しておく変数
    private int tempPage = 1;

    /// <summary>
    /// True while a WaitMove coroutine runs, so the next move request stops it before starting its
    /// own.
    /// </summary>
    private bool isMove = false;

    // 画面上に表示されているアイテム
    public List<ItemInfo> itemList = new List<ItemInfo>();

    //  1ページ分のアイテムが格納されたRecttransform List
    private List<RectTransform> pageList = new List<RectTransform>();

    // X座標保存用List
    private List<float> pagePosXList = new List<float>();

    // ページネーション用Rect Transform List
    [HideInInspector]
    public List<RectTransform> paginationList = new List<RectTransform>();

    // トランジション
    private Transition_Tutorial _transition = null;

    // スライドチュートリアル用のページ別トランジションアニメーション
    private Transition_SlideTutorial _transition_slide = null;

    // ページ移動コルーチン
    private Coroutine coroutine;

    // AdMobバナー
    private AdsManager _adsManager = null;

    // スライドチュートリアル最後に移動するページ名リスト
    string[] _slideList = new string[]
    {
        "Page_1/Message_1", "Page_1/Message_2", "Page_1/Message_4",
        "Page_2", "Page_2/Message_3", "Page_3",
        "Page_3/Message_3", "Page_4", "Page_4/Message_3", "End",
    };

    /// <summary>
    /// Set once the fade into the slide tutorial finishes; Update ignores touches until then.
    /// </summary>
    private bool isSlideTutorial = false;

    /// <summary>
    /// Next entry of _slideList; once it reaches the list's length after End, further taps do
    /// nothing.
    /// </summary>
    private int slideIndex = 0;

    /// <summary>
    /// True during staggered reveals, so taps cannot skip ahead.
    /// </summary>
    private bool isAnimate = false;

    // Standby
    private void Awake()
    {
        GameManager gameManager = GameManager.sharedInstance;

        // システムプレハブをロードする
        GlobalRoot.create();
        // Created only when none exists, so a second SoundManager is not added.
        if (SoundManager.Instance == null)
        {
            GameObject prefab = Resources.Load<GameObject>("Prefab/SoundManager");
            Instantiate(prefab);
        }

        // セーブデータをロードする
        if (!DataManager.LoadData())
        {
            // With no readable save, the lists are built first and then GameManager.InitData fills
            // the simple fields without touching the lists.
            GameManager.sharedInstance.uData.item = ItemController.InitData();
            GameManager.sharedInstance.uData.stage = ReadStageInfo.InitData();
            GameManager.sharedInstance.uData.scenario = ReadScenarioInfo.InitData();
            GameManager.InitData();
        }

        // Touch input is enabled and this object is registered so flicks reach OnFlickReceive.
        TouchManager.sharedInstance.SetEnable(true);

        // フリック検知が有効になっているオブジェクトを設定
        TouchManager.sharedInstance.SetFlickObject(this.gameObject);

        // Page オブジェクトの子に "Page_1 ~" が格納されているのでそれぞれの情報を取得
        Transform temp = _mainCanvas.transform.FindChild("Page");
        // Pages are taken in hierarchy order, and their starting x positions are kept for
        // WaitMove.
        foreach (Transform g in temp.transform)
        {
            var tempTransform = g.GetComponent<RectTransform>();
            pageList.Add(tempTransform);
            pagePosXList.Add(tempTransform.anchoredPosition.x);
        }

        maxPage = pageList.Count;

        // 最初のページでは左矢印ボタンが非表示になる
        _mainCanvas.transform.FindChild("Btn_Right").gameObject.SetActive(true);
        _mainCanvas.transform.FindChild("Btn_Left").gameObject.SetActive(false);

        // 一周クリアしていたら、戻るボタンが表示される
        if (gameManager.uData.tutorialClear)
        {
            _mainCanvas.transform.FindChild("Page/Page_6/Btn_Back").gameObject.SetActive(true);
        }

        // ページネーション生成
        for (int i = 0; i < maxPage; i++)
        {
            var obj = Instantiate(_pagination);
            obj.SetParent(_mainCanvas.transform, false);
            obj.name = "Btn_Pagination_" + (i + 1);
            // Centres the row with 40 units between icons: with 6 pages they sit at -100, -60,
            // -20, 20, 60 and 100.
            obj.SetPositionX((maxPage - 1) * (-20f) + 40f * (i));
            if (i == 0)
            {
                // Only the first icon is marked here; UpdatePagination sets every icon after a
                // move.
                obj.GetComponent<Image>().sprite = _paginationIcon[(int)Pagination.select];
            }

            paginationList.Add(obj);
        }

        _adsManager = GetComponent<AdsManager>();
        // The banner is hidden for this scene, while the interstitial still plays later.
        _adsManager.HideBanner();

        _transition = new Transition_Tutorial(this);
        ScenesManager.Instance.SetFirstTransition(_transition);

        ScenesManager.Instance.switchMusicChannel(ScenesManager.MusicChannel.Tutorial);
        ScenesManager.Instance.setMusicLoop(true);
        ScenesManager.Instance.playMusic(ScenesManager.MusicChannel.Tutorial, "MainGame/bgm/faq");

        // 3秒後、Interstitial 動画広告を再生するアクションを呼び出す
        StartCoroutine(ShowInterstitial());
    }

    // 3秒待機後、Interstitial 広告を呼び出すアクション
    private IEnumerator ShowInterstitial()
    {
        yield return new WaitForSeconds(3f);
        _adsManager.ShowInterstitial();
    }

    // 最後のページでのスライドチュートリアル
    private void Update()
    {
        // スライドチュートリアルが開始されていて、画面に指が２本以上触れていない状態ならば
        if (isSlideTutorial && Input.touchCount == 1)
        {
            // 画面をクリックするとメッセージウィンドウが開く or 次の説明を表示する
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                OnTapSlideTutorial();
            }
        }
    }

    // 右移動ボタン
    public void OnTapRight()
    {
        // pagePosXList already holds the stopped move's targets, so the new move continues from
        // them; two fast right taps from page 1 with moveWidth 640 shift the pages by 1280 in
        // total and leave nowPage at 3.
        if (isMove)
        {
            StopCoroutine(coroutine);
        }

        isMove = true;
        coroutine = StartCoroutine(WaitMove(true));
        // StartCoroutine runs WaitMove up to its first yield at once, so nowPage is already
        // updated when the icons are refreshed here.
        UpdatePagination();
    }

    // 左移動ボタン
    public void OnTapLeft()
    {
        if (isMove)
        {
            StopCoroutine(coroutine);
        }

        isMove = true;
        coroutine = StartCoroutine(WaitMove(false));

        UpdatePagination();
    }

    // ページネーションボタン
    public void OnTapPagination(bool isRight, int moveCount)
    {
        // moveCount comes from the caller, who must keep the resulting page between 1 and maxPage.
        if (isMove)
        {
            StopCoroutine(coroutine);
        }

        isMove = true;
        coroutine = StartCoroutine(WaitMove(isRight, moveCount));

        UpdatePagination();
    }

    // ページ移動コルーチン
    private IEnumerator WaitMove(bool isRight, int moveCount = 1)
    {
        // 移動の終わりを判定するフラグ
        bool isComp = false;

        // ページを最終的にここまで動かす
        // 今どこにいて、最終的にどこに移動しなければいけないのか
        float[] targetPos = new float[pageList.Count];
        // Each page's target is its recorded x minus (moving right) or plus (moving left)
        // moveWidth times moveCount, and it is stored back immediately.
        for (int i = 0; i < pageList.Count; i++)
        {
            if (isRight)
            {
                targetPos[i] = pagePosXList[i] - moveWidth * moveCount;
                pagePosXList[i] = targetPos[i];
            }
            else
            {
                targetPos[i] = pagePosXList[i] + moveWidth * moveCount;
                pagePosXList[i] = targetPos[i];
            }
        }

        // 右に移動するとき
        if (isRight)
        {
            // nowPage and the arrows change before any animation, so they show the destination at
            // once.
            nowPage += moveCount;

            // 最後のページならば...
            if (nowPage == maxPage)
            {
                // 右移動ボタンを非表示にして...
                _mainCanvas.transform.FindChild("Btn_Right").gameObject.SetActive(false);

                // 左移動ボタンを表示する
                _mainCanvas.transform.FindChild("Btn_Left").gameObject.SetActive(true);
            }
            else
            {
                // Any middle page shows both arrows.
                _mainCanvas.transform.FindChild("Btn_Right").gameObject.SetActive(true);
                _mainCanvas.transform.FindChild("Btn_Left").gameObject.SetActive(true);
            }
        }
        // 左に移動するとき
        else
        {
            nowPage -= moveCount;

            // 最初のページならば...
            if (nowPage == 1)
            {
                // 左移動ボタンを非表示にして...
                _mainCanvas.transform.FindChild("Btn_Left").gameObject.SetActive(false);

                // 右移動ボタンを表示する
                _mainCanvas.transform.FindChild("Btn_Right").gameObject.SetActive(true);
            }
            else
            {
                _mainCanvas.transform.FindChild("Btn_Right").gameObject.SetActive(true);
                _mainCanvas.transform.FindChild("Btn_Left").gameObject.SetActive(true);
            }
        }

        // Each step, every page closes 20% of its remaining gap, so a 640 unit move comes within 1
        // unit after 29 steps.
        while (true)
        {
            // 丸め誤差を減らして滑らかに移動する
            for (int i = 0; i < pageList.Count; i++)
            {
                // 現在地と最終目的地の差に 比率をかけて滑らかに移動する
                pageList[i].SetPositionX(Mathf.Lerp(pageList[i].anchoredPosition.x, targetPos[i], 0.2f));

                // Only page 0 is tested; when it is within 1 unit the for loop breaks before
                // moving the later pages in that step, and the snap below places them all.
                if (isRight)
                {
                    // 現在地が最終目的地に 十分近くなったら
                    if (targetPos[0] + 1.0f >= pageList[0].anchoredPosition.x)
                    {
                        isComp = true;
                        break;
                    }

                }
                else
                {
                    if (targetPos[0] - 1.0f <= pageList[0].anchoredPosition.x)
                    {
                        isComp = true;
                        break;
                    }
                }
            }

            // 画面移動が完了したら抜け出る
            if (isComp)
            {
                break;
            }

            yield return null;
        }

        // The loop below has no yield, so clearing the flag first cannot let another move
        // interleave.
        isMove = false;

        // 移動の誤差を修正して指定位置に到着させる
        for (int i = 0; i < pageList.Count; i++)
        {
            pageList[i].SetPositionX(targetPos[i]);
        }
    }

    // ページネーションのアイコン変更
    private void UpdatePagination()
    {
        for (int i = 0; i < paginationList.Count; i++)
        {
            // Icon i stands for page i + 1.
            if (i + 1 == nowPage)
            {
                paginationList[i].GetComponent<Image>().sprite = _paginationIcon[(int)Pagination.select];
            }
            else
            {
                paginationList[i].GetComponent<Image>().sprite = _paginationIcon[(int)Pagination.unselect];
            }
        }
    }

    // 画面上でスクロールしているとき
    public void OnFlickReceive(GameObject obj, Vector2 startPos, Vector2 endPos, TouchManager.flickDir dir) { OnFlick(new flickEvent { dir = dir }); }
    public void OnFlick(flickEvent e)
    {
        // A rightward flick shows the previous page and a leftward flick shows the next, neither
        // past the ends.
        if (e.dir == TouchManager.flickDir.right)
        {
            if (nowPage != 1)
            {
                OnTapLeft();
            }
        }
        else if (e.dir == TouchManager.flickDir.left)
        {
            if (nowPage != maxPage)
            {
                OnTapRight();
            }
        }
    }

    // スライドチュートリアルを開始する関数
    public void GotoSlideTutorial()
    {
        // Starts the fade sequence that switches to the slide tutorial canvas.
        StartCoroutine(TransitionToSlideTutorial());
    }

    // スライドチュートリアルを開始する
    private IEnumerator TransitionToSlideTutorial()
    {
        // ①画面がブラックアウトしていく
        _transition.fadeOut(false);
        // Waits for the fade out before swapping canvases and music.
        yield return new WaitForSeconds(2f);

        _mainCanvas.SetActive(false);
        _slideTutorialCanvas.SetActive(true);
        ScenesManager.Instance.switchMusicChannel(ScenesManager.MusicChannel.Tutorial);
        ScenesManager.Instance.setMusicLoop(true);
        ScenesManager.Instance.playMusic(ScenesManager.MusicChannel.Tutorial, "MainGame/bgm/tutorial");

        // ②画面がブラックアウトから公開されていく
        _transition.fadeIn(false);
        yield return new WaitForSeconds(1f);

        // Taps start counting only after the 1 second fade in.
        isSlideTutorial = true;

        yield break;
    }

    // スライドチュートリアル中に画面がクリックされたとき
    public void OnTapSlideTutorial()
    {
        // Ignores taps after End has been handled or while a reveal is running.
        if (slideIndex == _slideList.Length || isAnimate)
        {
            return;
        }

        // ページタイトルを取得
        string pageTitle = _slideList[slideIndex];

        // もし"End"という名前ならば
        if (pageTitle == "End")
        {
            var gameManager = GameManager.sharedInstance;

            // 既にチュートリアルをクリアしたことがある場合は...
            if (gameManager.uData.tutorialClear)
            {
                // チュートリアル終了のウィンドウを開く
                _slideTutorialCanvas.transform.FindChild("Popup").gameObject.SetActive(true);
            }
            // 初クリアならば
            else
            {
                // チュートリアルフラグを立てて、メイン画面へ戻る
                gameManager.uData.tutorialClear = true;
                // A first clear starts the main game at area 1, stage 1, and saves the clear flag
                // before the scene change.
                gameManager.selectArea = 1;
                gameManager.selectStage = 1;
                DataManager.SaveData();
                ScenesManager.Instance.ChangeScene(ScenesManager.Scenes.MainGame, ScenesManager.Menues.None, true);
            }
        }
        else
        {
            // 現在対象のページに飛ぶ
            StartCoroutine(AnimateSlideTutorial(slideIndex));
        }

        // Also advances past End, so the length check above blocks any further tap once the popup
        // opens.
        slideIndex += 1;
    }

    // 次のページへ飛ぶ
    private IEnumerator AnimateSlideTutorial(int index)
    {
        // The index is passed in because slideIndex is incremented right after this coroutine
        // starts.
        string name = _slideList[index];

        // ページごとの対応に応じて、演出を変化させる！
        switch (name)
        {
            // Hides the tap prompt before the first message.
            case "Page_1/Message_1":
                _slideTutorialCanvas.transform.FindChild("Page/Page_1/Tap").gameObject.SetActive(false);
                ShowTutorialPanel(name);
                break;

            // Shows three panels 0.2 seconds apart, then holds for 2 seconds; taps are ignored for
            // the whole 2.4 seconds.
            case "Page_1/Message_2":
                isAnimate = true;
                ShowTutorialPanel(name);
                yield return new WaitForSeconds(0.2f);

                ShowTutorialPanel("Page_1/Message_3");
                yield return new WaitForSeconds(0.2f);

                ShowTutorialPanel("Page_1/Img_Flick");
                yield return new WaitForSeconds(2f);

                isAnimate = false;
                break;

            case "Page_2":
                isAnimate = true;
                ShowTutorialPanel(name);
                yield return new WaitForSeconds(0.2f);

                ShowTutorialPanel("Page_2/Message_1");
                yield return new WaitForSeconds(0.2f);

                ShowTutorialPanel("Page_2/Message_2");
                yield return new WaitForSeconds(2f);

                isAnimate = false;
                break;

            case "Page_3":
                isAnimate = true;
                ShowTutorialPanel(name);
                yield return new WaitForSeconds(0.2f);

                ShowTutorialPanel("Page_3/Message_1");
                yield return new WaitForSeconds(0.2f);

                ShowTutorialPanel("Page_3/Message_2");
                yield return new WaitForSeconds(2f);

                isAnimate = false;
                break;

            case "Page_4":
                isAnimate = true;
                ShowTutorialPanel(name);
                yield return new WaitForSeconds(0.2f);

                ShowTutorialPanel("Page_4/Message_1");
                yield return new WaitForSeconds(0.2f);

                ShowTutorialPanel("Page_4/Message_2");
                yield return new WaitForSeconds(2f);

                isAnimate = false;
                break;

            // Single-panel steps, such as Page_1/Message_4 and the Message_3 entries.
            default:
                ShowTutorialPanel(name);
                break;
        }

        yield break;
    }

    // 次のチュートリアルUI画像を表示する関数
    private void ShowTutorialPanel(string name)
    {
        // A name with no matching child under Page is skipped.
        Transform temp = _slideTutorialCanvas.transform.FindChild("Page/" + name);
        if (temp)
        {
            temp.gameObject.SetActive(true);
        }
    }
}
