/*
 * Plays the stage-select map and the launch flow through player commands. Each test saves a
 * first-launch game, edits it, and opens a scene. It then checks what is shown, which popups open
 * and which scene follows. Many checks call DataManager.LoadData, which replaces Gm.uData, so they
 * see only what the scene wrote to the save file.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
	/// <summary>
	/// Path prefix of the map's scrolled content: areas, stages and stories.
	/// </summary>
	const string C = "MainCanvas/Scroll View/Viewport/Content/";

	// A first-launch save changed by edit, then the scene.
	void Load(string scene, Action<UserData> edit)
	{
		// StartAt saves a first-launch game with the prologue read; edit changes it and the result
		// is saved before the scene opens.
		StartAt("Title");
		edit(Gm.uData);
		DataManager.SaveData();
		Run("scene " + scene, "wait 1.5");
	}

	[Fact]
	public void J8_MapShowsAreasStagesStarsHeartsTimerAndNew()
	{
		Load("StageSelect", d =>
		{
			// With stories 0–2 read, area 2 is shown but area 3 stays hidden.
			d.scenario[1].isRead = d.scenario[2].isRead = true;
			d.stage[0].isOpen = d.stage[0].isClear = d.stage[1].isOpen = true;
			d.stage[0].star = 3;
			d.heart = 3;
			// Ten minutes less 61 s leaves 8 min 59 s, so the Minute_2 digit shows 8.
			d.heartUseTime = DateTime.Now.AddSeconds(-61).ToString();
			d.item[0].isNew = true;
		});
		Assert.Equal("Num_Area\n  1 sprite=Num_2", Run("show " + C + "Area_2/Stage_3/Img_Base/Img_Num_Base/Num_Area"));
		Assert.Equal("Num_Stage\n  1 sprite=Num_3", Run("show " + C + "Area_2/Stage_3/Img_Base/Img_Num_Base/Num_Stage"));
		Assert.False(Active(C + "Area_3/Stage_1/Img_Base/Img_Num_Base"));
		Assert.True(Active(C + "Area_1/Stage_1/Img_Base/Img_Star/3/Img"));
		// A cleared stage shows its stars and no lock.
		Assert.False(Active(C + "Area_1/Stage_1/Img_Base/Img_Lock"));
		Assert.True(Active(C + "Area_1/Stage_3/Img_Base/Img_Lock"));
		// Stage 2 is open but not cleared, so it carries the Light mark; stage 3 is still locked.
		Assert.True(Active(C + "Area_1/Stage_2/Light"));
		// Three stars in all fit one digit, so the second digit is hidden.
		Assert.Equal("1 sprite=Num_3", Run("show MainCanvas/Img_Star/1"));
		Assert.False(Active("MainCanvas/Img_Star/2"));
		Assert.True(Active("Header/Img_Hearts/3/Img"));
		Assert.False(Active("Header/Img_Hearts/4/Img"));
		Assert.Equal("Minute_2 sprite=Num_8", Run("show Header/Minute_2"));
		// An item marked new puts a New mark on the Item button.
		Assert.True(Active("MainCanvas/Btn_Item/Img_New"));
	}

	[Fact]
	public void J9_PlayAStageSpendsAHeartAndOpensMainGame()
	{
		// Eight stages per area make list index 9 area 2 stage 2.
		Load("StageSelect", d => { d.scenario[2].isRead = d.stage[9].isOpen = true; });
		Run("tap " + C + "Area_2/Stage_2/Img_Base");
		// The "stage" sound starts on the tap itself, before the scene changes.
		Assert.Contains(SoundManager.Instance.gameObject.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "stage");
		Run("wait 2");
		Assert.Equal("MainGame", Scene);
		// Stage list index 9 reaches the game as selectStage 10.
		Assert.Equal(new[] { 2, 10 }, new[] { Gm.selectArea, Gm.selectStage });
		Assert.True(DataManager.LoadData());
		Assert.Equal(4, Gm.uData.heart);
		// Playing spends one heart, 5 → 4, and stores a use time for the refill timer.
		Assert.NotNull(Gm.uData.heartUseTime);
	}

	[Fact]
	public void J10_HeartsByAdOnlyWhenTheAdIsWatched()
	{
		Load("StageSelect", d => { d.stage[0].isOpen = true; d.heart = 0; });
		Run("tap " + C + "Area_1/Stage_1/Img_Base");
		// With no hearts, tapping a stage opens the recovery popup instead of playing.
		Assert.Equal("おにぎりが足りません\nおにぎりを1個獲得しますか？", Text("PopupCanvas/ConfirmHeartRecovery/Txt"));
		Run("tap PopupCanvas/ConfirmHeartRecovery/Btn_Cancel");
		Assert.False(Active("PopupCanvas/ConfirmHeartRecovery"));
		// A skipped ad gives the failed popup and no heart.
		Run("ad Skipped", "tap Header/Btn_Recover", "tap PopupCanvas/ConfirmHeartRecovery/Btn_OK");
		Assert.True(Active("PopupCanvas/FailedHeartRecovery"));
		// "ad NotReady" marks no ad as loaded, which also gives the failed popup.
		Run("tap PopupCanvas/FailedHeartRecovery/Btn_OK", "ad NotReady", "tap " + C + "Area_1/Stage_1/Img_Base", "tap PopupCanvas/ConfirmHeartRecovery/Btn_OK");
		Assert.True(Active("PopupCanvas/FailedHeartRecovery"));
		Run("tap PopupCanvas/FailedHeartRecovery/Btn_OK", "ad Finished", "wait 0.1", "tap Header/Btn_Recover", "tap PopupCanvas/ConfirmHeartRecovery/Btn_OK");
		// A finished ad adds nothing until the completion popup is closed.
		Assert.Equal(0, Gm.uData.heart);
		Run("tap PopupCanvas/CompHeartRecovery/Btn_OK");
		Assert.False(Active("PopupCanvas/CompHeartRecovery"));
		Assert.True(Active("Header/Img_Hearts/1/Img"));
		Assert.True(DataManager.LoadData());
		// After the popup is closed, the heart is shown and saved.
		Assert.Equal(1, Gm.uData.heart);
	}

	[Fact]
	public void J11_HeartsComeBackEveryTenMinutes()
	{
		Load("StageSelect", d => { d.heart = 2; d.heartUseTime = DateTime.Now.AddMinutes(-25).ToString(); });
		// Two hearts used 25 minutes ago: opening the scene counts two full ten-minute refills, 2
		// + 2 = 4.
		Assert.Equal(4, Gm.uData.heart);
		Gm.uData.heart = 1;
		Run("pause");
		Gm.uData.heartUseTime = DateTime.Now.AddMinutes(-25).ToString();
		Run("resume");
		// Resuming recounts the same way: 1 + 2 = 3.
		Assert.Equal(3, Gm.uData.heart);
		Gm.uData.heart = 4;
		Gm.uData.heartUseTime = DateTime.Now.AddMinutes(-10).ToString();
		// At 4 hearts with ten minutes gone, a short wait adds the fifth.
		Run("wait 0.1");
		Assert.True(Active("Header/Img_Hearts/5/Img"));
		Assert.True(DataManager.LoadData());
		Assert.Equal(5, Gm.uData.heart);
		// At five hearts the use time is saved as null.
		Assert.Null(Gm.uData.heartUseTime);
	}

	[Fact]
	public void EveryAreaShowsOnceEveryStoryIsRead()
	{
		Load("StageSelect", d => d.scenario.ForEach(s => s.isRead = true));
		// With every story read, the last area's last stage is shown.
		Assert.True(Active(C + "Area_6/Stage_8/Img_Base/Img_Num_Base"));
	}

	[Theory]
	[InlineData(7, "FailedStageOpen")]
	[InlineData(8, "SuccessStageOpen")]
	public void J12_UnlockAStoryWithEnoughStars(int stars, string popup)
	{
		// Story 2 needs 8 stars; each of the first `stars` stages gets one star, giving 7 or 8 in
		// all.
		Load("StageSelect", d => { d.scenario[1].isRead = d.scenario[2].isOpen = true; for (int i = 0; i < stars; i++) d.stage[i].star = 1; });
		// Cancelling first shows the popup closes without unlocking.
		Run("tap " + C + "Area_1/Scenario_2/Btn_Open", "tap PopupCanvas/ConfirmStageOpen/Btn_Cancel");
		Assert.False(Active("PopupCanvas/ConfirmStageOpen"));
		Run("tap " + C + "Area_1/Scenario_2/Btn_Open");
		Assert.Equal("☆8個で開放しますか？", Text("PopupCanvas/ConfirmStageOpen/Txt"));
		Run("tap PopupCanvas/ConfirmStageOpen/Btn_OK");
		Assert.True(Active("PopupCanvas/" + popup));
		// Only a successful unlock shows the Read button.
		Assert.Equal(stars == 8, Active(C + "Area_1/Scenario_2/Btn_Read"));
		Assert.True(DataManager.LoadData());
		// The lock flag is saved either way: still locked at 7 stars, unlocked at 8.
		Assert.Equal(stars < 8, Gm.uData.scenario[2].isLock);
	}

	[Fact]
	public void J13_ReadAStoryOpensScenarioWithIt()
	{
		StartAt("StageSelect");
		Run("tap " + C + "Area_1/Scenario_1/Btn_Read", "wait 2");
		Assert.Equal("Scenario", Scene);
		Assert.Equal("Txt_Title sprite=1", Run("show MainCanvas/Txt_Title"));
	}

	[Fact]
	public void J14_ItemsAndFAQSaveTheScrollPlace()
	{
		StartAt("StageSelect");
		// The scroll place is read from the scrollbar when leaving, so it is set there directly.
		GameObject.Find("MainCanvas/Scroll View/Scrollbar Vertical").GetComponent<Scrollbar>().value = 0.25f;
		Run("tap MainCanvas/Btn_Item", "wait 2");
		Assert.Equal("Item", Scene);
		// Leaving for Item keeps the place in memory; the FAQ path below is checked in the save
		// file.
		Assert.Equal(0.25f, Gm.uData.stageSelectScrollPlace);
		Run("scene StageSelect", "wait 1");
		GameObject.Find("MainCanvas/Scroll View/Scrollbar Vertical").GetComponent<Scrollbar>().value = 0.75f;
		Run("tap MainCanvas/Btn_FAQ", "wait 2");
		Assert.Equal("Tutorial", Scene);
		Assert.True(DataManager.LoadData());
		Assert.Equal(0.75f, Gm.uData.stageSelectScrollPlace);
	}

	[Fact]
	public void J15_SoundSwitchTurnsAllSoundOffAndOn()
	{
		StartAt("StageSelect");
		Run("tap MainCanvas/Btn_Sound");
		Assert.Equal("Btn_Sound sprite=btn_sound_off button=on", Run("show MainCanvas/Btn_Sound"));
		Assert.Equal(new[] { 0f, 0f }, new[] { SoundManager.Instance.VolumeBGM2, SoundManager.Instance.VolumeSE });
		Assert.Contains(SoundManager.Instance.gameObject.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "general" && s.volume == 0f);
		Assert.True(DataManager.LoadData());
		Assert.False(Gm.uData.IsEnableSound);
		Run("tap MainCanvas/Btn_Sound");
		Assert.Equal("Btn_Sound sprite=btn_sound_on button=on", Run("show MainCanvas/Btn_Sound"));
		Assert.Equal(new[] { 1f, 1f }, new[] { SoundManager.Instance.VolumeBGM2, SoundManager.Instance.VolumeSE });
		Assert.True(Gm.uData.IsEnableSound);
	}

	[Fact]
	public void J16_DebugMenuSetsTheGameAndOpensAllStages()
	{
		StartAt("StageSelect");
		// Each debug button sets one game value: 30 s play time, rotate speed 40, jump speed
		// 0.026.
		Run("tap MainCanvas/Btn_Debug", "tap DebugCanvas/Btn_Time_30sec", "tap DebugCanvas/Btn_Speed_High", "tap DebugCanvas/Btn_JumpSpeed_Low", "tap DebugCanvas/Btn_PowerGauge", "tap DebugCanvas/Btn_PowerGauge_Use");
		Assert.Equal(new[] { 30f, 40f, 0.026f }, new[] { Gm.ingameTime, Gm.rotateSpeed, Gm.jumpSpeed });
		// The chosen speed button turns cyan and the normal one stays white.
		Assert.Equal(Color.cyan, GameObject.Find("DebugCanvas/Btn_Speed_High").GetComponent<Image>().color);
		Assert.Equal(Color.white, GameObject.Find("DebugCanvas/Btn_Speed_Nomal").GetComponent<Image>().color);
		Assert.Equal(new[] { "On", "Chara" }, new[] { Text("DebugCanvas/Text"), Text("DebugCanvas/Text2") });
		Run("tap DebugCanvas/Btn_Time_Close");
		Assert.False(Active("DebugCanvas"));
		// Opening all stages reloads StageSelect, after which stage 8 of area 1 has no lock.
		Assert.Contains("scene StageSelect", Run("tap MainCanvas/Btn_Debug", "tap DebugCanvas/Btn_AllStageOpen", "wait 2"));
		Assert.False(Active(C + "Area_1/Stage_8/Img_Base/Img_Lock"));
		Run("tap MainCanvas/Btn_Debug", "tap DebugCanvas/Btn_AllItemOpen", "wait 2", "tap MainCanvas/Btn_Debug", "tap DebugCanvas/Btn_DebugMode", "wait 2");
		Assert.True(Gm.debugMode);
		Assert.True(DataManager.LoadData());
		// Both debug unlocks are saved, not just shown.
		Assert.True(Gm.uData.stage.All(s => s.isOpen) && Gm.uData.item.All(i => i.isHave));
		Run("tap MainCanvas/Btn_Debug", "tap DebugCanvas/Btn_GoToTitle", "wait 2");
		Assert.Equal("Title", Scene);
	}

	[Fact]
	public void J17_ShareTheMapWithAScreenshot()
	{
		StartAt("StageSelect");
		// GameTest points PERSISTENT_DATA_PATH at SaveDir, so the screenshot is saved there.
		string shot = SaveDir + "/screen_shot.png";
		string twitter = Run("tap MainCanvas/Btn_ShareTwitter", "wait 1.1");
		Assert.Contains("screenshot " + shot, twitter);
		Assert.Matches("share: twitter \"自信にあふれていた.*#尖らせろ！\" image=" + shot, twitter);
		// The LINE post ends with an empty image path, unlike the Twitter post, which carries the
		// screenshot path.
		Assert.Matches("share: line \"自信にあふれていた.*Android:https://android.app.example\" image=$", Run("tap MainCanvas/Btn_ShareLine", "wait 1.1"));
	}

	[Fact]
	public void J18_ReviewRequestOnTheThirdLaunch()
	{
		// Two launches are already counted, so the Logo scene here is the third launch.
		Load("Title", d => d.execCount = 2);
		string third = Run("scene Logo", "wait 8");
		Assert.Contains("alert: お願い / いつもプレイして頂きありがとうございます\\nこのアプリをレビューしませんか？ [はい] [いいえ]", third);
		// The launch that asks for a review shows no interstitial.
		Assert.DoesNotContain("ads: show interstitial", third);
		// Answering yes opens the store page and saves reviewed.
		Assert.Contains("open url https://android.app.example", Run("alert はい"));
		Assert.True(DataManager.LoadData() && Gm.uData.reviewed);
		// The next StageSelect visit shows the interstitial again.
		Assert.Contains("ads: show interstitial", Run("scene StageSelect", "wait 3.5"));
	}
}
