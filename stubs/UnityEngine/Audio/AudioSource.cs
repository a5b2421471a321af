// Stand-in for Unity's UnityEngine.AudioSource: nothing is heard; the play position advances with game time (the engine is not on this machine).
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public float volume = 1f;
		public bool mute;
		public float time;
		[NonSerialized] private bool _playing;

		public bool isPlaying { get { return _playing; } }

		public int timeSamples
		{
			get { return clip == null ? 0 : (int)(time * clip.frequency); }
			set { time = clip == null ? 0f : (float)value / clip.frequency; }
		}

		public void Play()
		{
			_playing = clip != null;
		}

		public void Pause()
		{
			_playing = false;
		}

		public void Stop()
		{
			_playing = false;
			time = 0f;
		}

		// Advances the position; at the clip's end the source stops.
		private void Update()
		{
			if (!_playing)
				return;
			time += Time.deltaTime;
			if (time >= clip.length)
				Stop();
		}
	}
}
