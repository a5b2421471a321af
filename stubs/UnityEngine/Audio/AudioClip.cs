// Stand-in for Unity's UnityEngine.AudioClip: a silent clip of one second at 44100 Hz (the engine is not on this machine).
namespace UnityEngine
{
	public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

	public class AudioClip : Object
	{
		// Made by Resources.Load for a sound path (sound files are not here).
		internal AudioClip(string name)
		{
			this.name = name;
		}

		public int frequency { get { return 44100; } }
		public int samples { get { return 44100; } }
		public float length { get { return (float)samples / frequency; } }
		public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
	}
}
