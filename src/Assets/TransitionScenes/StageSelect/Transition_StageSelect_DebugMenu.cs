/*
 * Runs the debug panel on the director's debug canvas. The constructor binds every button and sets
 * the three state labels from GameManager flags. Handlers write GameManager fields directly:
 * in-game time, rotate speed, jump speed and three toggles. The speed and jump groups mark the
 * chosen button cyan and the other two white. Opening all stages, opening all items and the
 * debug-mode toggle reload the StageSelect scene; the title button goes to Title.
 */
using UnityEngine;
using UnityEngine.UI;

public class Transition_StageSelect_DebugMenu : TransitionCommon
{
	private StageSelectDirector _director;
	
	private CustomGameObj _menu;
	private CustomButton _btn_30sec;
	private CustomButton _btn_infinite;
	private CustomButton _btn_allStageOpen;
	private CustomButton _btn_allItemOpen;
	private CustomButton _btn_title;
	private CustomButton _btn_close;
	private CustomButton _btn_powerGauge;
	private CustomButton _btn_speedLow;
	private CustomButton _btn_speedNomal;
	private CustomButton _btn_speedHigh;
	private CustomButton _btn_jumpSpeedLow;
	private CustomButton _btn_jumpSpeedNomal;
	private CustomButton _btn_jumpSpeedHigh;
	private CustomButton _btn_powerGaugeUse;
	private CustomButton _btn_debugMode;

	public Transition_StageSelect_DebugMenu(StageSelectDirector director)
	{
		_director = director;
		
		_menu = new CustomGameObj(_director._debugCanvas);
		_btn_30sec = new CustomButton(_menu.findChild("Btn_Time_30sec"));
		_btn_30sec.OnClick = OnTap30sec;
		_btn_infinite = new CustomButton(_menu.findChild("Btn_Time_Infinite"));
		_btn_infinite.OnClick = OnTapInfinite;
		_btn_allStageOpen = new CustomButton(_menu.findChild("Btn_AllStageOpen"));
		_btn_allStageOpen.OnClick = OnTapAllStageOpen;
		_btn_allItemOpen = new CustomButton(_menu.findChild("Btn_AllItemOpen"));
		_btn_allItemOpen.OnClick = OnTapAllItemOpen;
		_btn_title = new CustomButton(_menu.findChild("Btn_GoToTitle"));
		_btn_title.OnClick = OnTapTitle;
		_btn_close = new CustomButton(_menu.findChild("Btn_Time_Close"));
		_btn_close.OnClick = OnTapClose;
		_btn_speedLow = new CustomButton(_menu.findChild("Btn_Speed_Low"));
		_btn_speedLow.OnClick = OnTapLowSpeed;
		_btn_speedNomal = new CustomButton(_menu.findChild("Btn_Speed_Nomal"));
		_btn_speedNomal.OnClick = OnTapNomalSpeed;
		_btn_speedHigh = new CustomButton(_menu.findChild("Btn_Speed_High"));
		_btn_speedHigh.OnClick = OnTapHighSpeed;
		_btn_jumpSpeedLow = new CustomButton(_menu.findChild("Btn_JumpSpeed_Low"));
		_btn_jumpSpeedLow.OnClick = OnTapLowJumpSpeed;
		_btn_jumpSpeedNomal = new CustomButton(_menu.findChild("Btn_JumpSpeed_Nomal"));
		_btn_jumpSpeedNomal.OnClick = OnTapNomalJumpSpeed;
		_btn_jumpSpeedHigh = new CustomButton(_menu.findChild("Btn_JumpSpeed_High"));
		_btn_jumpSpeedHigh.OnClick = OnTapHighJumpSpeed;
		_btn_powerGauge = new CustomButton(_menu.findChild("Btn_PowerGauge"));
		_btn_powerGauge.OnClick = OnTapEnablePowerGauge;
		_btn_powerGaugeUse = new CustomButton(_menu.findChild("Btn_PowerGauge_Use"));
		_btn_powerGaugeUse.OnClick = OnTapEnablePowerGaugeUse;
		_btn_debugMode = new CustomButton(_menu.findChild("Btn_DebugMode"));
		_btn_debugMode.OnClick = OnTapDebugMode;

		// The debug-mode label is the Text child of its own button. The power-gauge labels are the
		// Text and Text2 children found directly on the debug canvas. The toggle handlers write
		// the same strings, so any text change must be made in both places.
		if (GameManager.sharedInstance.debugMode)
		{
			_btn_debugMode.findChild("Text", false).GetComponent<Text>().text = "On";
		}
		else
		{
			_btn_debugMode.findChild("Text", false).GetComponent<Text>().text = "Off";
		}
		if (GameManager.sharedInstance.isEnablePowerGauge)
		{
			_director._debugCanvas.transform.FindChild("Text").GetComponent<Text>().text = "On";
		}
		else
		{
			_director._debugCanvas.transform.FindChild("Text").GetComponent<Text>().text = "Off";
		}
		if (GameManager.sharedInstance.isUseCharacterGauge)
		{
			_director._debugCanvas.transform.FindChild("Text2").GetComponent<Text>().text = "Chara";
		}
		else
		{
			_director._debugCanvas.transform.FindChild("Text2").GetComponent<Text>().text = "System";
		}
	}
	
	protected override void onReset(TransitionField prev)
	{
		_menu.Visible = true;
	}
	
	protected override void onHalt(TransitionField next)
	{
		_menu.Visible = false;
	}

