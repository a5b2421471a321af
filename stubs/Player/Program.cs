// Stand-in for the Unity player: starts at Logo, then carries out the commands read from standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;
using NativeAlert;

public static class Commands
{
	public static void Main()
	{
		Scenes.RegisterAll();
		Engine.LoadScene("Logo");
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
	}

	// Carries out one command line (see README). An exception from the game is printed, as Unity logs it.
	public static void Run(string line)
	{
		Action act;
		try { act = Parse(line.Trim()); }
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			Engine.Print("player: cannot " + line);
			return;
		}
		try { act(); }
		catch (Exception e) { Engine.Print("exception: " + e.GetType().Name + ": " + e.Message); }
	}

	static Action Parse(string line)
	{
		int space = line.IndexOf(' ');
		string cmd = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
		string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (cmd)
		{
			case "": return () => { };
			case "scene": return () => Engine.LoadScene(arg);
			case "wait":
				// Seconds become whole frames at a fixed 60 a second: wait 0.5 runs 30 frames and
				// wait 0.001 runs none, whereas the Unity player's frame rate varies.
				int frames = (int)Math.Round(Num(arg) * 60);
				return () => { for (int i = 0; i < frames; i++) Engine.Frame(); };
			case "tap": return Then(() => Tap(arg));
			case "send":
				string path = arg.Substring(0, arg.LastIndexOf(' ')), method = a[a.Length - 1];
				return Then(() => { GameObject go = Find(path); if (go) go.SendMessage(method); });
			case "press": return Then(() => Pointer(arg, ExecuteEvents.pointerDownHandler));
			case "release": return Then(() => Pointer(arg, ExecuteEvents.pointerUpHandler));
			case "touch":
				TouchPhase phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), a[0], true);
				float x = Num(a[1]), y = Num(a[2]);
				return () => Touch(phase, x, y);
			case "flick":
				float x0 = Num(a[0]), y0 = Num(a[1]), x1 = Num(a[2]), y1 = Num(a[3]);
				return () => Flick(x0, y0, x1, y1);
			case "drag":
				string dragged = string.Join(" ", a, 0, a.Length - 2);
				float dx = Num(a[a.Length - 2]), dy = Num(a[a.Length - 1]);
				return () => Drag(dragged, dx, dy);
			case "pause": return () => Engine.SendApplicationPause(true);
			case "resume": return Then(() => Engine.SendApplicationPause(false));
			case "gui": return Then(() => GUI.Click(arg));
			case "alert": return Then(() => AndroidNativeAlert.Answer(arg));
			case "ad":
				if (arg == "NotReady") return () => Advertisement.ready = false;
				ShowResult result = (ShowResult)Enum.Parse(typeof(ShowResult), arg, true);
				return () => { Advertisement.ready = true; Advertisement.nextResult = result; };
			case "show": return () => Show(arg);
		}
		return () => Engine.Print("player: unknown command " + line);
	}

	// The action, then one frame.
	static Action Then(Action act)
	{
		return () => { try { act(); } finally { Engine.Frame(); } };
	}

	static string Dec(float f)
	{
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// The object at path, active or not; unlike GameObject.Find it makes nothing.
	static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		GameObject go = Array.Find(Engine.Roots(), r => r.name == names[0]);
		for (int i = 1; i < names.Length && go; i++)
		{
			GameObject parent = go;
			go = null;
			foreach (Transform child in parent.transform)
				if (child.name == names[i]) { go = child.gameObject; break; }
		}
		if (!go) Engine.Print("player: no object " + path);
		return go;
	}

	static void Tap(string path)
	{
		GameObject go = Find(path);
		if (!go) return;
		Button button = Engine.Has<Button>(go);
		// The click is invoked directly once the button is active and interactable. Unity's
		// EventSystem would raycast first, so a button under another UI object cannot be clicked
		// there but can be here.
		if (button == null) Engine.Print("player: " + path + " has no button");
		else if (!go.activeInHierarchy) Engine.Print("player: " + path + " not active");
		else if (!button.interactable) Engine.Print("player: " + path + " not interactable");
		else button.onClick.Invoke();
	}

	static void Pointer<T>(string path, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
	{
		GameObject go = Find(path);
		// The event goes straight to the object at path with no raycast, whereas Unity's
		// EventSystem sends it to whatever lies under the pointer.
		if (go) ExecuteEvents.Execute(go, new PointerEventData(null), handler);
	}

	static void Touch(TouchPhase phase, float x, float y)
	{
		Engine.SetTouch(phase, new Vector2(x, y));
		Engine.SetMouse(new Vector3(x, y, 0), phase == TouchPhase.Began, phase == TouchPhase.Ended);
		Engine.Frame();
	}

	// Began, three moved frames, ended: quick and long enough for TouchManager to take it as a flick.
	static void Flick(float x0, float y0, float x1, float y1)
	{
		Touch(TouchPhase.Began, x0, y0);
		for (int i = 1; i <= 3; i++) Touch(TouchPhase.Moved, x0 + (x1 - x0) * i / 3, y0 + (y1 - y0) * i / 3);
		Touch(TouchPhase.Ended, x1, y1);
	}

	// One finger drags the object at path (a scroll view's content, which ScrollRect moves under the finger) by dx, dy,
	// 10 pixels a frame: too slow for TouchManager to take it as a flick.
	static void Drag(string path, float dx, float dy)
	{
		GameObject go = Find(path);
		if (!go) return;
		RectTransform rt = (RectTransform)go.transform;
		int frames = Math.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(dx), Math.Abs(dy)) / 10));
		float x = Screen.width / 2, y = 100;
		Touch(TouchPhase.Began, x, y);
		for (int i = 1; i <= frames; i++)
		{
			rt.anchoredPosition += new Vector2(dx, dy) / frames;
			Touch(TouchPhase.Moved, x + dx * i / frames, y + dy * i / frames);
		}
		Touch(TouchPhase.Ended, x + dx, y + dy);
	}

	static void Show(string path)
	{
		if (path == "")
			foreach (GameObject root in Engine.Roots()) Show(root, 0);
		else
		{
			GameObject go = Find(path);
			if (go && !go.activeInHierarchy) Engine.Print("player: " + path + " not active");
			else if (go) Show(go, 0);
		}
	}

	static void Show(GameObject go, int depth)
	{
		if (!go.activeSelf) return;
		string line = new string(' ', 2 * depth) + go.name;
		Text text = Engine.Has<Text>(go);
		if (text != null) line += " text=\"" + text.text.Replace("\n", "\\n") + "\"";
		Image image = Engine.Has<Image>(go);
		if (image != null && image.sprite) line += " sprite=" + image.sprite.name;
		Graphic graphic = (Graphic)text ?? image;
		if (graphic != null && !graphic.color.Equals(Color.white))
			line += " color=" + Dec(graphic.color.r) + "," + Dec(graphic.color.g) + "," + Dec(graphic.color.b) + "," + Dec(graphic.color.a);
		foreach (AudioSource source in go.GetComponents<AudioSource>())
			line += " audio=" + (source.clip ? source.clip.name : "none") + (source.isPlaying ? " playing" : " stopped") + " volume=" + Dec(source.volume);
		Button button = Engine.Has<Button>(go);
		if (button != null) line += " button=" + (button.interactable ? "on" : "off");
		Engine.Print(line);
		foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
	}
}
