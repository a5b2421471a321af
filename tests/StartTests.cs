/*
 * Tests boot, the Title's Start button and data reset by checking scene names, the save file in
 * SaveDir and what a fresh save holds.
 */
using System.IO;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void J1_BootCreatesTheSaveAndOpensThePrologue()
	{
		Run("scene Logo", "wait 6");
		Assert.Equal("Scenario", Scene);
		Assert.True(File.Exists(Path.Combine(SaveDir, "save.json")));
		// A fresh save holds 36 items, 48 stages, 8 scenarios, 5 hearts and an exec count of 1.
		Assert.Equal(new[] { 36, 48, 8, 5, 1 }, new[] { Gm.uData.item.Count, Gm.uData.stage.Count, Gm.uData.scenario.Count, Gm.uData.heart, Gm.uData.execCount });
		Assert.Equal(0, Gm.selectScenario);
	}

	[Fact]
	public void J2_TitleStartOpensThePrologueWhileUnreadElseTheMap()
	{
		// With false as StartAt's second argument, Start opens Scenario; with the default, it
		// opens StageSelect.
		StartAt("Title", false);
		Run("tap MainCanvas/Btn_Start", "wait 2");
		Assert.Equal("Scenario", Scene);
		StartAt("Title");
		Run("tap MainCanvas/Btn_Start", "wait 2");
		Assert.Equal("StageSelect", Scene);
	}

	[Fact]
	public void J3_TitleDataResetDeletesTheSaveAndReloadsFresh()
	{
		StartAt("Title");
		Assert.Contains("scene Title", Run("tap MainCanvas/Btn_DataReset", "wait 2"));
		Assert.False(File.Exists(Path.Combine(SaveDir, "save.json")));
		Assert.Equal(new[] { "1", "36", "48", "8" }, new[] { Text("MainCanvas/Text_1"), Text("MainCanvas/Text_2"), Text("MainCanvas/Text_3"), Text("MainCanvas/Text_4") });
	}
}
