using UnityEngine;
#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif
#if UNITY_ADS
using UnityEngine.Advertisements;
#endif

public class Transition_MainGame_UnityAds : TransitionCommon {
	private MainGameDirector director;
	private CustomGameObj		_menu;
	private CustomGameObj		_block;


	public Transition_MainGame_UnityAds( MainGameDirector director ) {
		this.director	= director;
		_menu			= new CustomGameObj( director._popupCanvas.transform.FindChild("Failed").gameObject );
		_block = new CustomGameObj( _menu.findChild( "Img_Block", true ) );
	}

    protected override void onReset( TransitionField prev ) {
		_block.Visible	= true;

		ShowAds();
    }

    protected override void onHalt( TransitionField next ) {
		_block.Visible	= false;
    }

    protected override void onCont() {
		base.onCont();
		_block.Visible	= false;
		close();
    }



#if UNITY_ADS
	void ShowAds() {
		if ( Advertisement.IsReady("rewardedVideoZone") ) {
			var options = new ShowOptions {resultCallback = resAds};
			Advertisement.Show("rewardedVideoZone", options);
		} else {
			resAds( ShowResult.Failed );
		}
	}
#else
	void ShowAds() {
	}
#endif

	void resAds ( 
#if UNITY_ADS
	ShowResult res
#endif
		)
	{
#if UNITY_ADS
		if ( res == ShowResult.Failed ) {
			ScenesManager.Instance.ChangeScene( ScenesManager.Scenes.StageSelect, ScenesManager.Menues.None, true );
		} else if ( res == ShowResult.Skipped ) {
			ScenesManager.Instance.ChangeScene( ScenesManager.Scenes.StageSelect, ScenesManager.Menues.None, true );
		} else if ( res == ShowResult.Finished ) {
			director.SuccessItemGet();
			close();
		}
#endif
		director.ShowBanner();
	}

	
}
