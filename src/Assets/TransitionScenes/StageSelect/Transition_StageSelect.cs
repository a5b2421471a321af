/*
 * Runs the stage-select screen: the constructor wraps the director's canvases, binds one button
 * per stage entry and one or two open/read button pairs per scenario entry, then wires the menu,
 * header and share buttons. Each tap goes to a handler here. Most handlers first call
 * checkActive(), then either push a popup with addModal or leave through
 * ScenesManager.ChangeScene. The handlers that leave for the Scenario, Item or Tutorial scene also
 * store the vertical scrollbar value in uData.stageSelectScrollPlace and call
 * DataManager.SaveData(). Heart checks, banner hiding, star totals and stage opening are delegated
 * to the shared StageSelectDirector.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Transition_StageSelect : TransitionScene
{

    /// <summary>
    /// Director reference that the popups opened from this screen also receive, so they all act on
    /// the same canvases and state.
    /// </summary>
    internal StageSelectDirector _director;
    internal CustomCanvas _canvas;
    internal CustomCanvas _popupCanvas;
	internal CustomCanvas _debugCanvas;
	internal CustomCanvas _header;
	internal CustomCanvas _adcropsHeader;


    private CustomButton _btn_item;
    private CustomButton _btn_recovery;
    private CustomButton _btn_faq;
    private CustomButton _btn_sound;
	private CustomButton _btn_adcrops;
	private CustomButton _btn_debug;

	private CustomButton _btn_twitter;
	private CustomButton _btn_line;

    /// <summary>
    /// Stage buttons in uData.stage order; each one's Immediate is its 1-based position, which
    /// OnTapStage receives as num.
    /// </summary>
    private List<CustomButtonImmediate<int>> _btn_stage = new List<CustomButtonImmediate<int>>();
    private List<CustomButtonImmediate<int>> _btn_scenario_lock = new List<CustomButtonImmediate<int>>();
    private List<CustomButtonImmediate<int>> _btn_scenario = new List<CustomButtonImmediate<int>>();
    private SoundSwitchController _controller;

    public Transition_StageSelect(StageSelectDirector director) : base(director.gameObject.transform.parent.gameObject)
    {
        _director = director;
        _canvas = new CustomCanvas(_director._mainCanvas);
        _popupCanvas = new CustomCanvas(_director._popupCanvas);
		_debugCanvas = new CustomCanvas(_director._debugCanvas);
		_header = new CustomCanvas (_director._header);
		_adcropsHeader = new CustomCanvas (_director._adcropsHeader);

        CustomGameObj content = new CustomGameObj(_canvas.findChild("Scroll View/Viewport/Content", false));

        // Stage numbering starts at 1, so the first entry in uData.stage gets Immediate 1.
        int index = 1;
        foreach(var info in GameManager.sharedInstance.uData.stage)
        {
            // The button is found at Area_<area>/Stage_<stage>/Img_Base under the scroll content,
            // so every stage entry needs a matching object in the scene.
            CustomButtonImmediate<int> btn = new CustomButtonImmediate<int>(content.findChild("Area_" + info.area + "/Stage_" + info.stage + "/Img_Base"));
            btn.Immediate = index;
            btn.OnClick = OnTapStage;
            index++;

            _btn_stage.Add(btn);
        }

        // Scenario numbering restarts at 1. An entry with id 0 is skipped before index is
        // incremented, so it uses up no number.
        index = 1;
        foreach (var info in GameManager.sharedInstance.uData.scenario)
        {
            if (info.id == 0)
            {
                continue;
            }
            
            // Only id 1 binds two scenarios (Scenario_1 and Scenario_2); every later id binds only
            // Scenario_(id+1). With entries id 0, 1, 2 in order: id 1 at index 1 gives Scenario_1
            // Immediate 2 and Scenario_2 Immediate 3, and id 2 at index 2 gives Scenario_3
            // Immediate 4. Scenario n therefore carries n+1, and handlers subtract 1 to get back
            // to n.
            if (info.id == 1)
            {
                {
                    CustomButtonImmediate<int> btn = new CustomButtonImmediate<int>(content.findChild("Area_" + info.id + "/Scenario_" + (info.id) + "/Btn_Open"));
                    btn.Immediate = index + 1;
                    btn.OnClick = OnTapScenarioLock;
                    _btn_scenario_lock.Add(btn);
                }
                {
                    CustomButtonImmediate<int> btn = new CustomButtonImmediate<int>(content.findChild("Area_" + info.id + "/Scenario_" + (info.id) + "/Btn_Read"));
                    btn.Immediate = index + 1;
                    btn.OnClick = OnTapScenario;
                    _btn_scenario.Add(btn);
                }
            }
            {
                CustomButtonImmediate<int> btn = new CustomButtonImmediate<int>(content.findChild("Area_" + info.id + "/Scenario_" + (info.id + 1) + "/Btn_Open"));
                btn.Immediate = index + 2;
                btn.OnClick = OnTapScenarioLock;
                _btn_scenario_lock.Add(btn);
            }
            {
                CustomButtonImmediate<int> btn = new CustomButtonImmediate<int>(content.findChild("Area_" + info.id + "/Scenario_" + (info.id + 1) + "/Btn_Read"));
                btn.Immediate = index + 2;
                btn.OnClick = OnTapScenario;
                _btn_scenario.Add(btn);
            }
            index++;
        }

        _btn_item = new CustomButton(_canvas.findChild("Btn_Item"));
        _btn_item.OnClick = OnTapItem;
        _btn_recovery = new CustomButton(_header.findChild("Btn_Recover"));
        _btn_recovery.OnClick = OnTapRecovery;
        _btn_faq = new CustomButton(_canvas.findChild("Btn_FAQ"));
        _btn_faq.OnClick = OnTapFAQ;
        _btn_sound = new CustomButton(_canvas.findChild("Btn_Sound"));
        _btn_sound.OnClick = OnTapSound;
		_btn_debug = new CustomButton(_canvas.findChild("Btn_Debug"));
		_btn_debug.OnClick = OnTapDebugMenu;
		_btn_twitter = new CustomButton(_canvas.findChild("Btn_ShareTwitter"));
		_btn_twitter.OnClick = OnShareTwitter;
        _btn_line = new CustomButton(_canvas.findChild("Btn_ShareLine"));
        _btn_line.OnClick = OnShareLine;

        // The sound toggle logic lives in a SoundSwitchController component on the sound button's
        // object. OnTapSound forwards to it.
        _controller = _btn_sound.getComponent<SoundSwitchController>();
    }

    /// <summary>
    /// Fades the screen in and clears isBackMainGame, so the flag is consumed by the first reset
    /// after it was set.
    /// </summary>
    protected override void onReset(TransitionField prev)
    {
        base.onReset(prev);
        fadeIn(false);

        if (GameManager.sharedInstance.isBackMainGame)
        {
            GameManager.sharedInstance.isBackMainGame = false;
        }
    }

    protected override void onBreak()
    {
        base.onBreak();
    }

    protected override void onCont()
    {
        base.onCont();
    }

    /// <summary>
    /// num is the stage button's 1-based position. The return value is false on every path.
    /// </summary>
    private bool OnTapStage(int num)
    {
        if (!checkActive())
        {
            return false;
        }

        GameManager gm = GameManager.sharedInstance;

        // Groups every eight consecutive stages into one area: num 8 gives (7)/8+1 = 1, and num 9
        // gives (8)/8+1 = 2.
        gm.selectArea = (num - 1) / 8 + 1;
        gm.selectStage = num;

        // With enough hearts the banner is hidden and the game starts. Otherwise the recovery
        // popup opens with isEmpty true, so its prompt also reports the shortage.
        if (_director.CheckHeart())
        {
            _director.HideBanner();

            _director.OnTapGameStart();
        }
        else
        {
            addModal(new Transition_StageSelect_ConfirmHeartRecovery(_director,true));
        }
        return false;
    }

    private bool OnTapScenarioLock(int num)
    {
        if (!checkActive())
        {
            return false;
        }
        GameManager gm = GameManager.sharedInstance;
        // num-1 turns the scenario's Immediate back into its number (Scenario_2 carries 3, so
        // scenario[2] is read). Its needStar and num go to the confirmation popup.
        addModal(new Transition_StageSelect_ConfirmStageOpen(_director, gm.uData.scenario[num - 1].needStar, num));
        return false;
    }

    private bool OnTapScenario(int num)
    {
        if (!checkActive())
        {
            return false;
        }

		SoundManager.Instance.PlaySE2(TapSounds.NORMAL_BUTTON);

        GameManager gm = GameManager.sharedInstance;
        _director.HideBanner();

        // Same num-1 mapping as the lock handler, so Scenario_n selects n.
        gm.selectScenario = num - 1;

        // The scene change is requested first; the scroll position is then read from the
        // still-present canvas and written to the save data.
        ScenesManager.Instance.ChangeScene(
            ScenesManager.Scenes.Scenario, ScenesManager.Menues.None, true);
        

        GameObject tempObj = _director._mainCanvas.transform.FindChild("Scroll View/Scrollbar Vertical").gameObject;
        Scrollbar scrollBar = tempObj.GetComponent<Scrollbar>();
        gm.uData.stageSelectScrollPlace = scrollBar.value;
        DataManager.SaveData();

        return false;
    }

    private bool OnTapItem()
    {
        if (!checkActive())
        {
            return false;
        }

		SoundManager.Instance.PlaySE2(TapSounds.NORMAL_BUTTON);

        _director.HideBanner();

        GameManager gm = GameManager.sharedInstance;

        ScenesManager.Instance.ChangeScene(
            ScenesManager.Scenes.Item, ScenesManager.Menues.None, true);

        GameObject tempObj = _director._mainCanvas.transform.FindChild("Scroll View/Scrollbar Vertical").gameObject;
        Scrollbar scrollBar = tempObj.GetComponent<Scrollbar>();
        gm.uData.stageSelectScrollPlace = scrollBar.value;

        DataManager.SaveData();

        return false;
    }

    private bool OnTapRecovery()
    {
        if (!checkActive())
        {
            return false;
        }

		SoundManager.Instance.PlaySE2(TapSounds.NORMAL_BUTTON);

        addModal(new Transition_StageSelect_ConfirmHeartRecovery(_director));
        

        return false;
    }

    private bool OnTapFAQ()
    {
        if (!checkActive())
        {
            return false;
        }

		SoundManager.Instance.PlaySE2(TapSounds.NORMAL_BUTTON);

        GameManager gm = GameManager.sharedInstance;
        _director.HideBanner();

        ScenesManager.Instance.ChangeScene(
            ScenesManager.Scenes.Tutorial, ScenesManager.Menues.None, true);


        GameObject tempObj = _director._mainCanvas.transform.FindChild("Scroll View/Scrollbar Vertical").gameObject;
        Scrollbar scrollBar = tempObj.GetComponent<Scrollbar>();
        gm.uData.stageSelectScrollPlace = scrollBar.value;

        DataManager.SaveData();

        return false;
    }

    private bool OnTapSound()
    {
        if (!checkActive())
        {
            return false;
        }

		SoundManager.Instance.PlaySE2(TapSounds.NORMAL_BUTTON);

        // Only adds the tap sound; the switch state itself is handled by the controller.
        _controller.OnTapSoundSwitch();
        return false;
    }

	private bool OnTapAdcrops()
	{
		if (!checkActive())
		{
			return false;
		}

		_director.OnTapAdcrops();
		return false;
	}

	private bool OnTapDebugMenu()
	{
		if (!checkActive())
		{
			return false;
		}
		
		addModal(new Transition_StageSelect_DebugMenu(_director));
		return false;
	}

	/// <summary>
	/// The share handlers skip checkActive(), so they forward to the director even while a popup is
	/// on top.
	/// </summary>
	private bool OnShareTwitter()
	{
		_director.OnShareTwitter();
		return false;
	}

    private bool OnShareLine()
    {
        _director.OnShareLine();
        return false;
    }
}
