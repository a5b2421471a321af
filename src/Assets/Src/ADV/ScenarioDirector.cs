/*
 * Drives the scenario reading screen. Awake makes sure save data exists, loads the title, text and
 * illustration sprites for the selected scenario, and works out how far the text must scroll.
 * Update then moves the text image a little each frame until it reaches that end position, and
 * only then shows the back button. Holding a tap raises a flag that multiplies the scroll speed by
 * five until the tap ends. Awake also starts the music, shows a banner ad and schedules an
 * interstitial three seconds later. Each share handler writes the scenario illustration to a PNG,
 * waits a second and posts a message, and OnResult handles the reply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SWorker;
using System.IO;
using NativeAlert;

public class ScenarioDirector : MonoBehaviour
{

    [SerializeField]
    public GameObject _mainCanvas;

    [SerializeField]
    public Sprite _btn_OK;

    /// <summary>
    /// The same Txt child is both the Image that gets the text sprite and the RectTransform that
    /// Update scrolls.
    /// </summary>
    private RectTransform scenarioTxt;

    [SerializeField]
    public float masterSpeed = 0.6f;
    /// <summary>
    /// Set and cleared by the tap handlers below. Update reads it each frame to choose the scroll
    /// speed.
    /// </summary>
    private bool speedUpFlag;

    private int line;
    /// <summary>
    /// The target Y position of the scroll, worked out once in Awake from the height of the text
    /// image.
    /// </summary>
    private float endPosY;
    private float speed;

    private Transition_Scenario _transition;

    private AdsManager _adsManager;

    void Awake()
    {
        GameManager gm = GameManager.sharedInstance;
        GlobalRoot.create();

        if (SoundManager.Instance == null)
        {
            Instantiate(Resources.Load<GameObject>("Prefab/SoundManager"));
        }

        // ﾃﾞｰﾀ読み込み
        if (!DataManager.LoadData())
        {
            // When no saved data loads, the item, stage and scenario lists are rebuilt from
            // defaults before GameManager.InitData runs. The scenario lookup below depends on
            // uData.scenario being filled first.
            GameManager.sharedInstance.uData.item = ItemController.InitData();
            GameManager.sharedInstance.uData.stage = ReadStageInfo.InitData();
            GameManager.sharedInstance.uData.scenario = ReadScenarioInfo.InitData();
            GameManager.InitData();
        }

        // ﾃﾞｰﾀ展開
        ScenarioInfo data = gm.uData.scenario[gm.selectScenario];

        this.scenarioTxt = _mainCanvas.transform.FindChild("Img_TxtArea/Mask/Txt").GetComponent<RectTransform>();

        // ｼﾅﾘｵのﾀｲﾄﾙ 
        Image titleImg = _mainCanvas.transform.FindChild("Txt_Title").GetComponent<Image>();
        // Each sprite is loaded by using the scenario index as the file name. Title, body text and
        // illustration sit in separate folders.
        Sprite titleSprite = Resources.Load<Sprite>("Stage/Scenario/texture/title/" + gm.selectScenario);
        titleImg.sprite = titleSprite;
        titleImg.SetNativeSize();

        // ｼﾅﾘｵ本文
        Image scenarioImg = _mainCanvas.transform.FindChild("Img_TxtArea/Mask/Txt").GetComponent<Image>();
        Sprite scenarioTextSprite = Resources.Load<Sprite>("Stage/Scenario/texture/text/" + gm.selectScenario);
        scenarioImg.sprite = scenarioTextSprite;
        scenarioImg.SetNativeSize();

        // Scenario 0 swaps the back button's sprite for the serialized OK sprite.
        if (gm.selectScenario == 0)
        {
            Image btnImg = _mainCanvas.transform.FindChild("Btn_Back").GetComponent<Image>();
            btnImg.sprite = _btn_OK;
        }

        // ｼﾅﾘｵ行数取得
        StringReader reader = new StringReader(data.text);
        // Counts the lines of data.text into the line field. Peek returns -1 at the end of the
        // string, so an empty text leaves line at 0.
        while (reader.Peek() > -1)
        {
            reader.ReadLine();
            line++;
        }

        // The height is read after SetNativeSize, so it follows the text sprite. For example, a
        // preferredHeight of 1000 gives 212 + 1000 * 1.2 = 1412.
        this.endPosY = 212 + scenarioImg.preferredHeight * 1.2f;
        speed = masterSpeed;

        // ｼﾅﾘｵｲﾗｽﾄ
        Image illust = _mainCanvas.transform.FindChild("Img_Illust").GetComponent<Image>();
        Sprite illSprite = Resources.Load<Sprite>("Stage/Scenario/texture/" + gm.selectScenario);
        illust.sprite = illSprite;

        _transition = new Transition_Scenario(this);
        ScenesManager.Instance.SetFirstTransition(_transition);

        // Drops every loaded sound effect, then keeps only the select sound for this screen.
        SoundManager.Instance.ReleaseAllSE();
        SoundManager.Instance.PreserveSE("MainGame/se/select");

        _adsManager = this.transform.GetComponent<AdsManager>();
        _adsManager.ShowBanner();

        // Both branches switch to the Scenario channel with looping on. Scenario 0 plays the
        // prologue track and every other index plays the epilogue.
        if (gm.selectScenario == 0)
        {
            // PatternC
            ScenesManager.Instance.switchMusicChannel(ScenesManager.MusicChannel.Scenario);
            ScenesManager.Instance.setMusicLoop(true);
            ScenesManager.Instance.playMusic(ScenesManager.MusicChannel.Scenario, "MainGame/bgm/prologue");
        }
        else
        {
            // PatternC
            ScenesManager.Instance.switchMusicChannel(ScenesManager.MusicChannel.Scenario);
            ScenesManager.Instance.setMusicLoop(true);
            ScenesManager.Instance.playMusic(ScenesManager.MusicChannel.Scenario, "MainGame/bgm/epilogue");
        }

        // The coroutine holds the interstitial back for three seconds after the screen loads.
        StartCoroutine(ShowInterstitial());
    }

    public void HideBanner()
    {
        _adsManager.HideBanner();
    }

    private IEnumerator ShowInterstitial()
    {
        yield return new WaitForSeconds(3f);
        _adsManager.ShowInterstitial();
    }

    void Update()
    {
        // The speed chosen at the end of the previous frame is used here, so a change of tap state
        // takes effect one frame later. Once MovePositionY returns true, the back button is
        // activated again on every later frame.
        if (ExtendRectTransform.MovePositionY(this.scenarioTxt, speed, endPosY, moveMode.add))
            _mainCanvas.transform.FindChild("Btn_Back").gameObject.SetActive(true);

        if (speedUpFlag)
        {
            // For example, a masterSpeed of 0.6 becomes 3.0 while the tap is held.
            speed = masterSpeed * 5f;
        }
        else speed = masterSpeed;
    }

    public void OnTapBeganNext()
    {
        speedUpFlag = true;
    }

    public void OnTapEndedNext()
    {
        speedUpFlag = false;
    }

    //  Twitter、LineのAPI叩けない時の処理
    private void OnResult(SocialWorkerResult result)
    {
        // 端末で連携サービスの設定が行われていない
        if (result == SocialWorkerResult.NotAvailable)
        {
            // Only the NotAvailable result is handled, with an alert. Every other result is
            // ignored.
            AndroidNativeAlert.ShowAlert(string.Empty, "アカウント設定をしてください", "OK");
        }
    }

    public void OnShareTwitter()
    {
        StartCoroutine(ShareTwitter());
    }

    private IEnumerator ShareTwitter()
    {
        GameManager gm = GameManager.sharedInstance;
        // The illustration is loaded as a Texture2D and encoded to PNG under a fixed file name, so
        // each share overwrites the previous file.
        Texture2D tex = Resources.Load<Texture2D>("Stage/Scenario/texture/" + gm.selectScenario);
        byte[] png = tex.EncodeToPNG();
        File.WriteAllBytes(Application.persistentDataPath + "/scenario.png", png);
        yield return new WaitForSeconds(1f);
        // The share message is taken from a static list by scenario index.
        string message = GameManager.SCENARIO_SHARE_MESSAGE_LIST[gm.selectScenario];
        SocialWorker.PostTwitter(message + " #尖らせろ！", Application.persistentDataPath + "/scenario.png", OnResult);
    }

    public void OnShareLine()
    {
        StartCoroutine(ShareLine());
    }

    private IEnumerator ShareLine()
    {
        GameManager gm = GameManager.sharedInstance;
        Texture2D tex = Resources.Load<Texture2D>("Stage/Scenario/texture/" + gm.selectScenario);
        byte[] png = tex.EncodeToPNG();
        File.WriteAllBytes(Application.persistentDataPath + "/scenario.png", png);
        yield return new WaitForSeconds(1f);
        string message = GameManager.SCENARIO_SHARE_MESSAGE_LIST[gm.selectScenario];
        // Unlike the Twitter post, no hashtag is added and the image path argument is null, even
        // though the PNG is still written above.
        SocialWorker.PostLine(message, null, OnResult);
    }

}
