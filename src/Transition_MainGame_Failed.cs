using UnityEngine;
#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif
using System;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class Transition_MainGame_Failed :TransitionCommon {
	// ============================================================================================================================== //
	// inner.
	// ============================================================================================================================== //
	private MainGameDirector		_director;
	private CustomGameObj			_menu;


	private CustomButton							_btn_OK;
	private CustomButton							_btn_itemget;
	private CustomButton							_btn_retry;


	#region	implement	

	/// <summary>
	/// 遷移が始まったときに呼ばれる.
	/// </summary>
	protected override void onReset( TransitionField prev ) {
		_menu.Visible = true;
		_director.isPause = true;
	}


	#endregion	//////////////////////////////////////////////////////////////////////////

	#region	input	
	private bool OnTapOK() {
		SoundManager.Instance.PlaySE2( 1, 0.0f );
		ScenesManager.Instance.stopMusic();
		_director.HideBanner();
		ScenesManager.Instance.ChangeScene( ScenesManager.Scenes.StageSelect, ScenesManager.Menues.None, true );
		GameManager.sharedInstance.isBackMainGame = true;

		return false;
	}

	private bool OnTapItemGet() {
		SoundManager.Instance.PlaySE2( TapSounds.NORMAL_BUTTON, 0.0f );

		ScenesManager.Instance.stopMusic();

		_director.HideBanner();
		addModal( new Transition_MainGame_UnityAds( _director ), 1.0f );

		if( GoogleAnalyticsV3.instance ) {
			GoogleAnalyticsV3.instance.LogEvent( "広告", "動画視聴", "アイテム獲得", 1L );
		}

		_btn_itemget.Enabled = false	;
		return false;
	}


	private bool OnTapRetry() {
		GameManager gameManager = GameManager.sharedInstance;
		SoundManager.Instance.PlaySE2( 2, 0.0f );
		ScenesManager.Instance.stopMusic();
		_director.HideBanner();

		GameManager.SetHeart ( -1 );
		if (gameManager.uData.heartUseTime == null) gameManager.uData.heartUseTime = System.DateTime.Now.ToString();


		DataManager.SaveData();

		if( GoogleAnalyticsV3.instance ) {
			GoogleAnalyticsV3.instance.LogEvent( "ゲーム", "プレイ", gameManager.selectStage.ToString(), 1L );
		}

		ScenesManager.Instance.ChangeScene( ScenesManager.Scenes.MainGame, ScenesManager.Menues.None, true );

		return false;
	}

	#endregion //////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Constructor.
	/// </summary>
	public Transition_MainGame_Failed( MainGameDirector director ) {
		_director			= director;
		_menu				= new CustomGameObj( _director._popupCanvas.transform.FindChild("Failed").gameObject );

		_btn_OK	= new CustomButton( _menu.findChild("Btn_OK", true ), null );
		_btn_OK.OnClick = new CustomButton.OnClickFunc( OnTapOK );

		_btn_itemget	= new CustomButton( _menu.findChild("Btn_ItemGet", true ), null );
		_btn_itemget.OnClick = new CustomButton.OnClickFunc( OnTapItemGet );

		_btn_retry = new CustomButton( _menu.findChild("Btn_Retry_mini", true), null );
		_menu.findChild ("Btn_Retry_mini", true).SetActive (director.CheckHeart ());
		_btn_retry.OnClick = new CustomButton.OnClickFunc( OnTapRetry );

		_director.ShowBanner();

		SoundManager.Instance.ReleaseAllSE();
		SoundManager.Instance.PreserveSE( "MainGame/se/select" );
		SoundManager.Instance.PreserveSE( "MainGame/se/back" );
		SoundManager.Instance.PreserveSE( "MainGame/se/stage" );

		// 「BGM再生」
		ScenesManager.Instance.switchMusicChannel( ScenesManager.MusicChannel.MainGame );
		ScenesManager.Instance.setMusicLoop( false );
		ScenesManager.Instance.playMusic( ScenesManager.MusicChannel.MainGame, "MainGame/bgm/failed" );

	}
}
