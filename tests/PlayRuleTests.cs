/*
 * Plays game rules straight against scene objects: hearts refilling on the map, the five equip
 * slots on the Item screen, cut damage, the side a flick cuts, stars, and the exit that awards
 * experience. Each test edits Gm.uData after StartAt, saves with DataManager.SaveData, loads a
 * scene through Run and checks objects by their hierarchy paths. LoadData reads results back where
 * they must have reached the save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayRuleTests : GameTest
{
	// MainGame on that stage (area 1 stage 1 is the tutorial) with only that item to drop, started.
	MainGameDirector Play(int stage = 2, int drop = 1)
	{
		StartAt("StageSelect");
		// Eight stages make an area: stage 2 gives (2 + 7) / 8 = 1, and stage 9 and stage 16 both
		// give 2. The stage list is zero-based, hence stage - 1.
		Gm.selectArea = (stage + 7) / 8;
		Gm.selectStage = stage;
		Gm.uData.stage[stage - 1].dropItem = new List<int> { drop };
		DataManager.SaveData();
		Run("scene MainGame", "wait 9");
		return GameObject.Find("MainGame/MainGameScript").GetComponent<MainGameDirector>();
	}

	static string Sprite(string path)
	{
		// GameObject.Find only returns active objects, so this throws if the path is hidden or
		// missing.
		return GameObject.Find(path).GetComponent<Image>().sprite.name;
	}

	[Fact]
	public void HeartsComeBackByWholeTenMinutesAndTheFifthStopsTheTimer()
	{
		StartAt("StageSelect");
		Gm.uData.heart = 1;
		// 1530 s is two whole ten-minute periods plus 330 s. Two hearts come back (1 to 3), and
		// the use time moves forward by 1200 s, so the 330 s already passed are kept.
		Gm.uData.heartUseTime = DateTime.Now.AddSeconds(-1530).ToString();
		DataManager.SaveData();
		Run("scene StageSelect", "wait 0.1");
		Assert.Equal(3, Gm.uData.heart);
		Assert.InRange((DateTime.Now - DateTime.Parse(Gm.uData.heartUseTime)).TotalSeconds, 329, 335);
		// 330 s into a 600 s wait leaves 270 s, or 4 min 30 s, so the minute's second digit shows
		// 4.
		Assert.Equal("Num_4", Sprite("Header/Minute_2"));
		Gm.uData.heart = 4;
		Gm.uData.heartUseTime = DateTime.Now.AddSeconds(-601).ToString();
		Run("wait 0.1");
		Assert.True(Active("Header/Img_Hearts/5/Img"));
		Assert.Equal(new[] { "Num_0", "Num_0", "Num_0", "Num_0" }, Array.ConvertAll(new[] { "Minute_1", "Minute_2", "Second_1", "Second_2" }, n => Sprite("Header/" + n)));
		// Nothing here saved after heart = 4, so the scene itself wrote the full count and the
		// cleared use time.
		Assert.True(DataManager.LoadData() && Gm.uData.heart == 5 && Gm.uData.heartUseTime == null);
	}

	[Fact]
	public void UnequippingFreesASlotOfTheFive()
	{
		string icon = "MainCanvas/Scroll View/Viewport/Content/ItemIcon_";
		StartAt("StageSelect");
		// Items 3, 6, 9 and 12 get equipped and 15 is only owned; with item 0, which the first tap
		// unequips, five are equipped.
		foreach (int i in new[] { 3, 6, 9, 12, 15 }) { Gm.uData.item[i].isHave = true; Gm.uData.item[i].isEquip = i < 15; }
		DataManager.SaveData();
		Run("scene Item", "wait 0.5", "tap " + icon + "1/Icon");
		Assert.Equal("Num_4", Sprite("MainCanvas/Img_Select/Select"));
		Assert.Equal("item_frame_1", Sprite(icon + "1/Icon/Img_Frame"));
		Run("tap " + icon + "16/Icon");
		Assert.True(DataManager.LoadData() && !Gm.uData.item[0].isEquip && Gm.uData.item[15].isEquip);
	}

	[Fact]
	public void CutDamageFollowsThePowerRateAndTheHardness()
	{
		MainGameDirector d = Play();
		ItemScrollController isc = d._itemScrollView.GetComponent<ItemScrollController>();
		SharpenObject target = GameObject.Find("Target").GetComponent<SharpenObject>();
		GameObject gauge = GameObject.Find("MainCanvas/Img_PowerGauge_System");
		// Each cut runs one leftup flick and returns damage / sprite / cube y, using the last two
		// main canvas children and the cube's height in thousandths.
		Func<string> cut = () =>
		{
			d.SharpenCalc(isc, target, TouchManager.flickDir.leftup, GameObject.Find("MainGame/Slicer"));
			Transform c = d._mainCanvas.transform;
			return c.GetChild(c.childCount - 2).GetComponent<DamageController>().damage + "/" + c.GetChild(c.childCount - 1).GetComponent<Image>().sprite.name + "/" + Math.Round(d._vertexCube.transform.localPosition.y * 1000);
		};
		Assert.Equal("10/3/-50", cut());
		Gm.isEnablePowerGauge = true;
		Assert.Equal("3/1/-50", cut());
		gauge.SetActive(true);
		Run("wait 0.25");
		gauge.SetActive(false);
		Assert.Equal("6/2/-50", cut());
		// The y value accumulates: each ordinary cut lowers the cube by 50 thousandths, while the
		// cut after hardness drops to 4 lowers it by 125.
		Assert.Equal("6/2/-100", cut());
		Assert.Equal(0, d.chargeDamageCount);
		gauge.SetActive(true);
		Run("wait 0.2");
		target.hardness = 4;
		Assert.Equal("25/3/-225", cut());
		Assert.Equal(1, d.chargeDamageCount);
	}

	[Fact]
	public void DiagonalFlicksCutTheSideTheyComeFrom()
	{
		MainGameDirector d = Play();
		string[] flicks = { "400 500 250 650", "250 500 400 650", "250 650 400 500", "400 650 250 500", "250 500 400 500" };
		float[] x = { 0.05f, 0, 0.05f, 0, 0 };
		for (int i = 0; i < 5; i++)
		{
			Run("flick " + flicks[i]);
			Assert.Equal(x[i], d._vertexCube.transform.localPosition.x, 3);
		}
		// Four cuts of 0.05 give -0.2 and four particles, so the level fifth flick cuts nothing.
		Assert.Equal(-0.2f, d._vertexCube.transform.localPosition.y, 3);
		Assert.Equal(4, d._particleCanvas.transform.childCount);
	}

	[Fact]
	public void StarsFollowTheTipAndCuttingItAwayEndsWithNoTarget()
	{
		MainGameDirector d = Play();
		SlicerObject s = GameObject.Find("MainGame/Slicer").GetComponent<SlicerObject>();
		int[] stars = { 0, 1, 2, 3, 2, 1, 0 };
		float[] cuts = { 0.5f, 0.5f, 0.5f, 0.5f, 1f, 0.6f, 0.6f };
		for (int i = 0; i < cuts.Length; i++)
		{
			// Stars go 0, 1, 2, 3 over the four 0.5 calls, then back down through the 1 and 0.6
			// calls; Finish shows with any star and Quit only with none.
			s.SetSlicer(cuts[i], i % 2 == 0);
			Assert.Equal(stars[i], s.getStar);
			Assert.Equal(new[] { stars[i] > 0, stars[i] > 1, stars[i] > 2, stars[i] > 0, stars[i] == 0 }, Array.ConvertAll(new[] { "Img_Star/1/Img", "Img_Star/2/Img", "Img_Star/3/Img", "Btn_Finish", "Btn_Quit" }, n => Active("Header/Main/" + n)));
		}
		s.SetSlicer(1f, true);
		Run("wait 3.5");
		Assert.False(d.isResult);
		Assert.True(Active("PopupCanvas/Failed"));
		Assert.False(Active("PopupCanvas/Failed/Img_Result_Timeup"));
	}

	[Theory]
	[InlineData(2, 1, 0, 1, 0)]
	[InlineData(8, 2, -1, 0, 2)]
	[InlineData(16, 1, 2, 2, 3)]
	public void ExitMainGameGivesExpLevelsUpAndOpensTheNext(int stage, int drop, int main, int newMain, int exp)
	{
		MainGameDirector d = Play(stage, drop);
		ItemInfo[] items = ItemController.GetCommonItems(drop);
		for (int i = 0; i < 3; i++)
		{
			items[i].isHave = i <= main;
			items[i].isMain = i == main;
			d.DrawItem(100);
		}
		d.isResult = true;
		d.ExitMainGame();
		Assert.True(DataManager.LoadData());
		items = ItemController.GetCommonItems(drop);
		Assert.Equal(newMain, Array.FindIndex(items, x => x.isMain));
		Assert.True(items[newMain].isHave && items[newMain].isNew == (newMain != main) && items[newMain].nowExp == exp);
		Assert.True(Gm.uData.stage[stage - 1].isClear);
		// Ending an area opens a scenario, stage / 8 + 1, so stage 8 opens scenario[2]. Any other
		// stage opens stage[stage], the next one in zero-based terms.
		Assert.True(stage % 8 == 0 ? Gm.uData.scenario[stage / 8 + 1].isOpen : Gm.uData.stage[stage].isOpen);
	}
}
