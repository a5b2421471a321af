/*
 * Builds and runs the stage-select screen, using the save data in
 * GameManager.sharedInstance.uData. Awake loads the save, or fills it with defaults if loading
 * fails, and loads the sprite sheets from Resources. It then credits hearts regained while the app
 * was closed and instantiates one area prefab per reached area, filling its eight stage panels and
 * its scenario panels. Update counts down the ten-minute heart timer every frame and saves when a
 * heart is regained. UI buttons call OnTapGameStart, OpenStage and the share handlers. An ad or a
 * review prompt starts three seconds after Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class StageSelectDirector : MonoBehaviour
{
	[SerializeField]
	public GameObject _mainCanvas;
	[SerializeField]
	public GameObject _popupCanvas;
	[SerializeField]
	public GameObject _debugCanvas;
	[SerializeField]
	public GameObject _header;
	[SerializeField]
	public GameObject _adcropsHeader;
	[SerializeField]
	public RectTransform _stagePrefab;
	[SerializeField]
	public Sprite[] _spr_stageBase;
	[SerializeField]
	public Sprite[] _spr_stageFrame;
	[SerializeField]
	public RectTransform _scenarioPrefab;
	[SerializeField]
	public RectTransform _stageDummyPrefab;
	[SerializeField]
	public Sprite[] _spr_scenarioBaseFrame;
	[SerializeField]
	public Sprite[] _spr_scenarioBase;
	[SerializeField]
	public Sprite[] _spr_scenarioFrame;
	[SerializeField]
	public RectTransform _bgPrefab;
	[SerializeField]
	public RectTransform[] _areaPrefabList;

	private int[] paddingTopList = new int[]{232, 232, -170, 50, 800, 2320};
	private int[] paddingBottomList = new int[]{-160, -450, -740, -1030, -1320, -1890};

	private const float POS_LEFT = 15f;
	private const float POS_CENTER = 138f;
	private const float POS_RIGHT = -15f;

	/// <summary>
	/// Running sum of the stars on every stage panel built in Awake. It starts at zero for each
	/// scene instance and is only added to.
	/// </summary>
	[HideInInspector]
	public int totalStar;

	/// <summary>
	/// Created in Awake and handed to ScenesManager as the scene's first transition.
	/// </summary>
	private Transition_StageSelect _transition;
	private List<RectTransform> stageList = new List<RectTransform>();
	private List<RectTransform> scenarioList = new List<RectTransform>();

	private DateTime sleepStartTime;
	/// <summary>
	/// Sprite sheets loaded once in Awake. The Load* helpers search them by sprite name with
	/// Array.Find, so a name that is not present yields null.
	/// </summary>
	private Sprite[] timeNumbers;
	private Sprite[] needNumbers;
	private Sprite[] stageThumbnails;
	private Sprite[] scenarioThumbnails;
	private Sprite[] scenarioTitles;

	[SerializeField]
	public GameObject _ios_adcrops_interstitial;
	[SerializeField]
	public GameObject _ios_adcrops_ntinfeed;

	private AdsManager _adsManager;

	private void Awake()
	{
		GameManager gm = GameManager.sharedInstance;

		GlobalRoot.create ();

		Application.targetFrameRate = 60;

		// A SoundManager is instantiated only when none exists, so re-entering this scene does not
		// create a second one.
		if (SoundManager.Instance == null) {
			Instantiate (Resources.Load<GameObject> ("Prefab/SoundManager"));
		}

		// If loading fails, items, stages and scenarios are reset to their defaults before any
		// code below reads them.
		bool isSuccess = DataManager.LoadData ();
		if (!isSuccess) {
			GameManager.sharedInstance.uData.item = ItemController.InitData ();
			GameManager.sharedInstance.uData.stage = ReadStageInfo.InitData ();
			GameManager.sharedInstance.uData.scenario = ReadScenarioInfo.InitData ();
			GameManager.InitData ();
		}

		// The New badge on the item button is shown if at least one item is flagged new. The loop
		// stops at the first one found.
		bool isShopNew = false;
		for (int i = 0; i < gm.uData.item.Count; ++i) {
			if (gm.uData.item [i].isNew) {
				isShopNew = true;
				break;
			}
		}

		if (isShopNew) {
			_mainCanvas.transform.FindChild ("Btn_Item/Img_New").gameObject.SetActive (true);
		}

			
		// These sheets must be loaded before CheckRecoveryHeart, because it can call
		// UpdateTimeSprite, which looks up timeNumbers.
		timeNumbers = Resources.LoadAll<Sprite> ("MainGame/number_timer");
		needNumbers = Resources.LoadAll<Sprite> ("StageSelect/number");
		stageThumbnails = Resources.LoadAll<Sprite> ("StageSelect/Thumbnail");
		scenarioThumbnails = Resources.LoadAll<Sprite> ("Stage/Scenario/texture");
		scenarioTitles = Resources.LoadAll<Sprite> ("StageSelect/ScenarioTitle");

		CheckRecoveryHeart ();

		// シナリオの順番を入替える
		gm.uData.scenario.Sort((a, b) => {
			// Sorting by ascending id makes list indexes follow scenario order, which
			// SetScenarioPanel and OpenStage index into directly.
			return a.id - b.id;
		});

		// Set once the highlight for the next playable stage has been placed, so only the first
		// locked stage triggers it.
		bool isFirstFalse = false;
		bool isTapReturnButton = false;
		float return_scrollposition = 0f;
		// This is the index of the last area to build. If every scenario from index 2 on is read,
		// it stays at Count - 3. Otherwise it is the first unread index minus 2. Example:
		// scenario[4] unread gives 2, so areas 0 to 2 are built, and area 2 holds scenario[4].
		int firstFalseIndex = gm.uData.scenario.Count - 3;

		for (int i = 2; i < gm.uData.scenario.Count; i++)
		{
			if (!gm.uData.scenario[i].isRead)
			{
				firstFalseIndex = i - 2;
				break;
			}
		}

		// Content grows by each area's height so the scroll view covers every area added.
		RectTransform gridContent = _mainCanvas.transform.FindChild ("Scroll View/Viewport/Content").GetComponent<RectTransform> ();

		// j indexes _areaPrefabList directly, so firstFalseIndex must stay below the length of
		// that array.
		for (int j = 0; j <= firstFalseIndex; j++) {
			RectTransform areaPrefab = _areaPrefabList [j];

			//Contentのサイズを変更する
			gridContent.sizeDelta += new Vector2(0f ,areaPrefab.GetComponent<RectTransform>().sizeDelta.y);
			RectTransform area = Instantiate<RectTransform> (areaPrefab);
			// Assigning transform.parent keeps the world transform, so scale and local position
			// are reset afterwards to sit the area inside Content.
			area.transform.parent = gridContent.transform;
			area.transform.localScale = new Vector3(1f, 1f, 1f);
			area.transform.localPosition = new Vector3 (0, 0, 0);
			area.name = "Area_" + (j+1);
			StageInfo lastStage = null;
			Transform lastStagePanel = null;
			// Each area holds eight stages, read from uData.stage at j * 8 + k. The stage list
			// must therefore run area by area. Example: j = 1, k = 3 reads index 11.
			for (int k = 0; k < 8; k++) {

				int index = j * 8 + k;

				StageInfo stageInfo = gm.uData.stage [index];
				Transform stage = area.FindChild("Stage_" + (k+1));

				// Thumbnails are named "area-stage", for example "2-5". If none is found, the
				// prefab's own sprite stays.
				Sprite sprite = LoadStageThumbnail (stageInfo.area, stageInfo.stage);
				if (sprite) {
					stage.FindChild ("Img_Base/Img_Thumbnail").GetComponent<Image> ().sprite = sprite;
				}

				stage.FindChild ("Img_Base/Img_Num_Base/Num_Area").GetComponent<NumberSprite> ().Value = stageInfo.area;
				stage.FindChild ("Img_Base/Img_Num_Base/Num_Stage").GetComponent<NumberSprite> ().Value = stageInfo.stage;
				// Stars 1 to star are lit, so the panel needs at least that many star children.
				for (int l = 0; l < stageInfo.star; l++) {
					stage.FindChild ("Img_Base/Img_Star/" + (l + 1) + "/Img").gameObject.SetActive (true);
				}

				if (stageInfo.isOpen) {
					stage.FindChild ("Img_Base").GetComponent<Button> ().interactable = true;
					stage.FindChild ("Img_Base/Img_Lock").gameObject.SetActive (false);
				} else {
					stage.FindChild ("Img_Base").GetComponent<Button> ().interactable = false;
					stage.FindChild ("Img_Base/Img_Lock").gameObject.SetActive (true);
				}

				// The first locked stage lights its predecessor if that one is open but not
				// cleared. If no locked stage appears, the last stage of the last built area
				// lights itself when it is open and not cleared.
				if (!stageInfo.isOpen && !isFirstFalse && lastStage != null) {
					if (!lastStage.isClear && lastStage.isOpen) {
						lastStagePanel.FindChild ("Light").gameObject.SetActive (true);
					}
					isFirstFalse = true;
				} else if (j == firstFalseIndex && k == 7 && !stageInfo.isClear && stageInfo.isOpen) {
					stage.FindChild ("Light").gameObject.SetActive (true);
				}

				// If even the first stage is locked, Scenario_1 is lit instead, pointing the
				// player at the opening scenario.
				if (j == 0 && k == 0 && !stageInfo.isOpen) {
					area.FindChild ("Scenario_1/Light").gameObject.SetActive (true);
				}

				totalStar += stageInfo.star;

				lastStage = stageInfo;
				lastStagePanel = stage;

			}

			// Scenario panels are filled after the stages, using the same area index.
			SetScenarioPanel (area, j);

		}

		// The scroll position is applied through Wait4SetScrollBar one frame later, once the
		// resized Content has been laid out. The stored value is the place that OnTapGameStart
		// saved.
		if (isTapReturnButton) {
			StartCoroutine (Wait4SetScrollBar (return_scrollposition));
		} else {
			StartCoroutine (Wait4SetScrollBar (gm.uData.stageSelectScrollPlace));
		}


		// The total is split into decimal digits. Example: 137 gives n1 = 7, n2 = 3, n3 = 1.
		// Digits above the hundreds are dropped.
		int n = totalStar;
		int n1 = n % 10;
		n /= 10;
		int n2 = n % 10;
		n /= 10;
		int n3 = n % 10;
		n /= 10;
	
		_mainCanvas.transform.FindChild ("Img_Star/1").GetComponent<Image>().sprite = ExtendSprite.LoadSprite (needNumbers, "Num_" + n1);
		_mainCanvas.transform.FindChild ("Img_Star/2").GetComponent<Image>().sprite = ExtendSprite.LoadSprite (needNumbers, "Num_" + n2);
		_mainCanvas.transform.FindChild ("Img_Star/3").GetComponent<Image>().sprite = ExtendSprite.LoadSprite (needNumbers, "Num_" + n3);

		// Img_Star/1 shows the ones digit. Below 100 the unused leading images are hidden and the
		// rest are moved. Example: 42 hides 3 and places 2 at x 20 and 1 at x 48.
		if (totalStar >= 100) {

		} else if (totalStar >= 10) {
			_mainCanvas.transform.FindChild ("Img_Star/3").gameObject.SetActive (false);
			_mainCanvas.transform.FindChild ("Img_Star/2").GetComponent<RectTransform> ().SetPositionX (20f);
			_mainCanvas.transform.FindChild ("Img_Star/1").GetComponent<RectTransform> ().SetPositionX (48f);
		} else {
			_mainCanvas.transform.FindChild ("Img_Star/2").gameObject.SetActive (false);
			_mainCanvas.transform.FindChild ("Img_Star/3").gameObject.SetActive (false);
			_mainCanvas.transform.FindChild ("Img_Star/1").GetComponent<RectTransform> ().SetPositionX (34f);
		}

		// AdsManager must sit on the same GameObject as this director.
		_adsManager = transform.GetComponent<AdsManager> ();
		_adsManager.ShowBanner ();

		_transition = new Transition_StageSelect (this);
		ScenesManager.Instance.SetFirstTransition (_transition);

		{
			// Clears the cached sound effects, preloads the two used on this screen and starts the
			// looping stage-select music.
			SoundManager sm = SoundManager.Instance;
			sm.ReleaseAllSE();
			sm.PreserveSE("MainGame/se/select");
			sm.PreserveSE("MainGame/se/stage");
			ScenesManager.Instance.switchMusicChannel(ScenesManager.MusicChannel.StageSelect);
			ScenesManager.Instance.setMusicLoop(true);
			ScenesManager.Instance.playMusic(ScenesManager.MusicChannel.StageSelect, "MainGame/bgm/general");
		}

		// The review prompt appears only on the third run when no review has been recorded.
		// Otherwise an interstitial is shown. The listener is attached before the alert opens.
		if (gm.uData.execCount == 3 && gm.uData.reviewed == false) {
			NativeAlertListener.onFinish += OnAlertFinish;
			StartCoroutine (ShowReviewAlert ());
		} else {
			StartCoroutine (ShowInterstitial ());
		}
	}

	private IEnumerator ShowReviewAlert() {
		yield return new WaitForSeconds (3f);
		NativeAlert.AndroidNativeAlert.ShowAlert ("お願い", "いつもプレイして頂きありがとうございます\nこのアプリをレビューしませんか？", "はい", "いいえ");
	}

	/// <summary>
	/// clickedBtn is compared with the yes label passed in ShowReviewAlert, so the two strings must
	/// match. A yes sets reviewed and saves, which stops the prompt from returning. Any answer
	/// detaches the handler.
	/// </summary>
	private void OnAlertFinish(string clickedBtn) {
		if (clickedBtn == "はい") {
			Application.OpenURL ("https://android.app.example");
			GameManager gm = GameManager.sharedInstance;
			gm.uData.reviewed = true;
			DataManager.SaveData ();
		}
		NativeAlertListener.onFinish -= OnAlertFinish;
	}

	/// <summary>
	/// Detaches from the static event in case the alert was never answered, so the event does not
	/// keep calling a destroyed director.
	/// </summary>
	private void OnDestroy() {
		NativeAlertListener.onFinish -= OnAlertFinish;
	}

	private IEnumerator ShowInterstitial() {
		yield return new WaitForSeconds (3f);
		_adsManager.ShowInterstitial ();
	}

	/// <summary>
	/// Area j fills Scenario_(j+2) from scenario[j+2], and area 0 also fills Scenario_1 from
	/// scenario[1]. Example: areaIndex 2 fills Scenario_4 with scenario[4]. Index 0 is never shown
	/// here.
	/// </summary>
	private void SetScenarioPanel(Transform area ,int areaIndex) {
		GameManager gm = GameManager.sharedInstance;
		Transform scenario;
		ScenarioInfo scenarioInfo;

		if (areaIndex == 0) {
			scenario = area.FindChild ("Scenario_1");
			scenarioInfo = gm.uData.scenario[1];
			SetScenario (scenario, scenarioInfo);
		}

		scenario = area.FindChild ("Scenario_" + (areaIndex+2));
		scenarioInfo = gm.uData.scenario[areaIndex + 2];
		SetScenario (scenario, scenarioInfo);

	}

	private void SetScenario(Transform scenario, ScenarioInfo scenarioInfo) {

		int id = scenarioInfo.id;

		// Thumbnail
		Sprite sprite = LoadScenarioThumbnail (id);
		if (sprite) {
			scenario.FindChild ("Img_Thumbnail").GetComponent<Image> ().sprite = sprite;
		}

		// シナリオタイトル
		sprite = LoadScenarioTitle (id);
		if ( sprite) {
			scenario.FindChild("Img_Title").GetComponent<Image>().sprite = sprite;
		}

		// ロック状態
		Button btn;
		// A locked scenario shows an active Btn_Open and the lock overlay, with Btn_Read hidden.
		// An unlocked one shows the reverse.
		if (scenarioInfo.isLock) {
			btn = scenario.FindChild ("Btn_Open").GetComponent<Button> ();
			btn.interactable = true;
			btn.gameObject.SetActive (true);
			btn = scenario.FindChild ("Btn_Read").GetComponent<Button> ();
			btn.interactable = false;
			btn.gameObject.SetActive (false);
			scenario.FindChild ("Img_Lock").gameObject.SetActive (true);
		} else {
			btn = scenario.FindChild ("Btn_Open").GetComponent<Button> ();
			btn.interactable = false;
			btn.gameObject.SetActive (false);
			btn = scenario.FindChild ("Btn_Read").GetComponent<Button> ();
			btn.interactable = true;
			btn.gameObject.SetActive (true);
			scenario.FindChild ("Img_Lock").gameObject.SetActive (false);
		}

		// OpenStage
		if (!scenarioInfo.isOpen) {
			btn = scenario.FindChild ("Img_Lock").GetComponent<Button> ();
			btn.interactable = false;
			btn = scenario.FindChild ("Btn_Open").GetComponent<Button> ();
			btn.interactable = false;
			btn.gameObject.SetActive (true);
			btn = scenario.FindChild ("Btn_Read").GetComponent<Button> ();
			btn.interactable = false;
			btn.gameObject.SetActive (false);
		}

		// 星制限
		int n = scenarioInfo.needStar;
		int n1 = n % 10;
		n /= 10;
		int n2 = n % 10;
		n /= 10;
		int n3 = n % 10;
		n /= 10;

		if (scenarioInfo.needStar >= 100) {
			scenario.FindChild ("Img_Lock/Img_1").GetComponent<Image> ().sprite = LoadSprite2 ("Num_" + n3);
			scenario.FindChild ("Img_Lock/Img_2").GetComponent<Image> ().sprite = LoadSprite2 ("Num_" + n2);
			scenario.FindChild ("Img_Lock/Img_3").GetComponent<Image> ().sprite = LoadSprite2 ("Num_" + n1);
		} else if (scenarioInfo.needStar >= 10) {
			scenario.FindChild ("Img_Lock/Img_1").gameObject.SetActive (false);
			scenario.FindChild ("Img_Lock/Img_2").GetComponent<Image> ().sprite = LoadSprite2 ("Num_" + n2);
			scenario.FindChild ("Img_Lock/Img_3").GetComponent<Image> ().sprite = LoadSprite2 ("Num_" + n1);
			scenario.FindChild ("Img_Lock/Img_2").GetComponent<RectTransform> ().ChangePositionX(-24f);
			scenario.FindChild ("Img_Lock/Img_3").GetComponent<RectTransform> ().ChangePositionX(-24f);
		} else {
			scenario.FindChild ("Img_Lock/Img_1").gameObject.SetActive (false);
			scenario.FindChild ("Img_Lock/Img_2").gameObject.SetActive (false);
			scenario.FindChild ("Img_Lock/Img_3").GetComponent<Image> ().sprite = LoadSprite2 ("Num_" + n1);
			scenario.FindChild ("Img_Lock/Img_3").GetComponent<RectTransform> ().ChangePositionX (-48f);
		}

	}

	/// <summary>
	/// Builds a stand-alone scenario panel under Content at height y. The lock, open and star-digit
	/// rules match SetScenario.
	/// </summary>
	private RectTransform CreateScenarioPanel(int id, float y, bool isOpen, bool isLock, int needStar) {

		RectTransform scenario = Instantiate<RectTransform> (_scenarioPrefab);
		scenario.SetParent (_mainCanvas.transform.FindChild ("Scroll View/Viewport/Content"), true);
		scenario.localScale = new Vector3 (1f, 1f, 1f);
		scenario.name = ("Area_" + id + "_Scenario");

		// Thumbnail
		Sprite sprite = LoadScenarioThumbnail (id);
		if (sprite) {
			scenario.FindChild ("Img_Thumbnail").GetComponent<Image> ().sprite = sprite;
		}

		// シナリオタイトル
		sprite = LoadScenarioTitle (id);
		if ( sprite) {
			scenario.FindChild("Img_Title").GetComponent<Image>().sprite = sprite;
		}


		// GetComponentInChildren finds the panel's own RectTransform first, so this loop moves
		// each of its direct children to x 0 and y + 96.
		foreach (RectTransform item in scenario.GetComponentInChildren<RectTransform> ()) {
			item.ChangePositionX (0);
			item.ChangePositionY (y + 96);
		}

		// ロック状態
		Button btn;
		if (isLock) {
			btn = scenario.FindChild ("Btn_Open").GetComponent<Button> ();
			btn.interactable = true;
			btn.gameObject.SetActive (true);
			btn = scenario.FindChild ("Btn_Read").GetComponent<Button> ();
			btn.interactable = false;
			btn.gameObject.SetActive (false);
			scenario.FindChild ("Img_Lock").gameObject.SetActive (true);
		} else {
			btn = scenario.FindChild ("Btn_Open").GetComponent<Button> ();
			btn.interactable = false;
			btn.gameObject.SetActive (false);
			btn = scenario.FindChild ("Btn_Read").GetComponent<Button> ();
			btn.interactable = true;
			btn.gameObject.SetActive (true);
			scenario.FindChild ("Img_Lock").gameObject.SetActive (false);
		}

		// OpenStage
		if (!isOpen) {
			btn = scenario.FindChild ("Img_Lock").GetComponent<Button> ();
			btn.interactable = false;
			btn = scenario.FindChild ("Btn_Open").GetComponent<Button> ();
			btn.interactable = false;
			btn.gameObject.SetActive (true);
			btn = scenario.FindChild ("Btn_Read").GetComponent<Button> ();
			btn.interactable = false;
			btn.gameObject.SetActive (false);
		}

		// 星制限
		int n = needStar;
		int n1 = n % 10;
		n /= 10;
		int n2 = n % 10;
		n /= 10;
		int n3 = n % 10;
		n /= 10;

		if (needStar >= 100) {
			scenario.FindChild ("Img_Lock/Img_1").GetComponent<Image> ().sprite = LoadSprite2 ("Num_" + n3);
			scenario.FindChild ("Img_Lock/Img_2").GetComponent<Image> ().sprite = LoadSprite2 ("Num_" + n2);
			scenario.FindChild ("Img_Lock/Img_3").GetComponent<Image> ().sprite = LoadSprite2 ("Num_" + n1);
		} else if (needStar >= 10) {
			scenario.FindChild ("Img_Lock/Img_1").gameObject.SetActive (false);
			scenario.FindChild ("Img_Lock/Img_2").GetComponent<Image> ().sprite = LoadSprite2 ("Num_" + n2);
			scenario.FindChild ("Img_Lock/Img_3").GetComponent<Image> ().sprite = LoadSprite2 ("Num_" + n1);
			scenario.FindChild ("Img_Lock/Img_2").GetComponent<RectTransform> ().ChangePositionX(-24f);
			scenario.FindChild ("Img_Lock/Img_3").GetComponent<RectTransform> ().ChangePositionX(-24f);
		} else {
			scenario.FindChild ("Img_Lock/Img_1").gameObject.SetActive (false);
			scenario.FindChild ("Img_Lock/Img_2").gameObject.SetActive (false);
			scenario.FindChild ("Img_Lock/Img_3").GetComponent<Image> ().sprite = LoadSprite2 ("Num_" + n1);
			scenario.FindChild ("Img_Lock/Img_3").GetComponent<RectTransform> ().ChangePositionX (-48f);
		}
			
		return scenario;
	}

	/// <summary>
	/// Waits one frame before setting the position, so layout changes made in Awake are already
	/// applied.
	/// </summary>
	private IEnumerator Wait4SetScrollBar(float pos) {
		yield return null;
		SetScrollBarPosition (pos);
	}
		
	/// <summary>
	/// Minutes and seconds are each split into tens and ones. Example: 9:05 shows "Num_0", "Num_9",
	/// "Num_0", "Num_5". Only values from 0 to 99 map to digit sprites.
	/// </summary>
	private void UpdateTimeSprite(int minute, int second) {

		int first = minute / 10;
		int second_ = second / 10;
		int third = minute % 10;
		int fourth = second % 10;
		_header.transform.FindChild ("Minute_1").GetComponent<Image>().sprite = LoadSprite ("Num_" + first);
		_header.transform.FindChild ("Minute_2").GetComponent<Image>().sprite = LoadSprite ("Num_" + third);
		_header.transform.FindChild ("Second_1").GetComponent<Image>().sprite = LoadSprite ("Num_" + second_);
		_header.transform.FindChild ("Second_2").GetComponent<Image>().sprite = LoadSprite ("Num_" + fourth);

	}

	private Sprite LoadSprite(string spriteName) {
		return Array.Find (timeNumbers, sprite => sprite.name.Equals (spriteName));
	}

	private Sprite LoadSprite2(string spriteName) {
		return Array.Find (needNumbers, sprite => sprite.name.Equals (spriteName));
	}

	private Sprite LoadStageThumbnail(int area, int stage) {
		return Array.Find (stageThumbnails, sprite => sprite.name.Equals (area + "-" + stage));
	}

	private Sprite LoadScenarioThumbnail(int area) {
		return Array.Find (scenarioThumbnails, sprite => sprite.name.Equals (area.ToString()));
	}

	private Sprite LoadScenarioTitle(int area) {
		// The id is appended to a fixed prefix. Example: id 3 looks for "AS01_storytitle_03".
		return Array.Find (scenarioTitles, sprite => sprite.name.Equals ("AS01_storytitle_0" + area));
	}

	private void Update()
	{
		GameManager gm = GameManager.sharedInstance;

		// heartUseTime marks the start of the current recovery countdown, and the time left is 600
		// seconds minus the time elapsed. Example: 130 s elapsed leaves 470, shown as 7:50.
		if (gm.uData.heartUseTime != null) {
			TimeSpan diff = DateTime.Now - DateTime.Parse (gm.uData.heartUseTime);
			int second = 600;
			int minute = (second - (int)diff.TotalSeconds) / 60;
			int diffSecond = (second - (int)diff.TotalSeconds) % 60;
			UpdateTimeSprite (minute, diffSecond);

			// When the countdown reaches zero, one heart is added. At five hearts the count is
			// clamped and the timer cleared. Otherwise the countdown restarts from now. Either way
			// the result is saved.
			if (minute <= 0 && diffSecond <= 0) {
				gm.uData.heart++;
				UpdateHeart ();
				if (gm.uData.heart >= 5) {
					gm.uData.heart = 5;
					gm.uData.heartUseTime = null;
					UpdateTimeSprite (0, 0);
				} else {
					gm.uData.heartUseTime = DateTime.Now.ToString ();
				}
				DataManager.SaveData ();
			}
		}

		UpdateHeart ();
	}

	private void SetScrollBarPosition(float pos) {

		ScrollRect _scrollbar = _mainCanvas.transform.FindChild ("Scroll View").GetComponent<ScrollRect> ();
		_scrollbar.verticalNormalizedPosition = pos;
	}

	/// <summary>
	/// Heart images 1 to 5 are lit when heart is at least their number. Recover is enabled only at
	/// zero hearts when the rewarded video zone is ready. Full hearts show 00:00.
	/// </summary>
	public void UpdateHeart() {
		GameManager gm = GameManager.sharedInstance;

		for (int i = 1; i < 6; ++i) {
			_header.transform.FindChild ("Img_Hearts/" + i + "/Img").gameObject.SetActive (false);
			if (gm.uData.heart >= i) {
				_header.transform.FindChild ("Img_Hearts/" + i + "/Img").gameObject.SetActive (true);
			}

		}
		if (gm.uData.heart == 0 && Advertisement.IsReady ("rewardedVideoZone")) {
			_header.transform.FindChild ("Btn_Recover").GetComponent<Button> ().interactable = true;
		} else {
			_header.transform.FindChild ("Btn_Recover").GetComponent<Button> ().interactable = false;
		}
		if (gm.uData.heart >= 5) {
			UpdateTimeSprite (0, 0);
		}
	}

	public void OpenStage(int num) {
		GameManager gm = GameManager.sharedInstance;

		RectTransform content = _mainCanvas.transform.FindChild ("Scroll View/Viewport/Content").GetComponent<RectTransform> ();
		// num is a scenario number. Its panel is at Area_(num-2)/Scenario_(num-1) and its data at
		// uData.scenario[num-1], matching SetScenarioPanel. Example: num 5 gives Area_3/Scenario_4
		// and scenario[4].
		Transform scenario = content.FindChild ("Area_" + (num - 2) + "/Scenario_" + (num - 1));
		scenario.FindChild ("Img_Lock").gameObject.SetActive (false);
		gm.uData.scenario [num - 1].isLock = false;
		Button btn = scenario.FindChild ("Btn_Open").GetComponent<Button> ();
		btn.interactable = false;
		btn.gameObject.SetActive (false);
		btn = scenario.FindChild ("Btn_Read").GetComponent<Button> ();
		btn.interactable = true;
		btn.gameObject.SetActive (true);
		DataManager.SaveData ();
	}

	public bool CheckLock() {
		GameManager gm = GameManager.sharedInstance;
		// The stage is counted from the end of the list. Example: 48 stages with selectStage 1
		// reads index 47. It counts as locked only when it needs stars and isLock is set.
		if (gm.uData.stage [gm.uData.stage.Count - gm.selectStage].needStar != 0 && gm.uData.stage [gm.uData.stage.Count - gm.selectStage].isLock) {
			return true;
		}
		return false;
	}

	public bool CheckHeart() {
		GameManager gm = GameManager.sharedInstance;
		if (gm.uData.heart >= 1) {
			return true;
		}
		return false;
	}

	public void OnTapGameStart()
	{
		GameManager gm = GameManager.sharedInstance;
		// nullなら開始時間代入
		GameManager.SetHeart (-1);
		if (gm.uData.heartUseTime == null) {
			gm.uData.heartUseTime = System.DateTime.Now.ToString ();
		}

		Scrollbar _scrollbar = _mainCanvas.transform.FindChild ("Scroll View/Scrollbar Vertical").GetComponent<Scrollbar> ();
		// The scrollbar value saved here is what Awake restores on the next visit to this scene.
		gm.uData.stageSelectScrollPlace = _scrollbar.value;
		DataManager.SaveData ();
		UpdateHeart ();

		if (GoogleAnalyticsV3.instance != null) {
			// Custom Eventを送信する
			// ゲーム / プレイ / stage ( val = 1 ) みたいな感じで
			GoogleAnalyticsV3.instance.LogEvent ("ゲーム", "プレイ", gm.selectStage.ToString (), 1);
		}

		SoundManager.Instance.PlaySE2 (1);
		ScenesManager.Instance.ChangeScene (ScenesManager.Scenes.MainGame);
	}

	/// <summary>
	/// savefileからデータの復元 + ハートの回数計算
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	private void CheckRecoveryHeart(bool pause = false)
	{
		GameManager gm = GameManager.sharedInstance;

		// Credits whole ten-minute blocks since heartUseTime. Example: 25 minutes away with 2
		// hearts adds 2, giving 4. The timer start moves forward by 1200 s, so the remaining 5
		// minutes carry over. At five hearts the count is clamped and the timer is cleared.
		if (gm.uData.heartUseTime != null) {
			TimeSpan diff = DateTime.Now - DateTime.Parse (gm.uData.heartUseTime);
			int tenMinute = (int)diff.TotalSeconds / 600;

			gm.uData.heart += tenMinute;
			if (gm.uData.heart >= 5) {
				gm.uData.heart = 5;
				gm.uData.heartUseTime = null;
				UpdateTimeSprite (0, 0);
			} else if (tenMinute >= 1) {	// 現状、Pauseのときではなく、アプリつけなおしたときの処理
				gm.uData.heartUseTime = DateTime.Parse (gm.uData.heartUseTime).AddSeconds (600 * tenMinute).ToString ();
			}
			DataManager.SaveData ();
		}
		UpdateHeart ();

	}

	public void AllStageOpen()
	{
		GameManager gm = GameManager.sharedInstance;
		// Opens and unlocks every stage in the save data, then saves. Panels already built in
		// Awake are not redrawn.
		for (int i = 0; i < gm.uData.stage.Count; ++i) {
			gm.uData.stage [i].isOpen = true;
			gm.uData.stage [i].isLock = false;
		}

		DataManager.SaveData ();
	}

	// アイテム全開放処理(デバッグ)
	public void AllItemOpen()
	{
		GameManager gm = GameManager.sharedInstance;
		// Null entries are skipped. Every other item is marked as owned, and the data is then
		// saved.
		for (int i = 0; i < gm.uData.item.Count; ++i) {
			if (gm.uData.item [i] != null) {
				gm.uData.item [i].isHave = true;
			}
		}
		DataManager.SaveData ();
	}

	public void HideBanner() {
		_adsManager.HideBanner ();
	}

	private void OnResult (SWorker.SocialWorkerResult result)
	{
		// The user sees an alert only when the share service reports NotAvailable.
		if (result == SWorker.SocialWorkerResult.NotAvailable) {
			NativeAlert.AndroidNativeAlert.ShowAlert (string.Empty, "アカウント設定をしてください", "OK");
		}
	}

	public void OnShareTwitter ()
	{
		StartCoroutine (ShareTwitter ());
	}

	private IEnumerator ShareTwitter()
	{
		// The post uses persistentDataPath plus the same file name. Waiting for the end of the
		// frame and then one second gives the capture time to be written before it is read.
		Application.CaptureScreenshot ("screen_shot.png");

		yield return new WaitForEndOfFrame ();

		yield return new WaitForSeconds (1f);

		string message = "自信にあふれていた尖った心を呼び覚ます削りアクションゲーム『尖らせろ！』心を！体を！尖らせろ！！ iOS:https://ios.app.example Android:https://android.app.example #尖らせろ！";
		SWorker.SocialWorker.PostTwitter (message, Application.persistentDataPath + "/screen_shot.png", OnResult);
	}

	public void OnShareLine ()
	{
		StartCoroutine (ShareLine ());
	}

	private IEnumerator ShareLine()
	{
		Application.CaptureScreenshot ("screen_shot.png");

		yield return new WaitForEndOfFrame ();

		yield return new WaitForSeconds (1f);

		string message = "自信にあふれていた尖った心を呼び覚ます削りアクションゲーム『尖らせろ！』心を！体を！尖らせろ！！ iOS:https://ios.app.example Android:https://android.app.example";
		// Takes the same screenshot as ShareTwitter, but posts only the text, with no image path.
		SWorker.SocialWorker.PostLine (message, null, OnResult);
	}

	public void OnTapAdcrops () 
	{
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// On pause the time is recorded. On resume, hearts regained in the meantime are credited,
		// and the Img_Black overlay on the ad header is hidden if it is showing.
		if (pauseStatus) {
			sleepStartTime = System.DateTime.Now;
		} else {
			CheckRecoveryHeart (true);
			if (_adcropsHeader.transform.FindChild ("Img_Black").gameObject.activeInHierarchy) {
				_adcropsHeader.transform.FindChild ("Img_Black").gameObject.SetActive (false);
			}
		}
	}
}
