using UnityEngine;
#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

public class Transition_MainGame :TransitionScene {
	// ============================================================================================================================== //
	// inner.
	// ============================================================================================================================== //
	internal MainGameDirector		_director;
	internal CustomCanvas		_mainCanvas;
	internal CustomCanvas		_popupCanvas;
	internal CustomCanvas		_debugCanvas;
	internal CustomCanvas		_header;
	internal CustomCanvas		_footer;

	private CustomGameObj								_obj_slicer;

	private CustomButton								_btn_finish;
	private CustomButton								_btn_quit;
	private CustomButton								_btn_debug;
	private CustomButton								_btn_item_left;
	private CustomButton								_btn_item_right;

	#region	implement	

	/// <summary>
	/// 遷移が始まったときに呼ばれる.
	/// </summary>
	protected override void onReset( TransitionField prev ) {
		base.onReset(prev);
		fadeIn(false);
	}
	/// <summary>
	/// 遷移登録キャンセルされたときに呼ばれる.
	/// </summary>
	protected override void onBreak()	{
		base.onBreak();
	}
	/// <summary>
	/// halt，fade遷移から復帰したときに呼ばれる.
	/// </summary>
	protected override void onCont()	{
		base.onCont();
	}
	public void popupClear() {
		_director.UpdateResult();
		addModal( new Transition_MainGame_Clear(_director), 1.0f );
	}
	public void popupFailed() {
		_director.UpdateResult();
		addModal( new Transition_MainGame_Failed(_director), 1.0f );
	}
	public void popupIntro() {
		addModal( new Transition_MainGame_Intro( _director ), 1.0f );
	}


	#endregion	//////////////////////////////////////////////////////////////////////////

	#region	input	

	public bool OnTapFinish() {
		if ( !checkActive() ) return false;
		if ( _director.isResult ) return false;

		TouchManager.sharedInstance.SetEnable(false);
		TrailManager.SetEnable(false);

		_director.isPause = true;


		_director.isResult = true;
		_director.StageClear();
		return false;
	}

	public bool OnTapQuit() {
		_director.EndGame( true, false );

		return false;
	}

	public bool OnTapDebug() {
		if ( !checkActive() ) return false;

		if (this._debugCanvas.Visible) {
			MainGameDirector.debugMenu = false;
			this._debugCanvas.Visible = false;
		} else {
			MainGameDirector.debugMenu = true;
			this._debugCanvas.Visible = true;
		}

		return false;
	}

	public bool OnTapItemLeft() {
		if ( !checkActive() ) return false;

		this._director._itemScrollView.GetComponent<ItemScrollController> ().OnTapLeftButton ();
		return false;
	}

	public bool OnTapItemRight() {
		if ( !checkActive() ) return false;
			
		this._director._itemScrollView.GetComponent<ItemScrollController> ().OnTapRightButton ();
		return false;
	}

	public bool OnTapShavingsLeft	() {
		if ( !checkActive() ) return false;

		this._director.OnTapShavingsLeft ();
		return false;
	}

	public bool OnTapShavingsRight () {
		if ( !checkActive() ) return false;

		this._director.OnTapShavingsRight();

		return false;
	}

	#endregion //////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Constructor.
	/// </summary>
	public Transition_MainGame( MainGameDirector director )
		: base( director.gameObject.transform.parent.gameObject ) {
		_director		= director;

		_mainCanvas		= new CustomCanvas( _director._mainCanvas );
		_popupCanvas	= new CustomCanvas( _director._popupCanvas );
		_debugCanvas	= new CustomCanvas( _director._debugCanvas );
		_header	= new CustomCanvas( _director._header );
		_footer	= new CustomCanvas( _director._footer );

		_obj_slicer	= new CustomGameObj( CustomGameObj.findFromRoot( "MainGame/Slicer" ) );

		_btn_finish	= new CustomButton( _header.findChild("Main/Btn_Finish", true ), null );
		_btn_finish.OnClick = new CustomButton.OnClickFunc( OnTapFinish );

		_btn_quit	= new CustomButton( _header.findChild("Main/Btn_Quit", true ), null );
		_btn_quit.OnClick = new CustomButton.OnClickFunc( OnTapQuit );

		_btn_debug	= new CustomButton( _header.findChild("Main/Btn_Debug", true ), null );
		_btn_debug.OnClick = new CustomButton.OnClickFunc( OnTapDebug );

		_btn_item_left	= new CustomButton( _footer.findChild("Main/Img_Mask/Panel/Btn_Left", true ), null );
		_btn_item_left.OnClick = new CustomButton.OnClickFunc( OnTapItemLeft );

		_btn_item_right	= new CustomButton( _footer.findChild("Main/Img_Mask/Panel/Btn_Right", true ), null );
		_btn_item_right.OnClick = new CustomButton.OnClickFunc( OnTapItemRight );


	}
}
