using UnityEngine;
#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif
using UnityEngine.Analytics;

public class Transition_MainGame_Clear :TransitionCommon {
	// ============================================================================================================================== //
	// inner.
	// ============================================================================================================================== //
	private MainGameDirector		_director;
	private CustomGameObj			_menu;


	private CustomButton							_btn_OK;
	private CustomButton							_btn_shareToTwitter;
	private CustomButton							_btn_shareToLine;
	private CustomImage								_img_filter;

	#region	implement	

	protected override void onWork( int dt ) {
		if ( _img_filter.Visible ) {
			_img_filter.Color = new Color( 1, 1, 1, _img_filter.Color.a + ( 5/255f ) );
			if ( _img_filter.Color.a >= 200/255f ) {
				_img_filter.Color = new Color( 1, 1, 1, 200/255f );
			}
		}
	}

	/// <summary>
	/// 遷移が始まったときに呼ばれる.
	/// </summary>
	protected override void onReset( TransitionField prev ) {
	}

	#endregion	//////////////////////////////////////////////////////////////////////////

	#region	input	
	private bool OnTapOK() {
		SoundManager.Instance.PlaySE2( TapSounds.NORMAL_BUTTON, 0.0f );

		ScenesManager.Instance.stopMusic();
		_director.HideBanner();
		ScenesManager.Instance.ChangeScene( ScenesManager.Scenes.StageSelect, ScenesManager.Menues.None, true );
		GameManager.sharedInstance.isBackMainGame = true;

		return false;
	}

	private bool OnTapShareToTwitter() {
		_director.OnTapShareToTwitter(null, null, null, false);
		return false;
	}

	private bool OnTapShareToLine() {
		_director.OnTapShareToLine(null, null, null, false);
		return false;
	}

	#endregion //////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Constructor.
	/// </summary>
	public Transition_MainGame_Clear( MainGameDirector director ) {
		_director			= director;
		_menu				= new CustomGameObj( _director._popupCanvas.transform.FindChild("Clear").gameObject );
		_btn_OK	= new CustomButton( _menu.findChild("Btn_OK", true ), null );
		_btn_OK.OnClick = new CustomButton.OnClickFunc( OnTapOK );


		_btn_shareToTwitter	= new CustomButton( _menu.findChild("Btn_ShareToTwitter", true ), null );
		_btn_shareToTwitter.OnClick = new CustomButton.OnClickFunc( OnTapShareToTwitter );

		_btn_shareToLine	= new CustomButton( _menu.findChild("Btn_ShareToLine", true ), null );
		_btn_shareToLine.OnClick = new CustomButton.OnClickFunc( OnTapShareToLine );

		_img_filter	= new CustomImage( _menu.findChild("Image/Img_Filter", true ) );
		_img_filter.Color = new Color(1f,1f,1f,0f);


		_menu.Visible = true;
		_director.isPause = true;

		SoundManager.Instance.ReleaseAllSE();
		SoundManager.Instance.PreserveSE( "MainGame/se/select" );

		// 「ゲームメイン音楽再生」
		ScenesManager.Instance.switchMusicChannel( ScenesManager.MusicChannel.MainGame );
		ScenesManager.Instance.setMusicLoop( true );
		ScenesManager.Instance.playMusic( ScenesManager.MusicChannel.MainGame, "MainGame/bgm/clear" );
	}
}
