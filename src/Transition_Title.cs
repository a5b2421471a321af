/*
 * Controls the title screen. It wires the start and data-reset buttons on the director's main
 * canvas and fades in on reset, and each handler does nothing unless checkActive passes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Transition_Title : TransitionCommon
{
	internal TitleDirector	_director;
	internal CustomGameObj	_mainCanvas;
	CustomButton			_btn_start;
	CustomButton			_btn_dataReset;

	public Transition_Title(TitleDirector director)
	{
		_director = director;

		_mainCanvas = new CustomGameObj(_director._mainCanvas);

		_btn_start = new CustomButton(_mainCanvas.findChild("Btn_Start"));
		_btn_start.OnClick = OnTapStart;

		_btn_dataReset = new CustomButton(_mainCanvas.findChild("Btn_DataReset"));
		_btn_dataReset.OnClick = OnTapDataReset;
	}

	protected override void onReset(TransitionField prev)
	{
		fadeIn(false);
	}

	bool OnTapStart()
	{
		if(checkActive() == false) return false;

		var mgr = GameManager.sharedInstance;

		SoundManager.Instance.PlaySE2(0);

		_director.HideBanner();

		// Players who have not read scenario 0 are sent to it first; everyone else goes straight
		// to StageSelect.
		if(mgr.uData.scenario[0].isRead == false)
		{
			mgr.selectScenario	= 0;
			ScenesManager.Instance.ChangeScene(ScenesManager.Scenes.Scenario);
		}
		else
		{
			ScenesManager.Instance.ChangeScene(ScenesManager.Scenes.StageSelect);
		}

		return false;

	}

	bool OnTapDataReset()
	{
		if(checkActive() == false) return false;

		// After the saved data is wiped, the Title scene is loaded again so it starts from the
		// cleared state.
		DataManager.RemoveData();

		ScenesManager.Instance.ChangeScene(ScenesManager.Scenes.Title);

		return false;
	}
}
