/*
 * Plays stage 1-2 of MainGame through whole sessions of scripted taps, flicks, drags and waits.
 * The sessions cover the intro and Ready, cutting, shavings drops, running out of item uses, time
 * up, Finish and Quit, the debug overlay and sharing. Each test starts from the Test save, lets an
 * optional edit change it before saving, and then checks the UI by hierarchy path. It also checks
 * the lines that Run returns or that Lines collects.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
	const string Failed = "PopupCanvas/Failed/";

	// Stage 1-2 from a save that change edits; play starts 8 s after the load.
	void Play(float wait = 8, Action change = null)
	{
		StartAt("Test");
		if (change != null) change();
		DataManager.SaveData();
		// Area 1 stage 2 is index 1 in the stage list, which J29 reads back.
		Gm.selectArea = 1;
		Gm.selectStage = 2;
		Run("scene MainGame", "wait " + wait);
	}

	void Flicks(int count)
	{
		// Each flick goes up and left, from (400, 500) to (200, 700).
		for (int i = 0; i < count; i++) Run("flick 400 500 200 700");
	}

	[Fact]
	public void J24_StageIsSetUpAndTouchesCountAfterReadyGo()
	{
		Play(3);
		Assert.True(Active("PopupCanvas/Intro"));
		Assert.Equal(10f, GameObject.Find("Target").GetComponent<SharpenObject>().hardness);
		Assert.Equal("target_1", GameObject.Find("Target").GetComponent<MeshRenderer>().material.mainTexture.name);
		Assert.Equal(new Color(1f, 160 / 255f, 64 / 255f), GameObject.Find("MainCanvas/Btn_Shavings_L/Img").GetComponent<Image>().color);
		Assert.Contains(SoundManager.Instance.gameObject.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "main");
		Flicks(1);
		// At 3 s play hasn't begun, so this flick leaves no Damage object; the flick at 8 s does.
		Assert.False(Active("MainCanvas/Damage(Clone)"));
		Run("wait 3");
		Assert.True(Active("MainCanvas/Img_Ready"));
		Run("wait 2");
		Flicks(1);
		Assert.True(Active("MainCanvas/Damage(Clone)"));
	}

	[Fact]
	public void TappingTheIntroEndsItAndReadyGoFollows()
	{
		Play(3);
		Run("send MainGame/MainGameScript OnTapIntroScreen", "wait 1.5");
		Assert.False(Active("PopupCanvas/Intro"));
		Assert.True(Active("MainCanvas/Img_Ready"));
		// Tapping the intro brings the first cut forward to 3 + 1.5 + 2.5 = 7 s after the load,
		// against 8 s without the tap.
		Run("wait 2.5");
		Flicks(1);
		Assert.True(Active("MainCanvas/Damage(Clone)"));
	}

	[Fact]
	public void J25_FlicksCutTheTargetUntilItIsGone()
	{
		Play(8, () => Gm.uData.item[0].useCount = 99);
		Flicks(10);
		Assert.True(Active("MainCanvas/PopupText(Clone)"));
		Assert.True(Active("ParticleCanvas/SharpenParticle(Clone)"));
		// Each of the ten flicks spends one use: 99 - 10 = 89.
		Assert.Equal(89, GameObject.Find("Footer/Main/Img_Mask/Panel/ScrollView/Content").GetComponent<ItemScrollController>().useCountList[0]);
		Assert.True(Active("Header/Main/Img_Star/1/Img"));
		Assert.True(Active("Header/Main/Btn_Finish"));
		// 48 flicks in all remove the target, which ends in the NoTarget failure.
		Flicks(38);
		Run("wait 5");
		Assert.True(Active(Failed + "Img_Result_NoTarget"));
	}

	[Fact]
	public void J26_FullShavingsDropAnItemIntoTheHeader()
	{
		Play(8, () => Gm.uData.stage[1].dropRate = 1);
		Flicks(4);
		Run("tap MainCanvas/Btn_Shavings_L");
		Assert.Equal("clear", GameObject.Find("MainCanvas/Btn_Shavings_L/Img").GetComponent<Image>().sprite.name);
		Assert.True(Active("MainCanvas/GetItem(Clone)"));
		Assert.NotNull(GameObject.Find("Header/Main/Item/1/Img").GetComponent<Image>().sprite);
	}

	[Fact]
	public void J27_OnlyAnItemWithUsesCutsAndNoUsesEndsTheGame()
	{
		// Equipped in the footer's order 6, 0, 3, with item 3 selected.
		Play(8, () =>
		{
			Gm.uData.item[0].useCount = Gm.uData.item[6].useCount = 1;
			Gm.uData.item[3].isHave = Gm.uData.item[3].isEquip = Gm.uData.item[6].isHave = Gm.uData.item[6].isEquip = true;
			Gm.uData.item[3].useCount = 0;
		});
		// Item 3 has no uses, so this flick does no damage; items 0 and 6 have one use each, and
		// the two later flicks spend them.
		Flicks(1);
		Assert.False(Active("MainCanvas/Damage(Clone)"));
		Run("tap Footer/Main/Img_Mask/Panel/Btn_Right", "wait 1");
		Flicks(1);
		Run("drag Footer/Main/Img_Mask/Panel/ScrollView/Content -180 0", "wait 1");
		Flicks(1);
		// Counting from here limits the banner check to lines written while the game ends.
		int from = Lines.Count;
		Run("wait 2");
		Assert.True(Active(Failed + "Img_Result_NoItem"));
		Assert.Single(Lines.Skip(from), l => l == "ads: show banner");
	}

	[Fact]
	public void J28_ClockRunsOutIntoTimeUp()
	{
		Play();
		// At 50 s of play the clock turns red. At 55 s the countdown's 5 shows with the hurryup
		// music, and by 65 s the time-up result is up.
		Run("wait 50");
		Assert.Equal(Color.red, GameObject.Find("Header/Main/Img_Time/Txt_Time").GetComponent<Text>().color);
		Run("wait 5");
		Assert.True(Active("TimeCount/5"));
		Assert.Contains(SoundManager.Instance.gameObject.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "hurryup");
		Run("wait 10");
		Assert.True(Active(Failed + "Img_Result_Timeup"));
	}

	[Fact]
	public void J29_FinishShowsTheClearPopupAndSavesTheStage()
	{
		Play();
		// Ten flicks earn the first star, as in J25, which makes Finish available.
		Flicks(10);
		Run("tap Header/Main/Btn_Finish", "wait 3", "tap MainCanvas/Btn_ToResult", "wait 10");
		Assert.True(Active("PopupCanvas/Clear/Star/1/Img"));
		Run("tap PopupCanvas/Clear/Btn_OK", "wait 3");
		Assert.Equal("StageSelect", Scene);
		DataManager.LoadData();
		// Clearing stage 2 (index 1) opens index 2 and keeps its one star.
		Assert.True(Gm.uData.stage[1].isClear && Gm.uData.stage[2].isOpen);
		Assert.Equal(1, Gm.uData.stage[1].star);
	}

	[Fact]
	public void J30_QuitShowsTheFailedPopupAndOkGoesBack()
	{
		Play();
		Run("tap Header/Main/Btn_Quit", "wait 0.5");
		Assert.DoesNotContain(SoundManager.Instance.gameObject.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "main");
		Run("wait 3.5");
		Assert.True(Active(Failed + "Btn_Retry_mini"));
		// Quitting shows Failed with the mini retry button but without the time-up image.
		Assert.False(Active(Failed + "Img_Result_Timeup"));
		Run("tap " + Failed + "Btn_OK", "wait 3");
		Assert.Equal("StageSelect", Scene);
	}

	[Fact]
	public void BladeBreakKeepsItsPopupWhenTheUsesRunOut()
	{
		Play();
		Run("send MainGame/MainGameScript BladeBreak", "wait 1");
		// Emptying the selected item's uses after the break must not swap the ItemBreak result for
		// NoItem.
		GameObject.Find("Footer/Main/Img_Mask/Panel/ScrollView/Content").GetComponent<ItemScrollController>().useCountList[0] = 0;
		Run("wait 1");
		Assert.True(Active(Failed + "Img_Result_ItemBreak"));
		Assert.False(Active(Failed + "Img_Result_NoItem"));
	}

	[Fact]
	public void J31_DebugButtonShowsFpsAndFlickLines()
	{
		Play();
		Run("tap Header/Main/Btn_Debug", "wait 1");
		Flicks(1);
		Assert.StartsWith("FPS : ", Text("DebugCanvas/Txt_FPS"));
		Assert.StartsWith("Rate : ", Text("DebugCanvas/Txt_Rate"));
		Assert.Equal("Flick       : success", Text("DebugCanvas/Txt_Flick"));
		Assert.DoesNotContain("exception", Run("scene Item", "wait 1"));
	}

	[Fact]
	public void J32_ShareAClearFromViewModeAndThePopup()
	{
		Play();
		Flicks(10);
		Run("tap Header/Main/Btn_Finish", "wait 3");
		// The Twitter line carries a hashtag that the LINE line lacks; both name area 1-2.
		Assert.Contains("share: twitter \"尖らせろ！ エリア1-2をクリア！ #尖らせろ！\"", Run("tap MainCanvas/Btn_ShareToTwitter", "wait 2"));
		Assert.True(Active("MainCanvas/Btn_ToResult"));
		Run("tap MainCanvas/Btn_ToResult", "wait 10");
		Assert.Contains("share: line \"尖らせろ！ エリア1-2をクリア！\"", Run("tap PopupCanvas/Clear/Btn_ShareToLine", "wait 2"));
	}
}
