/*
 * Sets up the title scene in Awake: registers a title transition, caps frame rate at 60, and loads
 * save data. If loading fails, it builds fresh item, stage and scenario data and shows their
 * counts on the canvas. It then resets sound effects, starts looping title music, and fetches the
 * ad component that HideBanner forwards to.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleDirector : MonoBehaviour
{
	// メインキャンバス
	[SerializeField]
	public GameObject _mainCanvas;
	private Transition_Title _transition;
	private AdsManager _adsManager;
	

	// 初期化処理
	void Awake(){
		_transition = new Transition_Title( this );
		// The transition is created first so it can be handed to the scene manager.
		ScenesManager.Instance.SetFirstTransition( _transition );

		// ターゲットのフレームレートを指定
		Application.targetFrameRate = 60;

		// 初期化
		UserData userData = GameManager.sharedInstance.uData;
		
		// ファイルが存在しなければ初期化(セーブ読み込みに失敗していたら初期化)

		if( DataManager.LoadData() == false )
		{
			// 通常アイテムの初期化
			GameManager.sharedInstance.uData.item = ItemController.InitData(); 
			// ステージ情報の初期化
			GameManager.sharedInstance.uData.stage = ReadStageInfo.InitData();
			// シナリオ情報の初期化
			GameManager.sharedInstance.uData.scenario = ReadScenarioInfo.InitData();
			
			GameManager.InitData();

			// Reached only when no save loaded, so these texts show the freshly initialized
			// counts.
			_mainCanvas.transform.FindChild("Text_1").GetComponent<Text>().text = "1";
			_mainCanvas.transform.FindChild("Text_2").GetComponent<Text>().text = userData.item.Count.ToString();
			_mainCanvas.transform.FindChild("Text_3").GetComponent<Text>().text = userData.stage.Count.ToString();
			_mainCanvas.transform.FindChild("Text_4").GetComponent<Text>().text = userData.scenario.Count.ToString();
		}
		
		SoundManager.Instance.ReleaseAllSE();
		//SE
		SoundManager.Instance.PreserveSE("MainGame/se/start");
		
		//「Title」チャンネルの指定(ScenesManagerスクリプトより)
		ScenesManager.Instance.switchMusicChannel(ScenesManager.MusicChannel.Title);
		
		//ループ再生
		ScenesManager.Instance.setMusicLoop(true);
		
		//「Title」チャンネルに対して「title」の再生(ScenesManagerスクリプトより)
		ScenesManager.Instance.playMusic(ScenesManager.MusicChannel.Title, "MainGame/bgm/title");

		// HideBanner depends on this lookup; without an AdsManager on this object the field stays
		// null.
		_adsManager = this.transform.GetComponent<AdsManager>();
	}
	
	// バナーを非表示
	public void HideBanner()
	{
		_adsManager.HideBanner();
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
