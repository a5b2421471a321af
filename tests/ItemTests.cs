/*
 * Drives the Item scene through player commands. Each test saves a first-launch game, optionally
 * changes some items, opens the scene, then checks icon sprites, button states and the equip
 * count. Where the scene should have saved, the save is loaded back.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemTests : GameTest
{
	/// <summary>
	/// Icons are numbered from 1, so icon n shows item n − 1.
	/// </summary>
	const string Icons = "MainCanvas/Scroll View/Viewport/Content/ItemIcon_";

	void Open(Action change)
	{
		// StartAt gives a saved first-launch game; the change is saved again so the Item scene
		// loads the edited data.
		StartAt("Test");
		change();
		DataManager.SaveData();
		Run("scene Item", "wait 1.5");
	}

	string Sprite(string path)
	{
		return GameObject.Find(path).GetComponent<Image>().sprite.name;
	}

	[Fact]
	public void J19_ListShowsEachItemAndNewMarksOnce()
	{
		Open(() => { Gm.uData.item[1].isHave = true; Gm.uData.item[1].isNew = true; });
		Assert.Equal(36, GameObject.Find("MainCanvas/Scroll View/Viewport/Content").transform.Cast<Transform>().Count(t => t.name.StartsWith("ItemIcon_")));
		// The select counter shows Num_1: only item 0 is equipped at start.
		Assert.Equal(new[] { "item_frame_active", "Num_4", "Num_0", "Num_1" }, new[] { Sprite(Icons + "1/Icon/Img_Frame"), Sprite(Icons + "1/Icon/Num_1"), Sprite(Icons + "1/Icon/Num_2"), Sprite("MainCanvas/Img_Select/Select") });
		Assert.True(GameObject.Find(Icons + "2/Icon").GetComponent<Button>().interactable);
		Assert.Equal("item_base_disabled", Sprite(Icons + "3/Icon/Img_Base"));
		// Item 2 is not owned, so its icon is drawn disabled and cannot be tapped.
		Assert.False(GameObject.Find(Icons + "3/Icon").GetComponent<Button>().interactable);
		Assert.True(Active(Icons + "2/Icon/Img_New"));
		Run("scene Item", "wait 1.5");
		// Opening the scene a second time hides the New mark, so it shows only once.
		Assert.False(Active(Icons + "2/Icon/Img_New"));
	}

	[Fact]
	public void J20_EquipKeepsOneToFiveAndSaves()
	{
		Open(() => { for (int i = 1; i < 6; i++) Gm.uData.item[i].isHave = true; });
		// Item 0 starts equipped and, as the only one, stays equipped after its tap; items 1–4
		// bring the count to 5 and item 5 is refused.
		for (int i = 1; i <= 6; i++) Run("tap " + Icons + i + "/Icon");
		Assert.Equal("Num_5", Sprite("MainCanvas/Img_Select/Select"));
		// Loading back shows the scene saved the equip flags.
		DataManager.LoadData();
		Assert.Equal(new[] { true, true, true, true, true, false }, Gm.uData.item.Take(6).Select(it => it.isEquip));
	}

	[Fact]
	public void J21_ArrowsToggleAndBackOpensStageSelect()
	{
		StartAt("Item");
		// The waits let the arrow transition finish before the Left arrow is checked.
		Run("tap MainCanvas/Btn_Right", "wait 0.5");
		Assert.True(Active("MainCanvas/Btn_Left"));
		Run("tap MainCanvas/Btn_Left", "wait 0.5");
		Assert.False(Active("MainCanvas/Btn_Left"));
		Run("tap MainCanvas/Btn_Back", "wait 3");
		Assert.Equal("StageSelect", Scene);
	}
}
