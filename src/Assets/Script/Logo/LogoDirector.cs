/*
 * Boot screen. Awake registers the logo transition, caps the frame rate at 60, loads or
 * initializes save data, and counts and saves this launch. Start waits out the splash screen and
 * holds for 2 seconds. It then fades out, shows a black cover and opens the first scenario if it
 * is unread, otherwise stage select.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LogoDirector : MonoBehaviour {
	
	[SerializeField]
	public GameObject _mainCanvas;

	Transition_Logo _transition;
	
	void Awake() {
		_transition = new Transition_Logo( this );
		ScenesManager.Instance.SetFirstTransition( _transition );
		Application.targetFrameRate = 60;

		if( !DataManager.LoadData() ){
			GameManager.sharedInstance.uData.item = ItemController.InitData();
			GameManager.sharedInstance.uData.stage = ReadStageInfo.InitData();
			GameManager.sharedInstance.uData.scenario = ReadScenarioInfo.InitData();
			GameManager.InitData();
		}

		// The launch counter rises on every start and is saved at once.
		GameManager.sharedInstance.uData.execCount++;
		DataManager.SaveData();
	}
	
	void Start(){
		StartCoroutine( ShowLogo() );
	}

	IEnumerator ShowLogo()
	{
		while( Application.isShowingSplashScreen )
		{
			yield return null;
		}

		yield return new WaitForSeconds(2f);
		
		_transition.fadeOut(false);
		yield return new WaitForSeconds(1f);
		
		Transform black = _mainCanvas.transform.FindChild("Black");
		black.gameObject.SetActive( true );	
		
		GotoStageSelect();
	}

	void GotoStageSelect()
	{
		GameManager gm = GameManager.sharedInstance;

	    // An unread scenario 0 sends play to the Scenario scene with selectScenario set to 0
	    // before the switch.
	    if( !gm.uData.scenario[0].isRead ){
	        gm.selectScenario = 0;
	        ScenesManager.Instance.ChangeScene( ScenesManager.Scenes.Scenario, ScenesManager.Menues.None, true );
	    }else{
	        ScenesManager.Instance.ChangeScene( ScenesManager.Scenes.StageSelect, ScenesManager.Menues.None , true);
	    }
	}

	// Update is called once per frame
	void Update () {

	}


}
