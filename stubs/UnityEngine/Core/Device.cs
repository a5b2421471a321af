// Stand-in for Unity's Time, Input, Screen, Application and Debug (the engine is not on this machine).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static double _time;

		/// <summary>
		/// Fixed at 1/60 s; Unity measures the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		/// <summary>
		/// Grows only by deltaTime at the end of each Engine.Frame, not by wall-clock time as in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)_time; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	// Set by the host (Engine.SetTouch / SetMouse) for one frame.
	public static class Input
	{
		internal static Touch[] _touches = new Touch[0];
		internal static bool _mouseDown, _mouseUp;

		public static int touchCount { get { return _touches.Length; } }
		public static Touch GetTouch(int index) { return _touches[index]; }
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && _mouseUp; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values; Unity reports the real screen.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static float dpi { get { return 160f; } }
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static bool isShowingSplashScreen { get { return false; } }
		public static bool HasProLicense() { return false; }

		public static void LoadLevel(string name) { Engine._pendingScene = name; }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return new AsyncOperation();
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityEngineStandIn");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Only prints the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("open url " + url); }

		// No screen is drawn: writes a blank image.
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, Texture2D._blankPng);
			Engine.Print("screenshot " + path);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log: " + message); }
		public static void LogWarning(object message) { Engine.Print("warning: " + message); }
		public static void LogError(object message) { Engine.Print("error: " + message); }
	}
}
