/*
 * Runs one play of a stage in the main game scene, from loading it to the result popup. Awake
 * reads the selected stage's data and sets up colours, judgement bands, backgrounds, the drop
 * table and the timer. Update then drives the rise of the target, the Intro and Ready/Go
 * coroutines and, once isFirstAnim is cleared, the countdown. The public SharpenCalc and
 * CountFlick feed the slicer, the shaving counters and DrawItem's per-game item slots. EndGame,
 * BladeBreak and NoItem end play through isPlaying and isResult, and the clear or failed popup
 * chains coroutines that apply item experience with ExitMainGame, animate the gauges and offer
 * sharing.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using NativeAlert;

using UnityStandardAssets.ImageEffects;
using SWorker;

/// <summary>
/// メインゲームシーンの制御およびゲームのコントローラ、演出の制御を行うクラス
/// Sceneの始まりから終わりまでの進行を扱う
/// </summary>
public class MainGameDirector : MonoBehaviour
{
	/// <summary>
	/// Both shaving buttons fill up to this count. CountFlick collects a side automatically once it
	/// reaches it, and dropBonusRate is indexed by count minus one, so that array needs at least
	/// this many entries.
	/// </summary>
	private const int SHAVINGS_MAX = 3;								// 削りかす最大数
	/// <summary>
	/// Size of getItems and of the header's item slots 1 to 3; once all slots are filled, DrawItem
	/// spawns nothing more.
	/// </summary>
	private const int MAX_GETITEM = 3;								// ゲット済アイテム最大数
	/// <summary>
	/// Gauge width at a full ratio: an item at 2 of 4 exp gets a bar 70 wide.
	/// </summary>
	private const float EXP_GAUGE_WIDTH = 140;						// 経験値ゲージの最大幅
	private const float RESULT_ICON_WIDTH = 130;					// リザルト画面でのアイテムアイコンサイズ
	/// <summary>
	/// Created in Awake and registered as the scene's first transition; the failed popup and the
	/// view-mode and clear modals all open through it.
	/// </summary>
	Transition_MainGame _transition;

	// インスペクター制御
	#region Inspector
	[SerializeField] public GameObject _mainCanvas;					// メインCanvas
	[SerializeField] public GameObject _backCanvas;					// 背景Canvas
	[SerializeField] public GameObject _back2Canvas;				// 背景2Canvas
	[SerializeField] public GameObject _foreCanvas;					// 前景Canvas
	[SerializeField] public GameObject _particleCanvas;				// パーティクルCanvas
	[SerializeField] public GameObject _popupCanvas;				// ポップアップCanvas
	[SerializeField] public GameObject _header;						// ヘッダーCanvas
	[SerializeField] public GameObject _footer;						// フッターCanvas
	/// <summary>
	/// Overwritten in Awake by the spawned Target instance, which every later use of this field
	/// refers to.
	/// </summary>
	[SerializeField] public GameObject _flickObj;					// 回転させるメッシュ
	[SerializeField] public RectTransform _shavingsPrefab;			// 削りカスプレハブ
	[SerializeField] public GameObject _debugCanvas;				// デバッグCanvas
	[SerializeField] public GameObject _tutorialCanvas;				// チュートリアルCanvas

	// パーティクル
	[SerializeField] public GameObject _shavingsParticle;			// 削りカスパーティクルのプレハブ
	[SerializeField] public GameObject _sharpenParticle;			// 削りパーティクルのプレハブ

	// オブジェクト
	[SerializeField] public GameObject _itemScrollView;				// アイテムリストのPrefab
	[SerializeField] public GameObject _targetPrefab;				// フリックする対象Prefab
	[SerializeField] public RectTransform _getItemPrefab;			// ゲット済みアイテムアイコンのPrefab
	[SerializeField] public RectTransform _damagePrefab;			// ダメージ数字のPrefab
	[SerializeField] public RectTransform _popupPrefab;				// クリティカル判定のPopUpテキストのPrefab
	/// <summary>
	/// Seconds left. Awake replaces the inspector value with GameManager's ingameTime, and
	/// UpdateTime counts it down.
	/// </summary>
	[SerializeField] public float time = 30f;						// ゲーム時間
	/// <summary>
	/// Countdown objects: index 4 appears at 6 s left, index 3 at 5 s and so on down to index 0 at
	/// 2 s. UpdateTime and the end paths each loop over exactly five.
	/// </summary>
	[SerializeField] public GameObject[] _timeCount = new GameObject[5];
    [SerializeField] public GameObject _powerGauge;                 //パワーゲージ
    [SerializeField] public GameObject _vertexCube;                 //最終頂点用オブジェクト
    /// <summary>
    /// The three band markers are sized and placed from the stage bounds in Awake, and their TrigIn
    /// animator flag is raised on the first cut that moves the slicer.
    /// </summary>
    [SerializeField] public GameObject _sharpenArea_good;           //良判定エリア
    [SerializeField] public GameObject _sharpenArea_better;         //優判定エリア
    [SerializeField] public GameObject _sharpenArea_best;           //秀判定エリア
    [SerializeField] public RectTransform _resultItemIcon;          // リザルト画面でのアイテムアイコン
    /// <summary>
    /// Bonus percentage by the number of shavings collected: index 0 for one shaving, index 2 for
    /// three. DrawItem adds value × 0.01 to dropRate.
    /// </summary>
    [SerializeField] public int[] dropBonusRate = new int[3];       // 獲得ショット数に応じたアイテム排出率ボーナス

    // デバック用の設定
    [SerializeField] public bool debugMode;
    [SerializeField] public int area;
    [SerializeField] public int stage;
    #endregion

    // ソーシャル機能用
    [SerializeField] public string shareMessage = "自信にあふれていた尖った心を呼び覚ます削りアクションゲーム『尖らせろ！』心を！体を！尖らせろ！！ iOS:https://store.example/ios Android:https://store.example/android";

    /// <summary>
    /// Ranges from 0 to SHAVINGS_MAX; it rises on every fourth flick and drops back to 0 when
    /// collected.
    /// </summary>
    [HideInInspector] public int leftShavingsCount;					// 左の削りかす獲得数
	[HideInInspector] public int rightShavingsCount;				// 右の削りかす獲得数
    /// <summary>
    /// Set by the last collect call so that DrawItem spawns the drop icon at x -230 for the left
    /// button and at 230 for the right.
    /// </summary>
    [HideInInspector] public bool istouchShavingsLeft;              // 獲得アイテム排出時のクリティカル画像に使う
    /// <summary>
    /// Damage carried between cuts. Weak cuts add to it until it passes the hardness, and strong
    /// cuts keep only the remainder modulo the hardness.
    /// </summary>
    [HideInInspector] public int chargeDamageCount;                 // 削りポイントの演出に使うカウント
    /// <summary>
    /// One entry per item in the stage's drop list, sorted by ascending dropWeight once Awake has
    /// filled it.
    /// </summary>
    private List<ItemInfo> dropItemList = new List<ItemInfo>();		// ドロップアイテムのリスト
	/// <summary>
	/// Items won this play, each placed in the first null slot from index 0. Null means empty, and
	/// the same item can fill several slots.
	/// </summary>
	private ItemInfo[] getItems = new ItemInfo[MAX_GETITEM];		// 取るアイテムの配列
	private RectTransform rt_time;                                  // ゲーム時間の当たり判定
	private Text txt_Time;											// ゲーム時間用のText
	private int score;												// スコア
	private int plusScore;											// 追加スコア
	private Text txt_Score;											// スコア用のText
	/// <summary>
	/// Running total of flick values; CountFlick awards shavings when the total is a multiple of 4.
	/// </summary>
	private int flickCount;											// フリックカウント
	public  bool isViewMode;										// 静止画を表示しているかどうか
	private int frameCount;											// FPS計測用の変数
	private float prevTime;
	/// <summary>
	/// Base drop chance from 0 to 1, taken from the stage data; DrawItem adds the shaving bonus to
	/// it.
	/// </summary>
	[HideInInspector] public float dropRate;						// ドロップ率
	[HideInInspector] public int dropWeightSum;						// ドロップ割合の合計値
	[HideInInspector] public bool isPause{ get; set; }				// ポーズ
	private Vector2 touchStartPos = new Vector2();
	/// <summary>
	/// Scale from screen pixels to the 640 × 1136 reference layout, read once when the component is
	/// created; on a screen 2272 pixels high, heightRate is 0.5.
	/// </summary>
	private float widthRate = 640f/Screen.width;
	private float heightRate = 1136f/Screen.height;
	private bool isTouch;
    /// <summary>
    /// True only for a clear. The popup coroutines pick the Clear or Failed canvas by it, and
    /// BladeBreak checks it so that a clear is not replaced by a failure.
    /// </summary>
    [HideInInspector] public bool isResult = false;                 // 結果画面が表示されたかどうか
    private string texture_url = string.Empty;
	private Texture2D screenShot;
    /// <summary>
    /// Static, so it outlives the scene object; OnDestroy resets it so a new load of the scene
    /// starts with the menu hidden.
    /// </summary>
    [HideInInspector] static public bool debugMenu = false;         //デバッグメニュー表示制御用変数

    // 演出制御用
    private bool isFirstAnim = true;								// 一番最初の演出が終わったかどうか
	/// <summary>
	/// Set when the target finishes rising. This stops Update calling UpdateFirstAnim, while
	/// isFirstAnim stays true through the intro.
	/// </summary>
	private bool isSecondAnim;										// 3秒後の演出開始を管理
	private bool isTapIntro;										// イントロがタップされたか
	/// <summary>
	/// Kept so that OnTapIntroScreen can stop the waiting chain before restarting it without the 3
	/// s delay.
	/// </summary>
	private Coroutine introCoroutine;								// イントロの終了待ち
	/// <summary>
	/// Cleared by EndGame, BladeBreak and NoItem; while it is false, Update no longer counts time
	/// down and NoItem ignores calls.
	/// </summary>
	private bool isPlaying = true;									// プレイ中(または一時停止中)かどうか
	/// <summary>
	/// Snapshot of CalcDropItem's lists on a failed result, kept so SuccessItemGet can animate them
	/// later; the five lists are parallel, with one entry per distinct item.
	/// </summary>
	private List<int> commonIDList_ = new List<int>();
	private List<ItemInfo> mainItemList_ = new List<ItemInfo>();
	private List<ItemInfo> nextItemList_ = new List<ItemInfo>();
	private List<float> tempNowExpList_ = new List<float>();
	private List<float> tempNextExpList_ = new List<float>();

	private AdsManager _adsManager;

    /// <summary>
    /// Digit sprites looked up by the names Num_0 to Num_9; LoadSprite searches timeNumbers.
    /// </summary>
    private Sprite[] timeNumbers;
    private Sprite[] stageNumbers;

    // 判定系制御用
    [HideInInspector] public Color targetColor;                     // ステージカラー
	/// <summary>
	/// Band edges are the stage's stored bounds minus 0.5, which places them around zero; Awake
	/// multiplies them by 2.4 to size and place the markers.
	/// </summary>
	[HideInInspector] public float goodBound_Start;					// Goodの範囲[開始]
	[HideInInspector] public float goodBound_End;					// Goodの範囲[終了]
	[HideInInspector] public float betterBound_Start;				// Betterの範囲[開始]
	[HideInInspector] public float betterBound_End;					// Betterの範囲[終了]
	[HideInInspector] public float bestBound_Start;					// Bestの範囲[開始]
	[HideInInspector] public float bestBound_End;					// Bestの範囲[終了]
	/// <summary>
	/// Copied from EndGame's noTarget so that FailedGrayscale can hide the header stars and choose
	/// the no-target reason image.
	/// </summary>
	private bool isNoTarget;                                        // ターゲットを発見できなかった時にtrue

    /// <summary>
    /// Awake は常に Start よりも前に起こなわれます。(gameObject が有効の場合のみ。Prefab の状態を参照)
    /// </summary>
    void Awake()
    {
		// Loads data and builds the whole stage before any Start runs. It relies on selectStage
		// being 1-based and matching an entry in uData.stage.
		GameManager gm = GameManager.sharedInstance;

        // Managerクラスの取得または生成
        GlobalRoot.create();
        // Creates the sound manager from its prefab only when none exists, so loading this scene
        // again does not make a second one.
        if( SoundManager.Instance == null ){
			Instantiate( Resources.Load<GameObject>( "Prefab/SoundManager" ) );
		}

        // データロード
		if( !DataManager.LoadData() ){
			GameManager.sharedInstance.uData.item = ItemController.InitData();
			GameManager.sharedInstance.uData.stage = ReadStageInfo.InitData();
			GameManager.sharedInstance.uData.scenario = ReadScenarioInfo.InitData();
			GameManager.InitData();
		}
		// デバックモード時はアイテムと本と構えを全て解放
		if( gm.debugMode ){
			gm.uData.item = ItemController.InitData();
			gm.uData.stage = ReadStageInfo.InitData();
			gm.uData.scenario = ReadScenarioInfo.InitData();
		}

        // 基本設定
		Application.targetFrameRate = 60;
		// The ads component must sit on this same GameObject, because Wait4ItemList and the banner
		// methods call it directly.
		_adsManager = transform.GetComponent<AdsManager>();

		// 画面遷移クラスのインスタンス生成
		_transition = new Transition_MainGame( this );
        ScenesManager.Instance.SetFirstTransition(_transition);

		// 当たり判定用のオブジェクト生成
		GameObject targetObj = Instantiate( _targetPrefab );
		targetObj.name = "Target";
		// One UV per vertex: Unity rejects a uv array whose length differs from the mesh's vertex
		// count, so the target prefab's mesh needs exactly 24 vertices.
		Vector2[] uvs = new Vector2[]{
			new Vector2(0.5f, 0f),
			new Vector2(0.75f, 0f),
			new Vector2(0.5f, 1f),
			new Vector2(0.75f, 1f),
			new Vector2(0f, 0f),
			new Vector2(0f, 0f),
			new Vector2(0.25f, 0f),
			new Vector2(0f, 0f),
			new Vector2(0f, 0f),
			new Vector2(0f, 0f),
			new Vector2(0.25f, 1f),
			new Vector2(0f, 1f),
			new Vector2(0f, 0f),
			new Vector2(0f, 0f),
			new Vector2(0f, 0f),
			new Vector2(0f, 0f),
			new Vector2(0.75f, 0f),
			new Vector2(1f, 1f),
			new Vector2(1f, 0f),
			new Vector2(0.75f, 1f),
			new Vector2(0.25f, 0f),
			new Vector2(0.5f, 1f),
			new Vector2(0.5f, 0f),
			new Vector2(0.25f, 1f)
		};
		_flickObj = targetObj;
		MeshFilter mf = _flickObj.GetComponent<MeshFilter>();
		// Reading mf.mesh gives this instance its own copy of the mesh, so the new UVs affect only
		// this target.
		mf.mesh.uv = uvs;
        TouchManager.sharedInstance.SetEnable(false);
		TouchManager.sharedInstance.SetFlickObject( targetObj );
        TrailManager.SetEnable(false);

        timeNumbers = Resources.LoadAll<Sprite>("MainGame/number_timer");
        stageNumbers = Resources.LoadAll<Sprite>("MainGame/number_stage");

        //ゲーム時間を設定
        time = gm.ingameTime;
        txt_Time = _header.transform.FindChild("Main/Img_Time/Txt_Time").GetComponent<Text>();
        rt_time = _header.transform.FindChild("Main/Img_Time").GetComponent<RectTransform>();
        int minute = (int)time / 60;
        int second = (int)time - (minute * 60);
        txt_Time.text = string.Format("{0:00} : {1:00}", minute, second);
        UpdateTimeSprite(minute, second);

        // ステージ選択からの場合は選択したエリアとステージ番号を、デバック判定があればそちらの数値を取得
        if ( debugMode )
        {
            // In debug mode, the inspector's area and stage replace GameManager's selection before
            // any stage lookup below.
            gm.selectArea = area;
            gm.selectStage = stage;
        }

        //ヘッダー部の表示数字を設定
        int stg = gm.selectStage;
        // Splits the stage number into decimal digits: 12 gives s = 2 and d = 1. Only two digits
        // are shown, and a single-digit stage hides the tens image and moves the units image to x
        // 98.
        int s = stg % 10;
        stg = stg / 10;
        int d = stg % 10;
        stg = stg / 10;
        _header.transform.FindChild("Main/Img_Stage/1").GetComponent<Image>().sprite = ExtendSprite.LoadSprite(stageNumbers, "Num_" + s);
        _header.transform.FindChild("Main/Img_Stage/2").GetComponent<Image>().sprite = ExtendSprite.LoadSprite(stageNumbers, "Num_" + d);
        if( gm.selectStage <10 ){
            _header.transform.FindChild("Main/Img_Stage/2").gameObject.SetActive(false);
            _header.transform.FindChild("Main/Img_Stage/1").GetComponent<RectTransform>().SetPositionX(98);           
        }

        // ステージ情報を設定
        gm.uData.stage.Sort((StageInfo a, StageInfo b) => (a.area - b.area));
		// The list ends up ordered by id, and every lookup below uses index selectStage - 1, so
		// stage ids must run 1, 2, 3 and so on without gaps.
		gm.uData.stage.Sort((StageInfo a, StageInfo b) => (a.id - b.id));
		// Colour components are stored from 0 to 255 and scaled to Unity's range of 0 to 1.
		float[] colorData = gm.uData.stage[gm.selectStage-1].color;			// ステージカラーを設定
		targetColor = new Color( colorData[0]/255f, colorData[1]/255f, colorData[2]/255f );
		_mainCanvas.transform.FindChild("Btn_Shavings_L/Img").GetComponent<Image>().color = targetColor;
		_mainCanvas.transform.FindChild("Btn_Shavings_R/Img").GetComponent<Image>().color = targetColor;
		goodBound_Start	 = gm.uData.stage[gm.selectStage-1].goodBounds[0] - 0.5f;			// 良判定の範囲設定
		goodBound_End	 = gm.uData.stage[gm.selectStage-1].goodBounds[1] - 0.5f;
		betterBound_Start= gm.uData.stage[gm.selectStage-1].betterBounds[0] - 0.5f;			// 優判定の範囲設定
		betterBound_End	 = gm.uData.stage[gm.selectStage-1].betterBounds[1] - 0.5f;
		bestBound_Start	 = gm.uData.stage[gm.selectStage-1].bestBounds[0] - 0.5f;			// 秀判定の範囲設定
		bestBound_End	 = gm.uData.stage[gm.selectStage-1].bestBounds[1] - 0.5f;
        // Each marker is scaled to the band length × 2.4 and centred at the band midpoint × 2.4.
        // For example, goodBounds of 0.6 to 0.9 become 0.1 to 0.4, which gives a scale of 0.72 and
        // a y of 0.6.
        _sharpenArea_good.transform.SetScaleY((goodBound_End - goodBound_Start) * 2.4f);
        _sharpenArea_good.transform.SetPositionY((goodBound_Start + (goodBound_End - goodBound_Start) / 2) * 2.4f);
        _sharpenArea_better.transform.SetScaleY((betterBound_End - betterBound_Start) * 2.4f);
        _sharpenArea_better.transform.SetPositionY((betterBound_Start + (betterBound_End - betterBound_Start) / 2) * 2.4f);
        _sharpenArea_best.transform.SetScaleY((bestBound_End - bestBound_Start) * 2.4f);
        _sharpenArea_best.transform.SetPositionY((bestBound_Start + (bestBound_End - bestBound_Start) / 2) * 2.4f);
        _flickObj.GetComponent<SharpenObject>().hardness = gm.uData.stage[gm.selectStage-1].hardness;  // ターゲット物の硬度を設定

		// テクスチャを読み込む
		Texture2D targetTex = Resources.Load( "MainGame/Target/" + gm.uData.stage[gm.selectStage-1].texturePath ) as Texture2D;
		// If no texture is found, the prefab material keeps its own texture.
		if( targetTex != null ){
			_flickObj.GetComponent<MeshRenderer>().material.mainTexture = targetTex;
		}

        //背景画像を表示
		string filePath = "MainGame/BackGround/" + gm.uData.stage[gm.selectStage-1].bgImagePath;
		Sprite spr = Resources.Load<Sprite>( filePath );
		_backCanvas.transform.FindChild("BG").GetComponent<Image>().sprite = spr;
        //背景2を表示
		string filePath_2 = "MainGame/BackGround_2/"+ gm.uData.stage[gm.selectStage-1].bg2ImagePath;
        // The literal string "null" in the stage data means there is no second background; in that
        // case the scene's image is left as it is.
        if(gm.uData.stage[gm.selectStage - 1].bg2ImagePath != "null")
        {
            _back2Canvas.transform.FindChild("BG").gameObject.SetActive(true);
            Sprite spr_2 = Resources.Load<Sprite>(filePath_2);
            _back2Canvas.transform.FindChild("BG").GetComponent<Image>().sprite = spr_2;
            _back2Canvas.transform.FindChild("BG").GetComponent<Image>().SetNativeSize();
            Vector2 size = _back2Canvas.transform.FindChild("BG").GetComponent<RectTransform>().sizeDelta;
            // Images authored at the full reference height of 1136 are pinned to y 0.
            if (size.y == 1136)
            {
                _back2Canvas.transform.FindChild("BG").GetComponent<RectTransform>().SetPositionY(0);                
            }
        }
        //前景を表示
        string filePath_3 = "MainGame/ForeGround/" + gm.uData.stage[gm.selectStage - 1].fgImagePath;
        // The same "null" rule applies to the foreground layer. A foreground also moves the camera
        // and the effects below, and it raises the target's resting height in UpdateFirstAnim to
        // 0.42.
        if (gm.uData.stage[gm.selectStage - 1].fgImagePath != "null")
        {
            _foreCanvas.transform.FindChild("BG").gameObject.SetActive(true);
            Sprite spr_3 = Resources.Load<Sprite>(filePath_3);
            _foreCanvas.transform.FindChild("BG").GetComponent<Image>().sprite = spr_3;
            _foreCanvas.transform.FindChild("BG").GetComponent<Image>().SetNativeSize();
            Vector2 size = _foreCanvas.transform.FindChild("BG").GetComponent<RectTransform>().sizeDelta;
            if (size.y == 1136)
            {
                _foreCanvas.transform.FindChild("BG").GetComponent<RectTransform>().SetPositionY(0);
            }
        }

        // Builds the drop table. Each listed item ID is read from its JSON file at the level of
        // its main rank, or at level 1 when no rank is main; for example, ID 12 at level 2 reads
        // Item/json/012_2.
        dropRate = gm.uData.stage[gm.selectStage-1].dropRate;
		for( int i=0; i<gm.uData.stage[gm.selectStage-1].dropItem.Count; i++ ){
			string filepath = "Item/json/" + "0";
			int itemID = gm.uData.stage[gm.selectStage-1].dropItem[i];
			// The common items of one ID are its ranks; the first rank with isMain decides the
			// level used.
			ItemInfo[] tempItems = ItemController.GetCommonItems( itemID );
			int mainItemID = -1;
			for( int j=0; j<tempItems.Length; j++ ){
				if( tempItems[j].isMain ){
					mainItemID = j;
					break;
				}
			}
			int tempItemLv = 1;
			if( mainItemID != -1 ){
				ItemInfo mainItem = tempItems[mainItemID];
				tempItemLv = mainItem.level;
				filepath += itemID + "_" + mainItem.level;
			} else {
				// 未装備のアイテムはLv1固定
				filepath += itemID + "_" + 1;
			}
			Dictionary<string,object> dic = JsonReader.Read( filepath );
			long commonID = (long)dic["common_id"];
			long dropWeight = (long)dic["drop_weight"];
			ItemInfo item = new ItemInfo();
			item.commonID = (int)commonID;
			item.dropWeight = (int)dropWeight;
			item.texturePath = (string)dic["texture"];
			item.level = tempItemLv;
			dropItemList.Add( item );
			// dropWeightSum is the denominator of DrawItem's weighted pick.
			dropWeightSum += (int)dropWeight;
		}
		// Sorting by ascending weight only changes the order in which DrawItem's cumulative scan
		// passes the items; each item's chance stays its weight divided by the sum.
		dropItemList.Sort((ItemInfo a, ItemInfo b) => (a.dropWeight - b.dropWeight));

		// GameObject.Find returns only active objects, so these far-area effects must be active in
		// the scene at load; once disabled here, they stay hidden for the rest of play.
		GameObject goodEffect = GameObject.Find("SharpenArea_Far_Good");
		GameObject betterEffect = GameObject.Find("SharpenArea_Far_Better");
		GameObject bestEffect = GameObject.Find("SharpenArea_Far_Best");
		goodEffect.SetActive(false);
		betterEffect.SetActive(false);
		bestEffect.SetActive(false);

        // With a foreground layer, the camera, both particle prefabs and the vertex cube are moved
        // to match the raised target.
        if (gm.uData.stage[gm.selectStage-1].fgImagePath != "null")
        {
            GameObject mainCamera = GameObject.Find("MainGame/MainCamera");
            mainCamera.transform.localPosition = new Vector3(0, 0.42f, -6.40f);
            _sharpenParticle.transform.localPosition = new Vector3(0, 102.5f, -492);
            _shavingsParticle.transform.localPosition = new Vector3(0, 102.5f, -492);
            _vertexCube.transform.SetPositionY(0.50f);
        }       

        // ヘッダーに表示
        _header.transform.FindChild("Main/Img_Stage").GetComponent<Image>().sprite = Resources.Load<Sprite>( "MainGame/HeaderTitle/" + gm.uData.stage[gm.selectStage-1].area + "-" + gm.uData.stage[gm.selectStage-1].stage );
		_header.transform.FindChild("Main/Img_Stage").GetComponent<Image>().SetNativeSize();

		// イントロタイトル
		_popupCanvas.transform.FindChild("Intro/Txt_Title").GetComponent<Image>().sprite = Resources.Load<Sprite>( "MainGame/Title/" + gm.uData.stage[gm.selectStage-1].area + "-" + gm.uData.stage[gm.selectStage-1].stage );
		_popupCanvas.transform.FindChild("Intro/Txt_Title").GetComponent<Image>().SetNativeSize();

        //パワーゲージを表示(二年目以降はパワーゲージ設定が変更)
        if (gm.isUseCharacterGauge)
        {
            // Chooses which of the two gauge objects SharpenCalc and the debug display read; the
            // gauge stays hidden until Wait4ReadyGo, and it is shown only when isEnablePowerGauge
            // is on.
            _powerGauge = _mainCanvas.transform.FindChild("Img_PowerGauge").gameObject;
        }
        else
        {
            _powerGauge = _mainCanvas.transform.FindChild("Img_PowerGauge_System").gameObject;
        }       

        //チュートリアル
        if ((gm.selectArea == 1 && gm.selectStage == 1))
        {
            // The tutorial overlay is shown only for area 1, stage 1. Its messages are switched
            // off as the player collects shavings and clears the stage.
            _tutorialCanvas.SetActive(true);
        }
		// Starts the stage's looping music on the main-game channel; UpdateTime swaps it for the
		// hurry-up track near the end.
		ScenesManager.Instance.switchMusicChannel( ScenesManager.MusicChannel.MainGame );
		ScenesManager.Instance.setMusicLoop( true );
		ScenesManager.Instance.playMusic( ScenesManager.MusicChannel.MainGame, "MainGame/bgm/" + gm.uData.stage[gm.selectStage-1].bgmPath );
    }
    
    //時間表示を更新(画像変更式)
    private void UpdateTimeSprite(int minute, int second)
    {
        // Writes the minute and second values as tens and units sprites; 1 min 5 s gives 0, 1, 0,
        // 5.
        int m_first = minute / 10; 
        int s_first = second / 10;
        int m_second = minute % 10;
        int s_second = second % 10;
        rt_time.FindChild("Minute_1").GetComponent<Image>().sprite = LoadSprite("Num_" + m_first);
        rt_time.FindChild("Minute_2").GetComponent<Image>().sprite = LoadSprite("Num_" + m_second);
        rt_time.FindChild("Second_1").GetComponent<Image>().sprite = LoadSprite("Num_" + s_first);
        rt_time.FindChild("Second_2").GetComponent<Image>().sprite = LoadSprite("Num_" + s_second);
    }

	// ステージ開始演出
	private void UpdateFirstAnim(){
		// Called every frame until isSecondAnim is set. It shakes the camera and lifts the target
		// 0.03 per frame until the target reaches its resting height, then snaps it there and
		// starts the intro chain once.
		GameManager gm = GameManager.sharedInstance;
		GameObject mainCamera = GameObject.Find("MainGame/MainCamera");
		mainCamera.GetComponent<ShakeCamera>().Shake();
		_flickObj.transform.ChangePositionY( 0.03f );
        // The resting height is 0.42 with a foreground layer and 0 without, matching the camera
        // placement Awake chose.
        if(gm.uData.stage[gm.selectStage-1].fgImagePath != "null")
        {
            if (_flickObj.transform.localPosition.y >= 0.42f)
            {
                _flickObj.transform.SetPositionY(0.42f);
                isSecondAnim = true;
                introCoroutine = StartCoroutine(Wait4Intro());
            }
        }
        else
        {
            if (_flickObj.transform.localPosition.y >= 0f)
            {
                _flickObj.transform.SetPositionY(0f);
                isSecondAnim = true;
                introCoroutine = StartCoroutine(Wait4Intro());
            }
        }
        
    }

	/// <summary>
	/// タップしたらイントロを終了
	/// </summary>
	public void OnTapIntroScreen(){
		// Stopping the running Wait4Intro before starting a new one keeps a single chain. With
		// isTapIntro set, the new run skips the 3 s wait and goes straight to the 1 s fade and
		// Ready/Go.
		_popupCanvas.transform.FindChild("Intro").GetComponent<Animator>().SetTrigger ("TrigOut");
		StopCoroutine (introCoroutine);
		isTapIntro = true;
		introCoroutine = StartCoroutine (Wait4Intro ());
	}
	/// <summary>
	/// イントロの終了を待つ
	/// </summary>
	/// <returns>The for intro.</returns>
	private IEnumerator Wait4Intro(){
		// The quit button stays disabled from here until Wait4ReadyGo ends, so play cannot be
		// abandoned during the intro.
		_header.transform.FindChild("Main/Btn_Quit").GetComponent<Button>().interactable = false;
		_popupCanvas.transform.FindChild("Intro").gameObject.SetActive(true);
		// An intro that is not tapped shows for 3 s, followed by 1 s for the out animation, about
		// 4 s in all before Ready/Go.
		if( !isTapIntro ) yield return new WaitForSeconds(3f);
		_popupCanvas.transform.FindChild("Intro").GetComponent<Animator>().SetTrigger ("TrigOut");
		yield return new WaitForSeconds(1f);
		_popupCanvas.transform.FindChild("Intro").gameObject.SetActive(false);
		StartCoroutine(Wait4ReadyGo() );
	}
	/// <summary>
	/// ReadyGo表示を待つ
	/// </summary>
	/// <returns>The for ready go.</returns>
	private IEnumerator Wait4ReadyGo(){
		// Ready shows for 1.4 s and Go for 0.9 s, so play starts about 2.6 s after the intro
		// closes.
		yield return new WaitForSeconds(0.3f);
		_mainCanvas.transform.FindChild("Img_Ready").gameObject.SetActive(true);
		yield return new WaitForSeconds(1.4f);
		_mainCanvas.transform.FindChild("Img_Ready").gameObject.SetActive(false);
		_mainCanvas.transform.FindChild("Img_Go").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.9f);
		_mainCanvas.transform.FindChild("Img_Go").gameObject.SetActive(false);
		// Clearing isFirstAnim lets Update start the timer and the touch checks. Touch, trails,
		// the gauge and the quit button are enabled in the same step.
		isFirstAnim = false;
		TouchManager.sharedInstance.SetEnable( true );
		TrailManager.SetEnable( true );
        if (GameManager.sharedInstance.isEnablePowerGauge)
        {
            _powerGauge.SetActive(true);
        }
        _header.transform.FindChild("Main/Btn_Quit").GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// Update は、MonoBehaviour が有効な場合、フレームごとに 1 回呼び出されます。
	/// </summary>
	void Update()
    {
        // 演出中はスキップ
        if ( isFirstAnim && !isSecondAnim ){
			UpdateFirstAnim();
		}
        // ゲーム中のアップデート
		if( isPause ){
			// Pausing freezes the countdown animations; UpdateTime sets their speed back to 1 on
			// the next frame without the pause.
			for( int i=0; i<5; i++ ){
				_timeCount[i].GetComponent<Animator>().speed = 0f;
			}
		}
		// Nothing below runs while paused or before Ready/Go ends, so no time is lost during the
		// intro.
		if( isPause || isFirstAnim ){
			return;
		}
		// After play ends, the failed popup's item-get button follows whether the rewarded video
		// is ready, checked every frame.
		if( isPlaying ){
			UpdateTime();
			UpdateShavingsParticle();
		} else {
			_popupCanvas.transform.FindChild("Failed/Btn_ItemGet").GetComponent<Button>().interactable = Advertisement.IsReady( "rewardedVideoZone" );
		}
        // デバッグメニュー制御
		if( debugMenu ){
			// FPS is the number of frames divided by the real time elapsed, refreshed at least 0.5
			// s apart; 30 frames in 0.5 s shows 60.
			frameCount++;
			float currTime = Time.realtimeSinceStartup - prevTime;
			if( currTime >= 0.5f ){
				_debugCanvas.transform.FindChild("Txt_FPS").GetComponent<Text>().text = "FPS : " + ( frameCount / currTime );
				frameCount = 0;
				prevTime = Time.realtimeSinceStartup;
			}
			_debugCanvas.transform.FindChild("Txt_Rate").GetComponent<Text>().text = "Rate : " + _powerGauge.GetComponent<PowerGaugeController>().GetPowerRate();
		}
	}

	/// <summary>
	/// シーン終了時にデバッグメニューの表示を戻す
	/// </summary>
	void OnDestroy(){ debugMenu = false; }

	/// <summary>
	/// 左削りかす取得
	/// </summary>
	public void OnTapShavingsLeft(){
		// Tapping an empty button does nothing. Collecting clears the image, records the side for
		// DrawItem's icon position and draws once with the bonus for the current count; for
		// example, 2 shavings uses dropBonusRate[1].
		if( leftShavingsCount > 0 ){
			Transform tg = _mainCanvas.transform.FindChild("Btn_Shavings_L/Img");
			tg.GetComponent<Image>().sprite = Resources.Load<Sprite>("clear");

            // This side's tutorial tap hint is hidden on collect.
            if (_tutorialCanvas.active){
				_tutorialCanvas.transform.FindChild("TutorialMessage_TAP2").gameObject.SetActive(false);
            }
			istouchShavingsLeft = true;

			// 獲得判定計算
            int bonus = dropBonusRate[leftShavingsCount-1];
			DrawItem( bonus );
			leftShavingsCount = 0;
		}
	}
	/// <summary>
	/// 右削りかす取得
	/// </summary>
	public void OnTapShavingsRight(){
		if( rightShavingsCount > 0 ){
			Transform tg = _mainCanvas.transform.FindChild("Btn_Shavings_R/Img");
			tg.GetComponent<Image>().sprite = Resources.Load<Sprite>("clear");
            if (_tutorialCanvas.active)
            {
                _tutorialCanvas.transform.FindChild("TutorialMessage_TAP1").gameObject.SetActive(false);
            }
            istouchShavingsLeft = false;
			// Works like the left side, but with the mirrored tutorial hint and
			// istouchShavingsLeft set to false, so the icon appears at x 230.
			DrawItem( dropBonusRate[rightShavingsCount-1] );

			rightShavingsCount = 0;
		}
	}

    /// <summary>
    /// フリック1回ごとに削りかすをセットする
    /// </summary>
    /// <param name="value">Value.</param>
    public void CountFlick( int value ){
		// Full sides are collected before any new shaving is added, so a side that reaches 3 on
		// this call is collected on the next call, not on this one.
		flickCount += value;
		// 削りかすが指定された数以上に達したら取得扱い
		if( leftShavingsCount >= SHAVINGS_MAX ){
			OnTapShavingsLeft();
		}
		if( rightShavingsCount >= SHAVINGS_MAX ){
			OnTapShavingsRight();
		}
		// A shaving is added only when the running total is a multiple of 4, so a value that jumps
		// past a multiple adds none. Each side below the maximum gains one shaving and shows
		// sprite 4, 6 or 8 for a previous count of 0, 1 or 2.
		if( ( flickCount % 4 ) == 0 ){
            for ( int i=0; i<3; i++ ){
				bool isUpdate = false;
				// 左
				if( leftShavingsCount < SHAVINGS_MAX ){
					int imageID = 8;
					if( leftShavingsCount == 0 ){
						imageID = 4;
					} else if( leftShavingsCount == 1 ){
						imageID = 6;
					}
					Transform tg = _mainCanvas.transform.FindChild("Btn_Shavings_L/Img");
					tg.GetComponent<Image>().sprite = Resources.Load<Sprite>("MainGame/shavings_" + imageID);
					leftShavingsCount++;
					isUpdate = true;
				}
				// 右
				if( rightShavingsCount < SHAVINGS_MAX ){
					int imageID = 8;
					if( rightShavingsCount == 0 ){
						imageID = 4;
					} else if( rightShavingsCount == 1 ){
						imageID = 6;
					}
					Transform tg = _mainCanvas.transform.FindChild("Btn_Shavings_R/Img");
					tg.GetComponent<Image>().sprite = Resources.Load<Sprite>("MainGame/shavings_" + imageID);
					rightShavingsCount++;
					isUpdate = true;
				}
				if( isUpdate ) break;
			}
		}
	}
	/// <summary>
	/// ゲームの終了
	/// </summary>
	/// <param name="quit">If set to <c>true</c> quit.</param>
	public void EndGame( bool quit = false ,bool noTarget = false)
    {
        // ゲーム終了
        isPlaying = false;
        SlicerObject slicer = GameObject.Find("MainGame/Slicer").GetComponent<SlicerObject>();
        // Any star on the slicer counts as a clear, even when time ran out; otherwise the failure
        // path runs, where quit selects no reason image and noTarget selects the no-target image.
        if (slicer.getStar > 0) { // クリア
            isResult = true;
            StageClear();
        } else { // 失敗
            isResult = false;
            isNoTarget = noTarget;
            StartCoroutine(FailedGrayscale(quit));
        }
    }
	/// <summary>
	/// 失敗したときの周囲のグレー演出
	/// </summary>
	/// <returns>The grayscale.</returns>
	private IEnumerator FailedGrayscale( bool quit = false ){
        // On a no-target failure, the header's three star images are hidden.
        if (isNoTarget)
        {
            for (int i = 0; i < 3; i++)
            {
                _header.transform.FindChild("Main/Img_Star/" + (i + 1) + "/Img").gameObject.SetActive(false);
            }
        }

        _powerGauge.SetActive(false);
        for ( int i=0; i<5; i++ ){
			_timeCount[i].SetActive(false);
		}
		TrailManager.SetEnable( false );
		// isPause makes Update return early, so the timer and the countdown freeze during the
		// grey-out.
		isPause = true;
		// All four cameras get the grayscale effect, so MainCamera, BGCamera, BG2Camera and
		// ForeCamera must each exist under MainGame with a Grayscale component.
		GameObject obj = GameObject.Find("MainGame/MainCamera");
		Grayscale gray = obj.GetComponent<Grayscale>();
		gray.enabled = true;

		GameObject bgObj = GameObject.Find("MainGame/BGCamera");
		Grayscale bgGray = bgObj.GetComponent<Grayscale>();
		bgGray.enabled = true;

        GameObject bgObj2 = GameObject.Find("MainGame/BG2Camera");
        Grayscale bg2Gray = bgObj2.GetComponent<Grayscale>();
        bg2Gray.enabled = true;

        GameObject foreObj = GameObject.Find("MainGame/ForeCamera");
        Grayscale foreGray = foreObj.GetComponent<Grayscale>();
        foreGray.enabled = true;

		ScenesManager.Instance.stopMusic( ScenesManager.MusicChannel.MainGame );

		// After 3 s the reason image is chosen: NoTarget if flagged, Timeup if the game was
		// neither quit nor without a target, and none of the four when quit. The failed popup then
		// opens and the grey is removed.
		yield return new WaitForSeconds(3f);

		_popupCanvas.transform.FindChild("Failed/Img_Result_ItemBreak").gameObject.SetActive( false );
		_popupCanvas.transform.FindChild("Failed/Img_Result_NoItem").gameObject.SetActive( false );
        _popupCanvas.transform.FindChild("Failed/Img_Result_NoTarget").gameObject.SetActive(isNoTarget);
        _popupCanvas.transform.FindChild("Failed/Img_Result_Timeup").gameObject.SetActive( !quit && !isNoTarget);
		isResult = false;
		_transition.popupFailed();
		gray.enabled = false;
		bgGray.enabled = false;
        bg2Gray.enabled = false;
        foreGray.enabled = false;
    }
	/// <summary>
	/// ハートが足りているかを調べる
	/// </summary>
	/// <returns><c>true</c>, if heart was checked, <c>false</c> otherwise.</returns>
	public bool CheckHeart(){
		GameManager gm = GameManager.sharedInstance;
		// Any count of 1 or more passes; this method only reads the count and spends no heart.
		if( gm.uData.heart >= 1 ){
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// 残り時間更新
	/// </summary>
	private void UpdateTime(){
		// The game ends once at most 1 s is left, with time forced to 0 so the display shows 00 :
		// 00. After EndGame clears isPlaying, Update stops calling this method.
		time -= Time.deltaTime;
		if( time <= 1 ){
			time = 0;
			TouchManager.sharedInstance.SetEnable( false );
			TrailManager.SetEnable( false );
			EndGame( false );
		}
		// From 11 s down, the timer text is red; for example, 10.4 s shows 00 : 10.
		if( time <= 11 ){
			txt_Time.color = Color.red;
		}
		int minute = (int)time / 60;
		int second = (int)time - (minute * 60);
		txt_Time.text = string.Format("{0:00} : {1:00}", minute, second);
        UpdateTimeSprite(minute, second);
        // While time remains, the countdown animators run at normal speed every frame, which
        // undoes a pause.
        if ( time > 0 )
        {
            for ( int i=0; i<5; i++ ){
				_timeCount[i].GetComponent<Animator>().speed = 1f;
			}
            // Each threshold shows one more countdown object and leaves the earlier ones on; at
            // 4.5 s, index 3 is shown while index 4 is still active from the 6 s window.
            if (time <= 2) // 2秒切ったら
			{
                _timeCount[0].SetActive(true);
            }  
            else if (time <= 3) // 3秒切ったら
            {
                _timeCount[1].SetActive(true);
            }
            else if (time <= 4) // 4秒切ったら
            {
                _timeCount[2].SetActive(true);
            }
            else if (time <= 5) // 5秒切ったら
            {
                _timeCount[3].SetActive(true);
            }
            else if (time <= 6) // 6秒切ったら
			{
				if( ! _timeCount[0].activeInHierarchy ){
					// In the window between 5 s and 6 s, the music switches to the looping
					// hurry-up track.
					ScenesManager.Instance.switchMusicChannel( ScenesManager.MusicChannel.MainGame );
					ScenesManager.Instance.setMusicLoop( true );
					ScenesManager.Instance.playMusic( ScenesManager.MusicChannel.MainGame, "MainGame/bgm/hurryup" );
				}
				_timeCount[4].SetActive(true);
            }
		}
	}

	/// <summary>
	/// ゲーム終了時に呼ばれる処理
	/// </summary>
	public void ExitMainGame(){
		// Applies the rewards. Each filled slot adds one exp to its item's main rank, so a
		// duplicate item gains once per slot, and the data is saved after each item.
		GameManager gm = GameManager.sharedInstance;
		for( int i=0; i<MAX_GETITEM; i++ ){
			if( getItems[i] != null ){
				int comID = getItems[i].commonID;
				// The ranks of one item sit at indices 0 to 2 of itemArray; the main rank is the
				// first one with isMain.
				ItemInfo[] itemArray = ItemController.GetCommonItems( comID );
				int mainItemID = -1;
				for( int j=0; j<itemArray.Length; j++ ){
					if( itemArray[j].isMain ){
						mainItemID = j;
						break;
					}
				}
				if( mainItemID != -1 ){
					ItemInfo mainItem = itemArray[mainItemID];
					mainItem.nowExp += 1;
					// Reaching nextExp promotes the item: the next rank becomes main, owned and
					// new, and the old rank stops being main while keeping its exp. Index 2 is the
					// top rank and is never promoted.
					if( mainItem.nowExp >= mainItem.nextExp ){
						if( mainItemID != 2 ){	// 最終ランクなら処理しない
							ItemInfo nextItem = itemArray[mainItemID+1];
							nextItem.isMain = true;
							nextItem.isHave = true;
							nextItem.isNew = true;
							mainItem.isMain = false;
						}
					}
				} else {
					// An item with no main rank is granted at rank 0 instead of gaining exp.
					itemArray[0].isHave = true;
					itemArray[0].isMain = true;
					itemArray[0].isNew = true;
				}
				DataManager.SaveData();
			}
		}

		// On a clear, the stage is marked as cleared. Every 8th stage opens a scenario entry
		// instead of the next stage: stage 16 gives reading 1 and opens scenario[3], while stage 5
		// opens uData.stage[5], which is the stage with id 6.
		if( isResult ){
			gm.uData.stage[gm.selectStage-1].isClear = true;
			if( gm.selectStage % 8 == 0 ){
				int reading = (gm.selectStage - 1) / 8;
				gm.uData.scenario[reading + 2].isOpen = true;
			} else {
				gm.uData.stage[gm.selectStage].isOpen = true;
			}
		}

		// Saved even when nothing was won, so the clear state is kept.
		DataManager.SaveData();
	}

	/// <summary>
	/// ゲーム中に包丁の耐久度が0になった時に呼ばれる処理
	/// </summary>
	public void BladeBreak(){
		if(isResult){			//すでに終了していた場合は表示を上書きしない
			return;
		}

		// Ends play directly with the item-break reason, without a grey-out or a star check,
		// unlike EndGame.
		GameObject mainCamera = GameObject.Find("MainGame/MainCamera");
		mainCamera.GetComponent<ShakeCamera>().Shake();
		_popupCanvas.transform.FindChild("Failed/Img_Result_ItemBreak").gameObject.SetActive( true );
		_popupCanvas.transform.FindChild("Failed/Img_Result_NoItem").gameObject.SetActive( false );
        _popupCanvas.transform.FindChild("Failed/Img_Result_NoTarget").gameObject.SetActive(false);
        _popupCanvas.transform.FindChild("Failed/Img_Result_Timeup").gameObject.SetActive( false );
		TouchManager.sharedInstance.SetEnable( false );
		TrailManager.SetEnable( false );
		isPlaying = false;
		isResult = false;
		_transition.popupFailed();
	}
	/// <summary>
	/// 武器が無くなった時と評価がE以下になったときに呼ばれる処理
	/// </summary>
	public void NoItem(){
		// Ignored before Ready/Go ends and after play has ended, so it ends a game at most once.
		if( isFirstAnim || !isPlaying ){
			return;
		}
		isPlaying = false;
		SlicerObject slicer = GameObject.Find("MainGame/Slicer").GetComponent<SlicerObject>();
		// As in EndGame, any star makes this a clear; otherwise the no-item reason is shown
		// without the grey-out.
		if( slicer.getStar > 0 ){ // クリア
			isResult = true;
			StageClear();
		} else {
			GameObject mainCamera = GameObject.Find("MainGame/MainCamera");
			mainCamera.GetComponent<ShakeCamera>().Shake();
			_popupCanvas.transform.FindChild("Failed/Img_Result_ItemBreak").gameObject.SetActive( false );
			_popupCanvas.transform.FindChild("Failed/Img_Result_NoItem").gameObject.SetActive( true );
            _popupCanvas.transform.FindChild("Failed/Img_Result_NoTarget").gameObject.SetActive(false);
			_popupCanvas.transform.FindChild("Failed/Img_Result_Timeup").gameObject.SetActive( false );
			TouchManager.sharedInstance.SetEnable( false );
			TrailManager.SetEnable( false );
			isResult = false;
			_transition.popupFailed();
		}
	}

	/// <summary>
	/// Drops at most one item. The chance is dropRate plus bonusRate percent, capped at 1; for
	/// example, 0.3 with a bonus of 20 gives 0.5, and a roll from 0 to 1 at or below it succeeds.
	/// </summary>
	public void DrawItem( float bonusRate ){
		float drawRate = dropRate + (bonusRate * 0.01f);
		if( drawRate >= 1f ){
			drawRate = 1f;
		}
		float randField1 = UnityEngine.Random.Range( 0f, 1f );
		if( drawRate >= randField1 ){
			// A second roll picks an item by cumulative weight: with weights 1, 3 and 6 (sum 10),
			// a roll of 0.25 passes 0.1, stops at 0.4 and picks the second item.
			float randField2 = UnityEngine.Random.Range( 0f, 1f );
			float tempDropWeight = 0;
			for( int i=0; i<dropItemList.Count; i++ ){
				float dropWeight = dropItemList[i].dropWeight;
				tempDropWeight += dropWeight;
				if( randField2 < (tempDropWeight / dropWeightSum) ){
					// The picked item goes into the first empty slot. When all three slots are
					// full, nothing is spawned, and the remaining items in the scan also find no
					// slot, so the draw is lost.
					for( int j=0; j<MAX_GETITEM; j++ ){
						if( getItems[j] == null ){
							RectTransform item = Instantiate( _getItemPrefab );
							item.SetParent( _mainCanvas.transform, false );
                            if (istouchShavingsLeft)
                            {
                                item.SetPositionX(-230);
                            }
                            else
                            {
                                item.SetPositionX(230);
                            }
							ItemController con = item.GetComponent<ItemController>();
							int tempLv = dropItemList[i].level;
							Debug.Log( tempLv );
							// Frame and base sprites are indexed by level - 1, so drop levels must
							// be from 1 to 3.
							item.FindChild("Img_Frame").GetComponent<Image>().sprite = con.nomalFrame[tempLv-1];
							item.FindChild("Img_Base").GetComponent<Image>().sprite = con.nomalBase[tempLv-1];
							con.SetTexture( dropItemList[i].texturePath );
							getItems[j] = dropItemList[i];
							UpdateGetItem();
							// Returning here ends both scans after a single item.
							return;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// ゲットしたアイテムをヘッダーに表示する
	/// </summary>
	private void UpdateGetItem(){
		// Header slots are named 1 to 3 and mirror getItems; empty slots are left unchanged.
		Transform itemSpace = _header.transform.FindChild("Main/Item");
		for( int i=0; i<MAX_GETITEM; i++ ){
			if( getItems[i] != null ){
				itemSpace.FindChild((i+1)+"/Img").GetComponent<Image>().sprite = Resources.Load<Sprite>( getItems[i].texturePath );
			}
		}
	}

	/// <summary>
	/// クリア演出
	/// </summary>
	/// <returns>The for kiss mark anim.</returns>
	/// <param name="count">Count.</param>
	private IEnumerator Wait4KissMarkAnim( Transform canvas, int count ){
		// Waits one frame, then plays the star animation for the earned count, with 0.5 s per
		// star; any count other than 1 or 2 uses the three-star trigger and 1.5 s.
		yield return null;
		if( count == 1 ){
			canvas.FindChild("Star").GetComponent<Animator>().SetTrigger("Trig_1");
			yield return new WaitForSeconds(0.5f);
		} else if( count == 2 ){
			canvas.FindChild("Star").GetComponent<Animator>().SetTrigger("Trig_2");
			yield return new WaitForSeconds(1f);
		} else {
			canvas.FindChild("Star").GetComponent<Animator>().SetTrigger("Trig_3");
			yield return new WaitForSeconds(1.5f);
		}
		// Continues into the title animation, which ends by calling CalcDropItem.
		StartCoroutine( Wait4ClearTitleAnim( canvas ) );
	}
	/// <summary>
	/// クリア演出
	/// </summary>
	/// <returns>The for clear title anim.</returns>
	/// <param name="canvas">Canvas.</param>
	private IEnumerator Wait4ClearTitleAnim( Transform canvas ){
		canvas.FindChild("Img_Title").gameObject.SetActive( true );
		yield return new WaitForSeconds( 0.5f );
		canvas.FindChild("Image/Img_Filter").gameObject.SetActive( true );
		CalcDropItem();
	}
	/// <summary>
	/// プレイ結果画面で獲得したアイテムを入手対象を格納する配列に入れる
	/// </summary>
	private void CalcDropItem(){
		// Builds one entry for each distinct item in getItems: its current main rank, its next
		// rank and the exp it held before the rewards. Wait4ItemExp later subtracts these stored
		// values, so they are taken before ExitMainGame runs.
		Transform popup = _popupCanvas.transform.FindChild("Clear");
		if( !isResult ){
			popup = _popupCanvas.transform.FindChild("Failed");
		}
		List<int> commonIDList = new List<int>();
		List<int> itemCommonIDList = new List<int>();
		List<ItemInfo> mainItemList = new List<ItemInfo>();
		List<ItemInfo> nextItemList = new List<ItemInfo>();
		List<float> tempNowExpList = new List<float>();
		List<float> tempNextExpList = new List<float>();
		for( int i=0; i<MAX_GETITEM; i++ ){
			if( getItems[i] != null ){
				ItemInfo item = ItemController.GetDropItemToMainItem( getItems[i].commonID );
				ItemInfo nextItem = ItemController.GetNextLevelItem( getItems[i].commonID );
				float tempNowExp = 0f;
				float tempNextExp = 0f;
				// An item not yet owned is shown from rank 1 toward rank 2 with rank 1's exp, and
				// it appears only once however many slots hold it.
				if( item != null ){
					tempNowExp = item.nowExp;
					tempNextExp = item.nextExp;
				}
				if( item == null ){
					if( !commonIDList.Contains( getItems[i].commonID ) ){
						ItemInfo mainItem = ItemController.GetCommonItem( getItems[i].commonID, 1 );
						ItemInfo actualItem = ItemController.GetCommonItem( getItems[i].commonID, 2 );
						float tempNowExpFix = mainItem.nowExp;
						float tempNextExpFix = mainItem.nextExp;
						mainItemList.Add( mainItem );
						nextItemList.Add( actualItem );
						tempNowExpList.Add( tempNowExpFix );
						tempNextExpList.Add( tempNextExpFix );
						commonIDList.Add( mainItem.commonID );
					}
					itemCommonIDList.Add( getItems[i].commonID );
					continue;
				}
				// Owned items at level 3 are left out, so the count can be smaller than the number
				// of filled slots.
				if( !commonIDList.Contains( item.commonID ) && item.level != 3 ){
					mainItemList.Add( item );
					nextItemList.Add( nextItem );
					tempNowExpList.Add( tempNowExp );
					tempNextExpList.Add( tempNextExp );
					commonIDList.Add( item.commonID );
				}
			}
		}
		// On a clear, the rewards are saved first and then animated. On a failure they are only
		// previewed, and SuccessItemGet applies them later.
		if( isResult ){
			ExitMainGame();
			StartCoroutine( Wait4ItemExp( mainItemList, nextItemList, tempNowExpList, tempNextExpList, commonIDList.Count ) );
		} else {
			// When there is nothing to preview, the failed popup's item-get button is disabled.
			if( commonIDList.Count == 0 ){
				popup.transform.FindChild("Btn_ItemGet").GetComponent<Button>().interactable = false;
			}
			for( int i=0; i<commonIDList.Count; i++ ){
				ItemInfo mainItem = mainItemList[i];
				float tempNowExpFix = tempNowExpList[i];
				float tempNextExp = tempNextExpList[i];
				RectTransform item = Instantiate( _resultItemIcon );
				item.SetParent( popup.transform.FindChild("Item") ,false);
				item.name = "Item_" + (i+1);
				item.GetComponent<ItemController>().SetTexture( mainItem.texturePath );
				SetItemIcon( item, mainItem.level );
				RectTransform expGauge = item.FindChild("Img_Exp").GetComponent<RectTransform>();
				// Shows a fixed preview gauge at the stored ratio; for example, 1 of 4 exp gives a
				// width of 35.
				expGauge.SetSizeDeltaX( (tempNowExpFix / tempNextExp) * EXP_GAUGE_WIDTH );
				Destroy(item.GetComponent<Animator>());
				// Preview layout: one icon at 0; two at 150 and 0; three at 150, 0 and -150.
				if( commonIDList.Count == 1 ){
					item.SetPositionX( 0 );
				} else if( commonIDList.Count == 2 ){
					if( i == 0 ){
						item.SetPositionX( 150 );
					} else if( i == 1 ){
						item.SetPositionX( 0 );
					}
				} else {
					if( i == 0 ){
						item.SetPositionX( 150 );
					} else if( i == 1 ){
						item.SetPositionX( 0 );
					} else {
						item.SetPositionX( -150 );
					}
				}
				// Saves the lists for SuccessItemGet; each pass assigns the same references.
				commonIDList_ = commonIDList;
				mainItemList_ = mainItemList;
				nextItemList_ = nextItemList;
				tempNowExpList_ = tempNowExpList;
				tempNextExpList_ = tempNextExpList;
			}
		}
	}
	/// <summary>
	/// ゲーム演出が終了した時に呼ばれる処理
	/// </summary>
	public void UpdateResult(){
		// Called when the end animation finishes. It hides the gauge and the countdown; for a
		// clear it records the best star count and starts the star chain, and for a failure it
		// goes straight to the item preview.
		_powerGauge.SetActive(false);
		// 残り時間から誤表示を防ぐために表示を停止
		for( int i=0; i<5; i++ ){
			_timeCount[i].SetActive(false);
		}
		GameManager gm = GameManager.sharedInstance;
		Transform popup = _popupCanvas.transform.FindChild("Clear");
		if( !isResult ){
			popup = _popupCanvas.transform.FindChild("Failed");
		}
		if( isResult ){
			SlicerObject slicer = GameObject.Find("MainGame/Slicer").GetComponent<SlicerObject>();
			int star = slicer.getStar;
			// The stored star count only ever rises, and it is saved only when the old count is
			// beaten.
			if( star > gm.uData.stage[gm.selectStage-1].star ){
				gm.uData.stage[gm.selectStage-1].star = star;
				DataManager.SaveData();
			}
			for( int i=0; i<star; i++ ){
				popup.transform.FindChild("Star/"+(i+1)+"/Img").gameObject.SetActive( true );
			}
			StartCoroutine( Wait4KissMarkAnim( popup, star ) );
		} else {
			CalcDropItem();
		}
	}
	/// <summary>
	/// クリア画面下部のItemGetボタンが押されたときの処理
	/// </summary>
	public void SuccessItemGet(){
		// Removes the preview icons and applies the rewards. Destroy takes effect at the end of
		// the frame, and Wait4ItemExp waits 0.4 s before its first icon, so the name lookups in
		// Wait4ItemList find only the new icons.
		Transform canvas = _popupCanvas.transform.FindChild("Failed");
		Transform itemField = canvas.transform.FindChild("Item").transform;
		for( int i=0; i<itemField.childCount; i++ ){
			Transform tg = itemField.GetChild( i );
			Destroy( tg.gameObject );
		}
		ExitMainGame();
		// Uses the lists that CalcDropItem saved, so it depends on CalcDropItem having run for
		// this failure.
		StartCoroutine( Wait4ItemExp( mainItemList_, nextItemList_, tempNowExpList_, tempNextExpList_, commonIDList_.Count ) );
	}
	/// <summary>
	/// アイテム表示を待つ
	/// </summary>
	/// <returns>The for item list.</returns>
	/// <param name="count">Count.</param>
	private IEnumerator Wait4ItemList( int count ){
		// Slides the result icons into place one at a time. The targets are 0 for one icon, 110
		// and -110 for two, and 150, 0 and -150 for three; a count of 0 moves nothing.
		Transform canvas = _popupCanvas.transform.FindChild("Clear");
		if( !isResult ){
			canvas = _popupCanvas.transform.FindChild("Failed");
		}
		float[] targetX = new float[count];
		switch( count ){
		case 1:
			targetX[0] = 0f;
			break;
		case 2:
			targetX[0] = 110f;
			targetX[1] = -110f;
			break;
		case 3:
			targetX[0] = 150f;
			targetX[1] = 0f;
			targetX[2] = -150f;
			break;
		}
		for( int i=0; i<count; i++ ){
			RectTransform item = canvas.transform.FindChild("Item/Item_"+(i+1)).GetComponent<RectTransform>();
			item.FindChild("Txt_Name").gameObject.SetActive( false );
			Destroy(item.GetComponent<Animator>());
			// Each frame moves the icon 20% of the way to its target and snaps it there once it is
			// within 1 unit to the left; an icon that is already at or to the right of its target
			// snaps on the first pass.
			while( true ){
				item.SetPositionX( Mathf.Lerp( item.anchoredPosition.x, targetX[i], 0.2f ) );
				if( item.anchoredPosition.x + 1 >= targetX[i] ){
					item.SetPositionX( targetX[i] );
					break;
				}
				yield return null;
			}
		}
		// Only the clear popup's OK and share buttons are enabled here; the rectangle ad shows for
		// either result.
		if( isResult ){
			canvas.FindChild("Btn_OK").GetComponent<Button>().interactable = true;
			canvas.FindChild("Btn_ShareToTwitter").GetComponent<Button>().interactable = true;
			canvas.FindChild("Btn_ShareToLine").GetComponent<Button>().interactable = true;
		}
		_adsManager.ShowRectangle();
        yield break;
	}
	/// <summary>
	/// Lvによって使うアイコンを変える
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="level">Level.</param>
	private void SetItemIcon( RectTransform item, int level ){
		// Levels 1, 2 and 3 show the green, yellow and red gauge images; the level must be from 1
		// to 3 because of both this switch and the level - 1 sprite index.
		switch( level ){
		case 1:
			item.FindChild("Img_Gauge/Img_Gauge_Image_Green").gameObject.SetActive(true);
			item.FindChild("Img_Gauge/Img_Gauge_Image_Yellow").gameObject.SetActive(false);
			item.FindChild("Img_Gauge/Img_Gauge_Image_Red").gameObject.SetActive(false);
			break;
		case 2:
			item.FindChild("Img_Gauge/Img_Gauge_Image_Green").gameObject.SetActive(false);
			item.FindChild("Img_Gauge/Img_Gauge_Image_Yellow").gameObject.SetActive(true);
			item.FindChild("Img_Gauge/Img_Gauge_Image_Red").gameObject.SetActive(false);
			break;
		case 3:
			item.FindChild("Img_Gauge/Img_Gauge_Image_Green").gameObject.SetActive(false);
			item.FindChild("Img_Gauge/Img_Gauge_Image_Yellow").gameObject.SetActive(false);
			item.FindChild("Img_Gauge/Img_Gauge_Image_Red").gameObject.SetActive(true);
			break;
		}

        ItemController itCon = item.GetComponent<ItemController>();
        item.FindChild("Img_Frame").GetComponent<Image>().sprite = itCon.nomalFrame[level - 1];
        item.FindChild("Img_Base").GetComponent<Image>().sprite = itCon.nomalBase[level - 1];
    }
	/// <summary>
	/// アイテム獲得演出を待つ
	/// </summary>
	/// <returns><c>true</c>, if for item exp was waited, <c>false</c> otherwise.</returns>
	private IEnumerator Wait4ItemExp( List<ItemInfo> mainItemList, List<ItemInfo> nextItemList,
	                                 List<float> tempNowExpList, List<float> tempNextExpList, int count ){
		// Animates each item in turn: wait 0.4 s, show its icon at the ratio before the reward,
		// wait 0.8 s, fill the gauge, wait 1.6 s, then play its out animation. After all items, it
		// waits 0.5 s and runs the slide-in in Wait4ItemList.
		Transform canvas = _popupCanvas.transform.FindChild("Clear");
		if( !isResult ){
			canvas = _popupCanvas.transform.FindChild("Failed");
		}
		for( int i=0; i<count; i++ ){
			ItemInfo mainItem = mainItemList[i];
			ItemInfo nextItem = nextItemList[i];
			float tempNowExp  = tempNowExpList[i];
			float tempNextExp = tempNextExpList[i];
			float tempNowExpFix = tempNowExpList[i];
			yield return new WaitForSeconds(0.4f);
			RectTransform item = Instantiate( _resultItemIcon );
			item.SetParent( canvas.transform.FindChild("Item") ,false);
			item.name = "Item_" + (i+1);
			item.GetComponent<ItemController>().SetTexture( mainItem.texturePath );
			SetItemIcon( item, mainItem.level );
			RectTransform expGauge = item.FindChild("Img_Gauge").GetComponent<RectTransform>();
			expGauge.SetSizeDeltaX( (tempNowExp / tempNextExp) * EXP_GAUGE_WIDTH );
			yield return new WaitForSeconds(0.8f);
			// The gain is read after ExitMainGame has run: mainItem.nowExp now, minus the stored
			// value, plus the next rank's exp when the main rank reached its threshold. For
			// example, going from 2 to 3 with nothing on the next rank gives 1.
			float getExp = mainItem.nowExp - tempNowExp;
			// 追加された量が装備レベルを超えていた場合、次装備のExp分を増やす
			if( mainItem.nowExp >= mainItem.nextExp ){
				getExp += nextItem.nowExp;
			}
			float totalExp = 0f;
			bool isLevelup = false;
			// Adds 0.03 exp per frame, so a gain of 1 takes about 34 frames. Crossing the
			// threshold switches the icon to the next rank and restarts the gauge from 0; a next
			// rank at level 3 fills the gauge and ends the fill.
			while( true ){
				tempNowExp += 0.03f;
				totalExp += 0.03f;
				expGauge.SetSizeDeltaX( (tempNowExp / tempNextExp) * EXP_GAUGE_WIDTH );
				if( tempNowExp >= tempNextExp ){
					if( nextItem != null ){
						item.FindChild("Img_Light").gameObject.SetActive( true );
						item.GetComponent<ItemController>().SetTexture( nextItem.texturePath );
						item.FindChild("Txt_Name").GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/texture/0"+nextItem.commonID+"_"+nextItem.level+"_name");
                        item.FindChild("Txt_Name").GetComponent<Image>().SetNativeSize();
						SetItemIcon( item, nextItem.level );
						tempNowExp = 0f;
						tempNextExp = nextItem.nextExp;
						if( nextItem.level == 3 ){
							expGauge.SetSizeDeltaX( EXP_GAUGE_WIDTH );
							break;
						}
						expGauge.SetSizeDeltaX( (tempNowExp / tempNextExp) * EXP_GAUGE_WIDTH );
						isLevelup = true;
					} else {
						// Without a next rank, the fill stops at the threshold.
						break;
					}
				}
				if( totalExp >= getExp ){
					break;
				}
				// A tap or click skips the fill: the gauge jumps to its final share, and the icon
				// switches rank if the item levelled up. For example, a gain of 1.5 from 2 of 3
				// leaves 0.5 on the next rank.
				if( Input.touchCount > 0 || Input.GetMouseButtonDown(0) ){
					if( mainItem.nowExp >= mainItem.nextExp ){
						float exp = 0;
						if( !isLevelup ){
							item.FindChild("Img_Light").gameObject.SetActive( true );
							item.GetComponent<ItemController>().SetTexture( nextItem.texturePath );
							item.FindChild("Txt_Name").GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/texture/0"+nextItem.commonID+"_"+nextItem.level+"_name");
                            item.FindChild("Txt_Name").GetComponent<Image>().SetNativeSize();
							SetItemIcon( item, nextItem.level );
							exp = getExp - (tempNextExp - tempNowExpFix);
							if( nextItem.level == 3 ){
								expGauge.SetSizeDeltaX( EXP_GAUGE_WIDTH );
							} else {
								expGauge.SetSizeDeltaX( (exp / nextItem.nextExp) * EXP_GAUGE_WIDTH );
							}
						} else {
							exp = getExp - (mainItem.nextExp - tempNowExpFix);
							expGauge.SetSizeDeltaX( (exp / nextItem.nextExp) * EXP_GAUGE_WIDTH );
						}
					} else {
						expGauge.SetSizeDeltaX( (mainItem.nowExp / tempNextExp) * EXP_GAUGE_WIDTH );
					}
					yield return new WaitForSeconds(0.4f);
					break;
				}
				yield return null;
			}
			yield return new WaitForSeconds(1.6f);
			item.GetComponent<Animator>().SetTrigger("TrigOut");
		}
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine( Wait4ItemList( count ) );
	}
	/// <summary>
	/// 舞台クリアの演出
	/// </summary>
	public void StageClear(){
        // Hides the gauge, the tutorial messages and the countdown. Wait4StageClear then shows the
        // stage-clear image and opens the view-mode modal about 2.3 s after this call.
        _powerGauge.SetActive(false);
		// チュートリアル時のメッセージ削除
		if( _tutorialCanvas.active ){
			_tutorialCanvas.transform.FindChild("TutorialMessage_Clear").gameObject.SetActive( false );
            _tutorialCanvas.transform.FindChild("TutorialMessage_TAP1").gameObject.SetActive(false);
            _tutorialCanvas.transform.FindChild("TutorialMessage_TAP2").gameObject.SetActive(false);
        }
		// クリア時に表示しておく必要があるので個別削除
		for( int i=0; i<5; i++ ){
			_timeCount[i].SetActive( false );
		}
		StartCoroutine( Wait4StageClear() );
	}
	/// <summary>
	/// 演出を待ってステージクリア画面を表示する
	/// </summary>
	/// <returns>The for stage clear.</returns>
	private IEnumerator Wait4StageClear(){
		yield return new WaitForSeconds(0.3f);
		_mainCanvas.transform.FindChild("StageClear").gameObject.SetActive( true );
		yield return new WaitForSeconds(2f);
		// 「ステージをクリアしました」の後に本が出てくるタイミング
		_transition.addModal( new Transition_MainGame_ViewMode( this ), 1f );
	}
	/// <summary>
	/// Tapes the share to twitter.
	/// </summary>
	public void OnTapShareToTwitter( CustomButton btn1, CustomButton btn2, CustomButton btn3, bool isCapture=false ){
		StartCoroutine( ShareToTwitter( btn1, btn2, btn3, isCapture ) );
	}
	/// <summary>
	/// シェア
	/// </summary>
	/// <returns>The to twitter.</returns>
	private IEnumerator ShareToTwitter( CustomButton btn1, CustomButton btn2, CustomButton btn3, bool isCapture=false ){
		// With isCapture set, the screen is written to screen_shot.png. The buttons passed in are
		// made visible only after the frame ends, so they are absent from a capture taken in this
		// frame.
		if( isCapture ){	// クリア画面からはスルー
			Application.CaptureScreenshot( "screen_shot.png" );
		}
		yield return new WaitForEndOfFrame();
		if( btn1 != null ){
			btn1.Visible = true;
		}
		if( btn2 != null ){
			btn2.Visible = true;
		}
		if( btn3 != null ){
			btn3.Visible = true;
		}

        if ( GoogleAnalyticsV3.instance ){
            GoogleAnalyticsV3.instance.LogEvent("シェア", "Twitter", GameManager.sharedInstance.selectStage.ToString(), 1);
        }

        // The 1 s wait leaves time for the capture file to be written before the post reads it
        // from persistentDataPath.
        yield return new WaitForSeconds (1f);

        GameManager gm = GameManager.sharedInstance;
        // The message is the stage's entry in STAGE_SHARE_MESSAGE_LIST, so that list needs one
        // entry per stage; the hashtag is appended, and the result goes to OnResult.
        string message = GameManager.STAGE_SHARE_MESSAGE_LIST[ gm.selectStage - 1 ];
        SocialWorker.PostTwitter( message + " #尖らせろ！", Application.persistentDataPath + "/screen_shot.png", OnResult );
    }

    /// <summary>
    /// Tapes the share to line.
    /// </summary>
    public void OnTapShareToLine( CustomButton btn1, CustomButton btn2, CustomButton btn3, bool isCapture=false ){
		StartCoroutine( ShareToLine( btn1, btn2, btn3, isCapture ) );
	}

    private void OnResult(SocialWorkerResult result)
    {
        // Only NotAvailable is reported, with an alert asking the player to set up an account;
        // every other result is ignored.
        if( result == SocialWorkerResult.NotAvailable )
        {
            AndroidNativeAlert.ShowAlert( "", "アカウント設定をしてください", "OK" );
        }
    }
    /// <summary>
    /// シェア
    /// </summary>
    /// <returns>The to line.</returns>
    private IEnumerator ShareToLine( CustomButton btn1, CustomButton btn2, CustomButton btn3, bool isCapture=false ){
		if( isCapture ){	// クリア画面からはスルー
			Application.CaptureScreenshot( "screen_shot.png" );
		}
		yield return new WaitForEndOfFrame();
		if( btn1 != null ){
			btn1.Visible = true;
		}
		if( btn2 != null ){
			btn2.Visible = true;
		}
		if( btn3 != null ){
			btn3.Visible = true;
		}
        if (GoogleAnalyticsV3.instance){
			GoogleAnalyticsV3.instance.LogEvent("シェア", "LINE", GameManager.sharedInstance.selectStage.ToString(), 1);
		}
        yield return new WaitForSeconds (1f);

        GameManager gm = GameManager.sharedInstance;
        string message = GameManager.STAGE_SHARE_MESSAGE_LIST[ gm.selectStage - 1 ];
		// The LINE post sends only the message, with no image path.
		SocialWorker.PostLine( message, null, OnResult );
    }
    /// <summary>
    /// Tapes the screen shot.
    /// </summary>
    public void OnTapScreenShot(){
		StartCoroutine( CaptureScreenShot() );
	}
	/// <summary>
	/// スクリーンショット撮影
	/// </summary>
	/// <returns>The screen shot.</returns>
	private IEnumerator CaptureScreenShot(){
		// ReadPixels must run after rendering, hence the end-of-frame wait. The whole screen is
		// copied into an RGB24 texture held in screenShot before the clear modal opens.
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		screenShot = new Texture2D( width, height, TextureFormat.RGB24, false );
		screenShot.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
		screenShot.Apply();
		_transition.addModal( new Transition_MainGame_Clear( this ), 1f );
	}
	/// <summary>
	/// ヘッダーのギブアップボタンとプレイ終了ボタンを交互に表示する
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	public void SwitchFinishButton( bool value ){
		// True shows both finish buttons and the tutorial clear hint and hides the quit button;
		// false does the reverse.
		_header.transform.FindChild("Main/Btn_Finish_Anim").gameObject.SetActive( value );
		_header.transform.FindChild("Main/Btn_Finish").gameObject.SetActive( value );
		if( _tutorialCanvas.active ){
			_tutorialCanvas.transform.FindChild("TutorialMessage_Clear").gameObject.SetActive( value );
		}
		_header.transform.FindChild("Main/Btn_Quit").gameObject.SetActive( !value );
	}
	/// <summary>
	/// 時間表示用の数字画像を読み込む
	/// </summary>
	/// <returns>The sprite.</returns>
	/// <param name="spriteName">Sprite name.</param>
	private Sprite LoadSprite ( string spriteName ) {
		// Returns null when no digit sprite has the given name.
		return System.Array.Find(timeNumbers, (Sprite sprite) => sprite.name.Equals(spriteName));
	}
	/// <summary>
	/// バナー広告表示
	/// </summary>
	public void ShowBanner(){
		_adsManager.ShowBanner();
	}
	/// <summary>
	/// バナー広告非表示
	/// </summary>
	public void HideBanner(){
		_adsManager.HideBanner();
		_adsManager.HideRectangle();
	}

    // 削り判定
	public void SharpenCalc( ItemScrollController item, SharpenObject target, TouchManager.flickDir dir, GameObject slicer ){
		// Each call spends one use of the selected item and then computes result = attack × gauge
		// rate / hardness, with a rate of 1 when the gauge is off. For example, attack 30, rate
		// 0.6 and hardness 10 give 1.8, and 18 is shown as damage, capped at 9999.
		float hardness = target.hardness;
		float attack = item.equipList[item.selectItemIndex].attack;
		float result = 0f;
		float slicerValue = 0f;
		item.useCountList[ item.selectItemIndex ] -= 1;
		item.UpdateUseCount( item.equipList[ item.selectItemIndex ].id );
        float rate;
        if (GameManager.sharedInstance.isEnablePowerGauge)
        {
            rate = _powerGauge.GetComponent<PowerGaugeController>().GetPowerRate();
        }
        else
        {
            rate = 1;
        }
        result = (attack * rate) / hardness;
		// cutAmount = Attack × パワーゲージ÷ TargetのCutValue
		int tempDamage = Mathf.Min( Mathf.FloorToInt( result * 10f ), 9999 );
		// A cut of 1 or more moves the slicer by result × 0.1, clamped to the range 0 to 2.4 (1.8
		// gives 0.18), and keeps the damage modulo the hardness; (int)hardness must be at least 1
		// here.
		if( result >= 1f ){
            chargeDamageCount = (chargeDamageCount + tempDamage) % (int)hardness;
            // 削りポイント = 削り量
            slicerValue = Mathf.Max( 0f, Mathf.Min( result * 0.1f, 2.4f ) );	// 削りポイントは多すぎたときは打ち消さない。2.4fは60秒ゲームの残り1回削りの一番多い数値
        } else {
            // Weaker cuts add their damage to the bank and move the slicer by a fixed 0.1 once the
            // bank passes the hardness; damage 5 against hardness 10 scores on the third cut, when
            // the bank reaches 15.
            chargeDamageCount += tempDamage;
            if (chargeDamageCount > (int)hardness) {
                slicerValue = 0.1f;
                chargeDamageCount = 0;
            } else {
                slicerValue = 0f;
            }
		}
        // パーティクルの大きさを変更
        float tempParticleNum = tempDamage * 1.5f;
		_sharpenParticle.GetComponent<ParticleSystem>().emissionRate = tempParticleNum;
		float tempParticleSize = Mathf.Max( 1.6f, Mathf.Min( slicerValue * 2.5f, 6 ) );
		_sharpenParticle.GetComponent<ParticleSystem>().startSize = tempParticleSize;
		_sharpenParticle.GetComponent<Renderer>().sharedMaterial.color = targetColor;
		// パーティクルを生成し、包丁から削り器に向けて削りカスを飛ばす
		if( dir == TouchManager.flickDir.leftup || dir == TouchManager.flickDir.rightdown ){
			GameObject particle = Instantiate( _sharpenParticle );
			particle.transform.SetParent( _particleCanvas.transform, false );
			particle.transform.SetPositionX( 67 );
			particle.transform.SetRotationY( 40 );
			particle.GetComponent<ParticleSystem>().Play();
		} else if( dir == TouchManager.flickDir.rightup || dir == TouchManager.flickDir.leftdown ){
			GameObject particle = Instantiate( _sharpenParticle );
			particle.transform.SetParent( _particleCanvas.transform, false );
			particle.transform.SetPositionX( -67 );
			particle.transform.SetRotationY( 320 );
			particle.GetComponent<ParticleSystem>().Play();
		}
		// ダメージ量を表示
		RectTransform damageItem = Instantiate( _damagePrefab );
		damageItem.SetParent( _mainCanvas.transform ,false );
		damageItem.GetComponent<DamageController>().damage = tempDamage;
		damageItem.GetComponent<DamageController>().StartMove();
		Rigidbody2D rigid = damageItem.GetComponent<Rigidbody2D>();
		rigid.velocity = new Vector2( 0, 100 );

        // 体力ゲージ導入よりクリティカルを分岐させる
        int textNum;
        //クリティカル画像表示
        if (rate == 1)
        {
            textNum = 3;
        }
        else if (rate == 0.6f)
        {
            textNum = 2;
        }
        else
        {
            textNum = 1;
        }
        // The popup uses image 3 for a rate of exactly 1, image 2 for exactly 0.6 and image 1
        // otherwise; with the gauge off it always uses image 3.
        RectTransform popupItem = Instantiate(_popupPrefab);
        popupItem.SetParent(_mainCanvas.transform, false);
        popupItem.GetComponent<Image>().sprite = Resources.Load<Sprite>("MainGame/PopupText/" + textNum);
        popupItem.GetComponent<Image>().SetNativeSize();
        popupItem.GetComponent<PopupTextController>().StartMove();
        // ゴール判定
        if ( slicerValue > 0f ){
			if( dir == TouchManager.flickDir.leftup || dir == TouchManager.flickDir.rightdown ){
				SlicerObject slicerObj = slicer.GetComponent<SlicerObject>();
				slicerObj.SetSlicer( slicerValue, false );
				
				if( ! _sharpenArea_good.GetComponent<Animator>().GetBool("TrigIn") ){
                    _sharpenArea_good.GetComponent<Animator>().SetBool("TrigIn", true);
                    _sharpenArea_better.GetComponent<Animator>().SetBool("TrigIn", true);
                    _sharpenArea_best.GetComponent<Animator>().SetBool("TrigIn", true);
				}
			} else if( dir == TouchManager.flickDir.rightup || dir == TouchManager.flickDir.leftdown ){
				SlicerObject slicerObj = slicer.GetComponent<SlicerObject>();
				slicerObj.SetSlicer( slicerValue, true );
                if (!_sharpenArea_good.GetComponent<Animator>().GetBool("TrigIn")){
                    _sharpenArea_good.GetComponent<Animator>().SetBool("TrigIn", true);
                    _sharpenArea_better.GetComponent<Animator>().SetBool("TrigIn", true);
                    _sharpenArea_best.GetComponent<Animator>().SetBool("TrigIn", true);
                }
            }
		}
	}

    // スクロール中かどうか判定して、スクロール中でなければ削りかす伸ばす
    private void UpdateShavingsParticle()
    {
        // Reacts only to single-finger touches. Positions are scaled by heightRate to the layout
        // that is 1136 high; a touch starting below 163, or a mouse position above 972, is
        // ignored.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    // コントローラー部分にタップしたらスルー
                    if ((touch.position.y * heightRate) < 163)
                    {
                        break;
                    }
                    // ボタン部分にタップしたらスルー
                    if ((Input.mousePosition.y * heightRate) > 972)
                    {
                        break;
                    }
                    // A valid start marks the touch and, when the current scroll item is usable,
                    // plays the selected item's sound.
                    touchStartPos = touch.position;
                    isTouch = true;
                    ItemScrollController item = _itemScrollView.GetComponent<ItemScrollController>();
                    if (item.scrollItemList[item.scrollIndex].GetComponent<ItemController>().isUse)
                    {
                        SoundManager.Instance.PlaySE2(item.selectItemIndex, 0f);
                    }
                    break;
                case TouchPhase.Moved:
                    if (isTouch)
                    {
                        if (!SoundManager.Instance.IsPlayingSE(0))
                        {

                        }
                    }
                    break;
                case TouchPhase.Ended:
                    // Ending the touch clears isTouch for the next one.
                    isTouch = false;
                    break;
            }
        }
    }
}
