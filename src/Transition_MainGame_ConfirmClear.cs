using UnityEngine;
#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif
using UnityEngine.Analytics;

public class Transition_MainGame_ConfirmClear :TransitionCommon {
	// ============================================================================================================================== //
	// inner.
	// ============================================================================================================================== //
	private MainGameDirector		_director;
	private CustomGameObj			_menu;

	private CustomButton							_btn_Cancel;
	private CustomButton							_btn_OK;

	#region	implement	

	/// <summary>
	/// 遷移が始まったときに呼ばれる.
	/// </summary>
	protected override void onReset( TransitionField prev ) {
		_menu.Visible = true;
	}
	protected override void onHalt( TransitionField next ) {
		_menu.Visible = false;
	}

	#endregion	//////////////////////////////////////////////////////////////////////////

	#region	input	
	private bool OnTapOK() {
		close();

		_director.isResult = true;
		_director.StageClear();

		return false;
	}

	private bool OnTapCancel() {
		TouchManager.sharedInstance.SetEnable(true);
		TrailManager.SetEnable(true);

		_director.isPause = false;
		close();

		return false;
	}

	#endregion //////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Constructor.
	/// </summary>
	public Transition_MainGame_ConfirmClear( MainGameDirector director ) {
		_director			= director;
		_menu				= new CustomGameObj( _director._popupCanvas.transform.FindChild("ConfirmClear").gameObject );

		_btn_Cancel	= new CustomButton( _menu.findChild("Btn_Cancel", true ), null );
		_btn_Cancel.OnClick = new CustomButton.OnClickFunc( OnTapCancel );
			
		_btn_OK	= new CustomButton( _menu.findChild("Btn_OK", true ), null );
		_btn_OK.OnClick = new CustomButton.OnClickFunc( OnTapOK );
	}
}
