/*
 * Tests the music layer: the phases of a single BGMController driven by Update in milliseconds,
 * then ScenesManager channels, SoundManager fades, pause counting, a second manager and looping.
 * The controller tests build their own controller on a fresh GameObject. The manager tests
 * instantiate the SoundManager prefab and ask its AudioSources which clip is playing.
 */
using System;
using UnityEngine;
using Xunit;
using P = AudioSourceController.Phase;
using Ch = ScenesManager.MusicChannel;

public class SoundRuleTests : GameTest
{
	readonly GameObject _go;
	readonly BGMController _c;
	readonly AudioClip _clip = Resources.Load<AudioClip>("bgm/a");

	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own object and controller.
	/// </summary>
	public SoundRuleTests()
	{
		_go = new GameObject("s");
		_c = new BGMController(_go);
	}

	// The clip that the SoundManager's sources play, if any.
	static string Playing()
	{
		AudioSource s = Array.Find(SoundManager.Instance.gameObject.GetComponents<AudioSource>(), a => a.isPlaying);
		return s == null ? null : s.clip.name;
	}

	[Fact]
	public void PlayWaitsOutItsDelayThenEndsOrReleasesAtTheClipsEnd()
	{
		_c.Play();
		Assert.Equal(P.EMPTY, _c.CurPhase);
		Assert.StartsWith("error:", Lines[Lines.Count - 1]);
		_c.SetClip(_clip);
		_c.IsAllocated = true;
		_c.Play(0.5f);
		// A delay is held as negative time: Play(0.5f) starts at -0.5. Update(300) leaves -0.2,
		// and 200 more reaches zero and starts the source.
		Assert.Equal((P.DELAY, -0.5f), (_c.CurPhase, _c.Time));
		_c.Update(300);
		Assert.Equal((P.DELAY, -0.2f), (_c.CurPhase, _c.Time));
		_c.Update(200);
		Assert.True(_c.IsPlaying && _go.GetComponent<AudioSource>().isPlaying);
		// This controller is never marked IsAllocated: at the clip's end it drops back to EMPTY,
		// while the allocated one stops in END with Time 1.
		BGMController free = new BGMController(new GameObject("f"));
		free.SetClip(_clip);
		free.Play();
		Run("wait 1.1");
		_c.Update(16);
		free.Update(16);
		Assert.Equal((P.END, 1f), (_c.CurPhase, _c.Time));
		Assert.Equal(P.EMPTY, free.CurPhase);
	}

	[Fact]
	public void SleepAndPauseResumeWhereTheyStopped()
	{
		AudioSource s = _go.GetComponent<AudioSource>();
		_c.SetClip(_clip);
		_c.Pause();
		// With a clip set but never played, Pause and Sleep leave the controller READY.
		_c.Sleep();
		Assert.Equal(P.READY, _c.CurPhase);
		_c.Play();
		Run("wait 0.5");
		_c.Sleep();
		// Sleep stops the source and rewinds it to 0, yet Resume seeks back to the 0.5 s it had
		// reached.
		Assert.Equal((P.SLEEP, false, 0f), (_c.CurPhase, s.isPlaying, s.time));
		_c.Resume();
		Assert.Equal(P.PLAY, _c.CurPhase);
		Assert.Equal(0.5f, s.time, 2);
		_c.Pause();
		Run("wait 0.5");
		_c.Resume();
		// Resume doesn't undo Pause; only Unpause does, and the position holds still during the
		// paused half second.
		Assert.Equal(P.PAUSE, _c.CurPhase);
		_c.Unpause();
		Assert.Equal(0.5f, s.time, 2);
		_c.Play(1f);
		_c.Update(400);
		_c.Sleep();
		_c.Resume();
		_c.Update(500);
		// The delay survives sleep and pause: 400 + 500 ms is still short of 1 s, and 100 more
		// starts playing.
		Assert.Equal(P.DELAY, _c.CurPhase);
		_c.Pause();
		_c.Unpause();
		_c.Update(100);
		Assert.Equal(P.PLAY, _c.CurPhase);
	}

	[Fact]
	public void MusicPlaysTheCurrentChannelsTrackUntilStopped()
	{
		UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/SoundManager"));
		ScenesManager m = ScenesManager.Instance;
		m.playMusic(Ch.Item, "MainGame/bgm/faq");
		Run("wait 0.1");
		Assert.Null(Playing());
		// playMusic on a channel that isn't current stays silent until that channel is switched
		// in, and switching away silences it.
		m.switchMusicChannel(Ch.Item);
		Run("wait 0.1");
		Assert.Equal("faq", Playing());
		m.switchMusicChannel(Ch.Title);
		Run("wait 0.1");
		Assert.Null(Playing());
		m.switchMusicChannel(Ch.Item);
		m.playMusic(Ch.Item, "MainGame/bgm/hurryup");
		Run("wait 0.1");
		Assert.Equal("hurryup", Playing());
		m.stopMusic(Ch.Item);
		m.stopMusic();
		m.switchMusicChannel(Ch.Title);
		m.switchMusicChannel(Ch.Item);
		Run("wait 0.1");
		Assert.Null(Playing());
	}

	[Fact]
	public void FadeAndStopActOnTheLineThatPlays()
	{
		UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/SoundManager"));
		SoundManager sm = SoundManager.Instance;
		GlobalRoot.create();
		sm.PlayBGM("MainGame/bgm/faq");
		sm.StopBGM(true);
		Run("wait 0.5");
		Assert.InRange(Array.Find(sm.gameObject.GetComponents<AudioSource>(), a => a.isPlaying).volume, 0.1f, 0.9f);
		Run("wait 2");
		sm.PlayBGM("MainGame/bgm/faq");
		sm.PreserveBGM("MainGame/bgm/hurryup");
		sm.StopAndPlayBGM(false, 0f);
		Run("wait 0.1");
		Assert.Equal("hurryup", Playing());
		sm.StopBGM(false);
		Run("wait 0.1");
		Assert.Null(Playing());
	}

	[Fact]
	public void MusicPausedTwiceGoesOnAfterTheSecondUnpause()
	{
		UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/SoundManager"));
		GlobalRoot.create();
		ScenesMusic music = new ScenesMusic(1);
		music.play(0, "MainGame/bgm/faq");
		music.update(16);
		music.pause();
		// Pauses are counted, so two pauses need two unpauses before faq plays.
		music.pause();
		music.unpause();
		Assert.Null(Playing());
		music.unpause();
		Assert.Equal("faq", Playing());
	}

	[Fact]
	public void AManagerWithoutEffectsPlaysMusicAndASecondOneGoes()
	{
		GlobalRoot.create();
		new GameObject("Empty").AddComponent<SoundManager>().PlayBGM("MainGame/bgm/faq");
		UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/SoundManager"));
		Assert.DoesNotContain("exception:", Run("wait 0.1"));
		Assert.Equal("faq", Playing());
		// The prefab's SoundManager doesn't stay active beside the first one, and the first one
		// keeps playing.
		Assert.False(Active("SoundManager(Clone)"));
	}

	[Fact]
	public void LoopedMusicStartsAgainAtItsEnd()
	{
		UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/SoundManager"));
		ScenesManager m = ScenesManager.Instance;
		m.switchMusicChannel(Ch.Item);
		m.setMusicLoop(true);
		m.playMusic(Ch.Item, "MainGame/bgm/faq");
		Run("wait 1.5");
		Assert.Equal("faq", Playing());
		m.setMusicLoop(false);
		Run("wait 1");
		Assert.Null(Playing());
	}
}
