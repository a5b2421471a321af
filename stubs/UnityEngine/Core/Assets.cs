// Stand-in for Unity's Resources and asset types (the engine is not on this machine).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		// Game data is Resources/<path>.json beside the game; a prefab is what the host registered;
		// missing art and sound is a blank placeholder named after the path's last part.
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
				return File.Exists(file) ? (T)(Object)new TextAsset(File.ReadAllText(file)) : null;
			}
			return Load(path, typeof(T)) as T;
		}

		// The untyped callers load sounds from folders named se or bgm, and textures elsewhere.
		public static Object Load(string path)
		{
			bool sound = Array.IndexOf(path.Split('/'), "se") >= 0 || Array.IndexOf(path.Split('/'), "bgm") >= 0;
			return Load(path, sound ? typeof(AudioClip) : typeof(Texture2D));
		}

		static Object Load(string path, Type type)
		{
			GameObject prefab;
			if (Engine._prefabs.TryGetValue(path, out prefab)) return prefab;
			Object asset;
			string key = type.Name + ":" + path;
			if (_loaded.TryGetValue(key, out asset)) return asset;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Sprite)) asset = new Sprite(name);
			else if (type == typeof(Texture2D)) asset = new Texture2D(1, 1, TextureFormat.RGB24, false) { name = name };
			else if (type == typeof(AudioClip)) asset = new AudioClip(name);
			else return null;
			_loaded[key] = asset;
			return asset;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			Sprite[] sprites;
			return Engine._sprites.TryGetValue(path, out sprites) ? sprites as T[] : new T[0];
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public sealed class Sprite : Object
	{
		// For the host: a sprite has no image here, only its name.
		public Sprite(string name) { this.name = name; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture
	{
		// A 1x1 white PNG: what a blank texture or screenshot encodes to.
		internal static readonly byte[] _blankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public byte[] EncodeToPNG() { return (byte[])_blankPng.Clone(); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public bool allowSceneActivation { get; set; }
	}

	public class WWW
	{
		public float progress { get { return 1f; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine._scene }; }
	}
}
