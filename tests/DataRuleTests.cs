/*
 * Checks the game's data readers against its bundled data. ReadStageInfo and ReadScenarioInfo
 * build their lists from the JSON resources and turn single JsonReader records into info objects.
 * DataManager saves and loads GameManager.sharedInstance.uData in the per-test save folder that
 * GameTest sets up. ItemController finds items by level, ownership and main flag in uData.item.
 * Each test fills the lists it needs itself, since GameTest gives every test a new GameManager.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class DataRuleTests : GameTest
{
	[Fact]
	public void StageDataReadsEveryAreaInOrderWithItsKinds()
	{
		List<StageInfo> s = ReadStageInfo.InitData();
		// 48 stages with consecutive ids 0 to 47 across all areas; the last, id 47, is area 6
		// stage 8.
		Assert.Equal(Enumerable.Range(0, 48), s.Select(x => x.id));
		Assert.Equal(new[] { 6, 8 }, new[] { s[47].area, s[47].stage });
		Assert.Equal(new[] { 10f, 0.3f, 255f, 64f, 0.2f, 0.7f, 0.6f }, new[] { s[0].hardness, s[0].dropRate, s[0].color[0], s[0].color[2], s[0].goodBounds[0], s[0].betterBounds[1], s[0].bestBounds[1] });
		Assert.Equal(new[] { 1, 2 }, s[0].dropItem);
		// Stage 0's foreground path is the literal string "null", kept as it stands.
		Assert.Equal(new[] { "null", "fg_1", "main" }, new[] { s[0].fgImagePath, s[7].fgImagePath, s[0].bgmPath });
		Assert.False(s[0].isOpen || s[0].isClear || s[0].isLock);
		Dictionary<string, object> j = JsonReader.Read("Stage/Area_1/stage_1");
		// JsonReader gives numbers as long, so the overrides are 1L and 3L, not int.
		j["is_open"] = 1L; j["is_clear"] = 1L; j["need_star"] = 3L;
		// The id comes from CreateData's second argument, not from the file: 5 is passed and 5
		// comes back.
		StageInfo o = ReadStageInfo.CreateData(j, 5);
		Assert.True(o.isOpen && o.isClear && o.isLock && o.needStar == 3 && o.id == 5);
		// A record from Area_7, past the six areas, gives null instead of a stage.
		Assert.Null(ReadStageInfo.CreateData(JsonReader.Read("Stage/Area_7/stage_1"), 48));
	}

	[Fact]
	public void ScenarioDataOpensTheFirstTwoStoriesAndLocksTheRest()
	{
		List<ScenarioInfo> s = ReadScenarioInfo.InitData();
		Assert.Equal(Enumerable.Range(0, 8), s.Select(x => x.id));
		// The first two stories need no stars, then the need rises by 8 per story: 8, 16, … 48.
		Assert.Equal(new[] { 0, 0, 8, 16, 24, 32, 40, 48 }, s.Select(x => x.needStar));
		Assert.Equal(new[] { true, true, false, false, false, false, false, false }, s.Select(x => x.isOpen));
		// Every story starts either open or locked, never both, and none is read yet.
		Assert.All(s, x => Assert.True(x.isLock != x.isOpen && !x.isRead && x.title.Length > 0 && x.text.Length > 0));
		Dictionary<string, object> j = JsonReader.Read("Stage/Scenario/scenario_2");
		j["is_read"] = 1L;
		Assert.True(ReadScenarioInfo.CreateData(j).isRead);
		// scenario_8, one past ids 0–7, gives null.
		Assert.Null(ReadScenarioInfo.CreateData(JsonReader.Read("Stage/Scenario/scenario_8")));
	}

	[Fact]
	public void SaveLoadsBackAndMissingOrBrokenFilesFail()
	{
		string file = Path.Combine(SaveDir, "save.json");
		// The save folder is new for this test, so there is no file to load yet.
		Assert.False(DataManager.LoadData());
		// Builds the first-launch state as StartAt does, but without opening a scene.
		Gm.uData.item = ItemController.InitData();
		Gm.uData.stage = ReadStageInfo.InitData();
		Gm.uData.scenario = ReadScenarioInfo.InitData();
		GameManager.InitData();
		Gm.uData.heartUseTime = "2020/01/02 3:04:05";
		Gm.uData.stageSelectScrollPlace = 0.25f;
		DataManager.SaveData();
		// Replacing uData before loading makes every later check see values from the file only.
		Gm.uData = new UserData();
		Assert.True(DataManager.LoadData());
		UserData d = Gm.uData;
		Assert.True(d.item[0].isEquip && !d.item[1].isHave && d.IsEnableSound && d.stage[3].goodBounds[1] == 0.8f);
		// 36 items, 8 stars per story step (story 3 needs 16), five hearts, and the time string
		// and scroll place exactly as saved.
		Assert.Equal(new object[] { 36, 16, 5, "2020/01/02 3:04:05", 0.25f }, new object[] { d.item.Count, d.scenario[3].needStar, d.heart, d.heartUseTime, d.stageSelectScrollPlace });
		// A truncated file makes LoadData fail and leaves the current uData object in place.
		File.WriteAllText(file, "{\"heart\": 2, \"item\": [");
		Assert.False(DataManager.LoadData());
		Assert.Same(d, Gm.uData);
		DataManager.RemoveData();
		Assert.False(File.Exists(file) || DataManager.LoadData());
		// A second RemoveData, with the file already gone, must not throw.
		DataManager.RemoveData();
	}

	[Fact]
	public void ItemLookupsFollowOwnershipAndTheMainLevel()
	{
		List<ItemInfo> i = Gm.uData.item = ItemController.InitData();
		Assert.True(i[0].isHave && i[0].isEquip && i[0].isMain && !i[1].isHave && !i[3].isEquip);
		// Three items per level: level 2 is indexes 3–5, and GetCommonItem(3, 2) counts from 1
		// within level 3, giving index 6 + 1 = 7.
		Assert.Equal(new[] { i[3], i[4], i[5] }, ItemController.GetCommonItems(2));
		Assert.Same(i[7], ItemController.GetCommonItem(3, 2));
		Assert.Same(i[0], ItemController.GetDropItemToMainItem(1));
		// As asserted, the next-level item is the first unowned item of a level that has at least
		// one owned: level 1 gives item 1, level 2 (none owned) gives null.
		Assert.Same(i[1], ItemController.GetNextLevelItem(1));
		Assert.Null(ItemController.GetDropItemToMainItem(2));
		Assert.Null(ItemController.GetNextLevelItem(2));
		i[6].isHave = i[7].isHave = i[7].isMain = true;
		// With item 7 marked main, it becomes level 3's main item.
		Assert.Same(i[7], ItemController.GetDropItemToMainItem(3));
		Assert.Same(i[8], ItemController.GetNextLevelItem(3));
		i[8].isHave = true;
		// With all of level 3 owned, there is no next item.
		Assert.Null(ItemController.GetNextLevelItem(3));
	}
}
