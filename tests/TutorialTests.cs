/*
 * Walks the Tutorial pages by arrow, dot and flick, then plays the slide tutorial through to its
 * first clear.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
	float PageX()
	{
		return ((RectTransform)GameObject.Find("MainCanvas/Page/Page_1").transform).anchoredPosition.x;
	}

	[Fact]
	public void J22_ArrowsDotsAndFlicksMoveThePages()
	{
		StartAt("Tutorial");
		Run("tap MainCanvas/Btn_Right", "wait 1");
		// Pages are 640 wide: page 2 sits at -640 and page 6 at -3200, where the right arrow
		// hides.
		Assert.Equal(-640, PageX());
		Assert.Equal("pagination_on", GameObject.Find("MainCanvas/Btn_Pagination_2").GetComponent<Image>().sprite.name);
		Run("flick 100 500 400 500", "wait 1");
		Assert.Equal(0, PageX());
		Run("tap MainCanvas/Btn_Pagination_6", "wait 1");
		Assert.Equal(-3200, PageX());
		Assert.False(Active("MainCanvas/Btn_Right"));
	}

	[Fact]
	public void J23_SlideTutorialFirstClearStartsStageOne()
	{
		StartAt("Tutorial");
		Run("tap MainCanvas/Page/Page_6/Stage_Tutorial/Img_Base", "wait 3", "touch ended 320 500");
		Assert.False(Active("MainCanvas"));
		Assert.True(Active("SlideTutorialCanvas/Page/Page_1/Message_1"));
		Assert.False(Active("SlideTutorialCanvas/Page/Page_1/Message_2"));
		// Nine more touch-ends, each after 2.5 s, run through the rest of the slides; clearing
		// them saves tutorialClear and starts stage 1.
		for (int i = 0; i < 9; i++) Run("wait 2.5", "touch ended 320 500");
		Run("wait 3");
		Assert.Equal("MainGame", Scene);
		DataManager.LoadData();
		Assert.True(Gm.uData.tutorialClear);
		Assert.Equal(1, Gm.selectStage);
	}
}
