/*
 * Exercises shared helpers inside a running scene. These are the SoundManager's audio sources, the
 * sound-synced frame counters, the heart popup that blocks the scene behind it, the long-press and
 * CustomButton wrappers, SpriteAnimationController and the Test scene's share calls. Timing checks
 * are made after wait commands advance the game.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LibraryJobTests : GameTest
{
	IEnumerable<string> Playing()
	{
		// Each playing source as clip name and volume, e.g. "faq@1".
		return SoundManager.Instance.gameObject.GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name + "@" + s.volume);
	}

	[Fact]
	public void J33_SceneMusicLoopsPausesSwitchesAndMutes()
	{
		StartAt("Item");
		Run("wait 2");
		Assert.Contains("faq@1", Playing());
		Run("pause");
		// Pausing stops every source; resuming restarts the scene's music.
		Assert.Empty(Playing());
		Run("resume");
		Assert.Contains("faq@1", Playing());
		Gm.uData.IsEnableSound = false;
		DataManager.SaveData();
		Run("tap MainCanvas/Btn_Back", "wait 4");
		// With sound off saved, the StageSelect music still plays, but at volume 0, and it is the
		// only source playing.
		Assert.Equal(new[] { "general@0" }, Playing());
	}

	[Fact]
	public void J34_SoundSyncCountsFramesOfAPlayingSource()
	{
		StartAt("Item");
		BGMController bgm = SoundManager.Instance.PreserveBGM("MainGame/bgm/title");
		bgm.Play();
		SoundSyncFrame frames = new SoundSyncFrame(bgm, 60);
		MixedSoundSyncFrame mixed = new MixedSoundSyncFrame(RealDateTime.Instance.Timer, bgm, 60, true);
		Run("wait 0.5");
		// 0.5 s of playback at 60 frames per second counts 30 frames.
		Assert.Equal(30, frames.extract());
		// The mixed counter is only checked to lie between 1 and 30.
		Assert.InRange(mixed.extract(), 1, 30);
	}

	[Fact]
	public void J35_ModalPopupBlocksTheSceneAndLongPressFiresOnlyWhenLong()
	{
		StartAt("Test");
		Gm.uData.heart = 0;
		DataManager.SaveData();
		// With no hearts, Recover opens the confirm popup; the Item button behind it must not
		// change the scene.
		Run("scene StageSelect", "wait 1.5", "tap Header/Btn_Recover", "wait 1", "tap MainCanvas/Btn_Item", "wait 3");
		Assert.True(Active("PopupCanvas/ConfirmHeartRecovery"));
		Assert.Equal("StageSelect", Scene);
		Run("tap PopupCanvas/ConfirmHeartRecovery/Btn_Cancel", "wait 1");
		Assert.False(Active("PopupCanvas/ConfirmHeartRecovery"));
		int fired = 0;
		new GameObject("Press").AddComponent<HeUguiLongPress>().setLongPressCallback(() => fired++);
		Run("press Press", "wait 0.5", "release Press", "wait 1");
		// A 0.5 s hold fires nothing.
		Assert.Equal(0, fired);
		Run("press Press", "wait 1", "release Press");
		// A 1 s hold fires once.
		Assert.Equal(1, fired);
	}

	[Fact]
	public void J36_CustomButtonClicksOnceAndLabelsItsText()
	{
		StartAt("Test");
		GameObject go = new GameObject("Btn");
		int clicks = 0, original = 0;
		go.AddComponent<Button>().onClick.AddListener(() => original++);
		// OnClick returns a bool, so the lambda's increment doubles as its result.
		CustomButton button = new CustomButton(go, "Label") { ClickOnce = true, OnClick = () => ++clicks > 0 };
		button.Label = "OK";
		Run("tap Btn", "tap Btn");
		// With ClickOnce, the second tap reaches neither the wrapper's callback nor the Button's
		// own listener.
		Assert.Equal(new[] { 1, 1 }, new[] { clicks, original });
		Assert.False(button.Enabled);
		// Setting Label writes the child Text named "Label".
		Assert.Equal("OK", Text("Btn/Label"));
		button.Visible = false;
		Assert.False(Active("Btn"));
	}

	[Fact]
	public void SpriteAnimationWithoutLoopStopsAtItsLastSprite()
	{
		GameObject go = new GameObject("Anim");
		go.SetActive(false);
		SpriteAnimationController anim = go.AddComponent<SpriteAnimationController>();
		anim.sprites.AddRange(new[] { "a", "b", "c" }.Select(n => Resources.Load<Sprite>(n)));
		anim.animSpeed = 0.1f;
		anim.onAwake = true;
		go.SetActive(true);
		for (int i = 0; i < 3; i++)
		{
			Run("wait 0.15");
			// At 0.1 s per sprite, 0.15 s shows "b"; at 0.3 s and 0.45 s it stays on "c" instead
			// of looping.
			Assert.Equal(i == 0 ? "b" : "c", go.GetComponent<Image>().sprite.name);
		}
	}

	[Fact]
	public void J37_TestSceneButtonAndShares()
	{
		// "gui adcrops" presses the GUI button with that label, which sets the canvas text to
		// "tap".
		Run("scene Test", "gui adcrops");
		Assert.Equal("tap", Text("Canvas_2/Text"));
		// The Twitter share carries a 640x1136 image.
		Assert.Contains("share: twitter \"てすとめっせーじ_TW\" image=640x1136", Run("send Test/TestScript OnTapShareToTwitter", "wait 0.1"));
		Assert.Contains("share: facebook \"てすとめっせーじ_FB\"", Run("send Test/TestScript OnTapShareToFacebook", "wait 0.1"));
	}
}
