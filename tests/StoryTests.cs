/*
 * Tests the Scenario scene: text scroll speed under a held press, where the end of a story leads,
 * what reading marks in the save, and sharing. Director prefixes the commands sent to the
 * scenario's script object.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests : GameTest
{
	const string Director = "send Scenario/ScenarioScript ";

	static float TextY { get { return ((RectTransform)GameObject.Find("MainCanvas/Img_TxtArea/Mask/Txt").transform).anchoredPosition.y; } }

	static bool Playing(string clip)
	{
		return SoundManager.Instance.gameObject.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);
	}

	[Fact]
	public void J4_ReadScrollsTheTextFasterWhilePressedThenShowsBack()
	{
		StartAt("Scenario", false);
		float y = TextY;
		Run("wait 0.5");
		float slow = TextY - y;
		Run(Director + "OnTapBeganNext");
		y = TextY;
		Run("wait 0.5");
		// While pressed, half a second moves the text five times as far as unpressed; Back stays
		// hidden until the scroll is done.
		Assert.Equal(5 * slow, TextY - y, 0.01);
		Assert.False(Active("MainCanvas/Btn_Back"));
		Run(Director + "OnTapEndedNext");
		y = TextY;
		Run("wait 0.5");
		Assert.Equal(slow, TextY - y, 0.01);
		Run("wait 3");
		Assert.True(Active("MainCanvas/Btn_Back"));
		Assert.True(Playing("prologue"));
	}

	[Fact]
	public void J5_EndOfTheFirstPrologueOpensTutorialAndMarksItRead()
	{
		StartAt("Scenario", false);
		Run("wait 6", "tap MainCanvas/Btn_Back", "wait 2");
		Assert.Equal("Tutorial", Scene);
		Assert.True(DataManager.LoadData() && Gm.uData.scenario[0].isRead);
		// Read again, it goes back to the map.
		Assert.DoesNotContain("exception:", Run("scene Scenario", "wait 6", "tap MainCanvas/Btn_Back", "wait 2"));
		Assert.Equal("StageSelect", Scene);
	}

	[Fact]
	public void J6_EndOfAStoryOpensTheMapWithItsAreaOpenAndScrolled()
	{
		StartAt("Title");
		Gm.uData.scenario[1].isRead = true;
		DataManager.SaveData();
		Gm.selectScenario = 2;
		Run("scene Scenario", "wait 6", "tap MainCanvas/Btn_Back", "wait 2");
		Assert.Equal("StageSelect", Scene);
		// Story 2 opens area 2: stage index 8, the area's first stage at eight stages an area,
		// unlocks, and the map scroll is saved at 0.5.
		Assert.False(Active("MainCanvas/Scroll View/Viewport/Content/Area_2/Stage_1/Img_Base/Img_Lock"));
		Assert.Equal(0.5f, GameObject.Find("MainCanvas/Scroll View").GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition);
		Assert.True(DataManager.LoadData() && Gm.uData.scenario[2].isRead && Gm.uData.stage[8].isOpen);
		Assert.Equal(0.5f, Gm.uData.stageSelectScrollPlace);
	}

	[Fact]
	public void J7_ShareAStoryPostsThePicture()
	{
		StartAt("Scenario");
		string image = Path.Combine(SaveDir, "scenario.png");
		// The Twitter share writes scenario.png into SaveDir and attaches it; the LINE share has
		// neither hashtag nor image.
		Assert.Contains("share: twitter \"尖らせろ！ プロローグを読んだ！ #尖らせろ！\" image=" + image, Run("tap MainCanvas/Btn_ShareTwitter", "wait 1.1"));
		Assert.True(File.Exists(image));
		Assert.Contains("share: line \"尖らせろ！ プロローグを読んだ！\"", Run("tap MainCanvas/Btn_ShareLine", "wait 1.1"));
	}
}
