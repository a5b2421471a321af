using UnityEngine;
#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif
using UnityEngine.Analytics;

public class Transition_MainGame_Intro :TransitionCommon {
	// ============================================================================================================================== //
	// inner.
	// ============================================================================================================================== //
	private MainGameDirector		_director;
	private CustomGameObj			_menu;

	private CustomButton							_btn_OK;

	#region	implement	

	/// <summary>
	/// 遷移が始まったときに呼ばれる.
	/// </summary>
	protected override void onReset( TransitionField prev ) {
		_menu.Visible = true;
	}
	#endregion	//////////////////////////////////////////////////////////////////////////

	#region	input	
	private bool OnTapOK() {
		_director.OnTapIntroScreen();
		close();

		return false;
	}

	#endregion //////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Constructor.
	/// </summary>
	public Transition_MainGame_Intro( MainGameDirector director ) {
		_director			= director;
		_menu				= new CustomGameObj( _director._popupCanvas.transform.FindChild("Intro").gameObject );
		_btn_OK	= new CustomButton( _menu.findChild("Btn_Screen", true ), null );
		_btn_OK.OnClick = new CustomButton.OnClickFunc( OnTapOK );
	}
}