	/// <summary>
	/// Only GameManager.ingameTime is written here; the value is read elsewhere.
	/// </summary>
	private bool OnTap30sec()
	{
		GameManager.sharedInstance.ingameTime = 30;

		return false;
	}
	private bool OnTapInfinite()
	{
		GameManager.sharedInstance.ingameTime = 999999;
		
		return false;
	}
	
	private bool OnTapAllStageOpen()
	{
		// Opens all stages through the director, then reloads StageSelect so the screen is built
		// again after the change.
		_director.AllStageOpen();
		
		ScenesManager.Instance.ChangeScene(
			ScenesManager.Scenes.StageSelect, ScenesManager.Menues.None, true);
		
		return false;
	}
	private bool OnTapAllItemOpen()
	{
		_director.AllItemOpen();
		
		ScenesManager.Instance.ChangeScene(
			ScenesManager.Scenes.StageSelect, ScenesManager.Menues.None, true);
		
		return false;
	}

	private bool OnTapTitle()
	{
		ScenesManager.Instance.ChangeScene(
			ScenesManager.Scenes.Title, ScenesManager.Menues.None, true);
		
		return false;
	}

	private bool OnTapClose()
	{
		close();
		return false;
	}
	
	/// <summary>
	/// The rotate speed choices are 10, 20 and 40. The constructor sets no highlight, so the
	/// buttons keep their scene colors until one of the group is tapped.
	/// </summary>
	private bool OnTapLowSpeed()
	{
		GameManager.sharedInstance.rotateSpeed = 10f;
		
		_btn_speedLow.getComponent<Image>().color = Color.cyan;
		_btn_speedNomal.getComponent<Image>().color = Color.white;
		_btn_speedHigh.getComponent<Image>().color = Color.white;
		
		return false;
	}
	
	private bool OnTapNomalSpeed()
	{
		GameManager.sharedInstance.rotateSpeed = 20f;
		
		_btn_speedLow.getComponent<Image>().color = Color.white;
		_btn_speedNomal.getComponent<Image>().color = Color.cyan;
		_btn_speedHigh.getComponent<Image>().color = Color.white;
		
		return false;
	}
	
	private bool OnTapHighSpeed()
	{
		GameManager.sharedInstance.rotateSpeed = 40f;
		
		_btn_speedLow.getComponent<Image>().color = Color.white;
		_btn_speedNomal.getComponent<Image>().color = Color.white;
		_btn_speedHigh.getComponent<Image>().color = Color.cyan;
		
		return false;
	}
	
	/// <summary>
	/// The jump speed choices are 0.026, 0.046 and 0.066, each 0.02 apart, with the same cyan/white
	/// highlighting as the rotate speed group.
	/// </summary>
	private bool OnTapLowJumpSpeed()
	{
		GameManager.sharedInstance.jumpSpeed = 0.026f;
		
		_btn_jumpSpeedLow.getComponent<Image>().color = Color.cyan;
		_btn_jumpSpeedNomal.getComponent<Image>().color = Color.white;
		_btn_jumpSpeedHigh.getComponent<Image>().color = Color.white;
		
		return false;
	}
	
	private bool OnTapNomalJumpSpeed()
	{
		GameManager.sharedInstance.jumpSpeed = 0.046f;
		
		_btn_jumpSpeedLow.getComponent<Image>().color = Color.white;
		_btn_jumpSpeedNomal.getComponent<Image>().color = Color.cyan;
		_btn_jumpSpeedHigh.getComponent<Image>().color = Color.white;
		
		return false;
	}
	
	private bool OnTapHighJumpSpeed()
	{
		GameManager.sharedInstance.jumpSpeed = 0.066f;
		
		_btn_jumpSpeedLow.getComponent<Image>().color = Color.white;
		_btn_jumpSpeedNomal.getComponent<Image>().color = Color.white;
		_btn_jumpSpeedHigh.getComponent<Image>().color = Color.cyan;
		
		return false;
	}
	
	private bool OnTapEnablePowerGauge()
	{
		// Flips the flag, then sets the label from the new value: On after enabling, Off after
		// disabling.
		GameManager.sharedInstance.isEnablePowerGauge = !GameManager.sharedInstance.isEnablePowerGauge;
		
		if (GameManager.sharedInstance.isEnablePowerGauge)
		{
			_director._debugCanvas.transform.FindChild("Text").GetComponent<Text>().text = "On";
		}
		else
		{
			_director._debugCanvas.transform.FindChild("Text").GetComponent<Text>().text = "Off";
		}
		return false;
	}

	private bool OnTapEnablePowerGaugeUse()
	{
		// Flips the gauge source, labelled Chara when the character gauge is used and System
		// otherwise.
		GameManager.sharedInstance.isUseCharacterGauge = !GameManager.sharedInstance.isUseCharacterGauge;
		
		if (GameManager.sharedInstance.isUseCharacterGauge)
		{
			_director._debugCanvas.transform.FindChild("Text2").GetComponent<Text>().text = "Chara";
		}
		else
		{
			_director._debugCanvas.transform.FindChild("Text2").GetComponent<Text>().text = "System";
		}
		return false;
	}

	private bool OnTapDebugMode()
	{
		// The label is updated before the scene reload, and the reloaded panel's constructor sets
		// it again from the flag.
		GameManager.sharedInstance.debugMode = !GameManager.sharedInstance.debugMode;

		if (GameManager.sharedInstance.debugMode)
		{
			_btn_debugMode.findChild("Text", false).GetComponent<Text>().text = "On";
		}
		else
		{
			_btn_debugMode.findChild("Text", false).GetComponent<Text>().text = "Off";
		}

		ScenesManager.Instance.ChangeScene(
			ScenesManager.Scenes.StageSelect, ScenesManager.Menues.None, true);

		return false;
	}
}
