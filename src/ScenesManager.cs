/*
 * A controller that lives across scenes, forwarding scene changes to a TransitionManager and BGM
 * control to a ScenesMusic. ScenesMusic gets one channel per MusicChannel value, and each frame
 * both are advanced by the elapsed milliseconds. Instance builds the global root on first use.
 */
using System;
using UnityEngine;

public class ScenesManager : MonoBehaviour
{
	public enum Scenes
	{
		Title,
		Scenario,
		StageSelect,
		Tutorial,
		Item,
		MainGame
	}

	public enum Menues
	{
		None
	}

	public enum MusicChannel
	{
		Title,
		Scenario,
		StageSelect,
		Tutorial,
		Item,
		MainGame
	}

	static ScenesManager _instance;

	public static ScenesManager Instance
	{
		get
		{
			if(_instance == null) GlobalRoot.create();
			return _instance;
		}
	}

	public GameObject		_goFader;
	TransitionManager		_transition = new TransitionManager();
	/// <summary>
	/// The channel count follows the enum, six here; the int casts below rely on MusicChannel
	/// values running up from 0.
	/// </summary>
	ScenesMusic				_music = new ScenesMusic(Enum.GetValues(typeof(MusicChannel)).Length);

	void Awake()
	{
		_instance = this;
	}

	void Update()
	{
		// This truncates to whole milliseconds: a 16.7 ms frame gives 16, so the fraction is
		// dropped on every frame.
		int dt = (int)(Time.deltaTime * 1000f);
		_transition.update(dt);
		_music.update(dt);
	}

	public void SetFirstTransition(TransitionField transition)
	{
		_transition.stepTo(transition);
	}

	public void ChangeScene(Scenes scene, Menues menu = Menues.None, bool fade = true)
	{
		_transition.stepTo(new Transition_LoadScene(scene, menu, fade));
	}

	public void switchMusicChannel(MusicChannel ch)
	{
		_music.setChannel((int)ch);
	}

	public void setMusicLoop(bool isLoop)
	{
		_music.SetLoop(isLoop);
	}

	public void playMusic(MusicChannel ch, string path)
	{
		_music.play((int)ch, path);
	}

	public void stopMusic()
	{
		_music.stop();
	}

	public void stopMusic(MusicChannel ch)
	{
		_music.stop((int)ch);
	}
}
