using UnityEngine;
#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

public class Transition_MainGame_ViewMode :TransitionCommon {
	// ============================================================================================================================== //
	// inner.
	// ============================================================================================================================== //
	private MainGameDirector		_director;
	private CustomCanvas		_mainCanvas;

	private GameObject _target;

	private CustomButton							_btn_result;
	private CustomButton							_btn_twitter;
	private CustomButton							_btn_line;

	#region	implement	

	/// <summary>
	/// 遷移が始まったときに呼ばれる.
	/// </summary>
	protected override void onReset( TransitionField prev ) {
		_director.isViewMode	= true;



		_director._header.transform.FindChild("Main").GetComponent<Animator>().SetTrigger("TrigOut");
		_director._footer.transform.FindChild("Main").GetComponent<Animator>().SetTrigger("TrigOut");
		_director._powerGauge.SetActive(false);
	}

	#endregion	//////////////////////////////////////////////////////////////////////////

	#region	input	
	private bool OnTapScreen() {
		_director.isResult = true;

		_director.UpdateResult();
		_director.OnTapScreenShot();

		return false;
	}

	private bool OnTapShareTwitter() {
		_btn_result.Visible = false;
		_btn_twitter.Visible = false;
		_btn_line.Visible = false;
		_director.OnTapShareToTwitter(_btn_result, _btn_line, _btn_twitter, true);

		return false;
	}

	private bool OnTapShareLine() {
		_btn_result.Visible = false;
		_btn_twitter.Visible = false;
		_btn_line.Visible = false;
		_director.OnTapShareToLine(_btn_result, _btn_twitter, _btn_line, true);

		return false;
	}


	#endregion //////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Constructor.
	/// </summary>
	public Transition_MainGame_ViewMode( MainGameDirector director ) {
		_director		= director;

		_mainCanvas	= new CustomCanvas( _director._mainCanvas );


		_btn_result	= new CustomButton( _mainCanvas.findChild("Btn_ToResult", true ), null );
		_btn_result.OnClick = new CustomButton.OnClickFunc( OnTapScreen );
		_btn_result.Visible = true;

		_btn_twitter	= new CustomButton( _mainCanvas.findChild("Btn_ShareToTwitter", true ), null );
		_btn_twitter.OnClick = new CustomButton.OnClickFunc( OnTapShareTwitter );
		_btn_twitter.Visible = true;

		_btn_line	= new CustomButton( _mainCanvas.findChild("Btn_ShareToLine", true ), null );
		_btn_line.OnClick = new CustomButton.OnClickFunc( OnTapShareLine );
		_btn_line.Visible = true;

		_target	= GameObject.Find( "Target" );

		_mainCanvas.findChild("StageClear", false).SetActive(false);

		int getStar = GameObject.Find ("MainGame/Slicer").GetComponent<SlicerObject> ().getStar;
		int rand = Random.Range (0, 5);
		int adcropsNum = rand + ((getStar - 1) * 5);
	}
}
