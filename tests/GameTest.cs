// Shared start of every test: a fresh engine, save folder and game state, the player's scenes and commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	static bool _registered;
	protected readonly List<string> Lines = new List<string>();
	protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "sharpen-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveDir);
		Engine.Output = Lines.Add;
		Engine.Reset();
		if (!_registered) { Scenes.RegisterAll(); _registered = true; }
		GameManager.sharedInstance = new GameManager();
		MainGameDirector.debugMenu = false;
		Advertisement.nextResult = ShowResult.Finished;
		Advertisement.ready = true;
	}

	public void Dispose()
	{
		Engine.Reset();
		Engine.Output = Console.WriteLine;
		if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
	}

	protected static GameManager Gm { get { return GameManager.sharedInstance; } }

	// Runs player commands (README) and gives back what they printed.
	protected string Run(params string[] commands)
	{
		int from = Lines.Count;
		foreach (string c in commands) Commands.Run(c);
		return string.Join("\n", Lines.Skip(from));
	}

	// A saved game as a first launch leaves it, then the scene: the prologue read unless told otherwise.
	protected void StartAt(string scene, bool prologueRead = true)
	{
		Gm.uData.item = ItemController.InitData();
		Gm.uData.stage = ReadStageInfo.InitData();
		Gm.uData.scenario = ReadScenarioInfo.InitData();
		GameManager.InitData();
		Gm.uData.scenario[0].isRead = prologueRead;
		DataManager.SaveData();
		Run("scene " + scene, "wait 1.5");
	}

	protected bool Active(string path)
	{
		return Run("show " + path).Length > 0 && !Lines.Last().StartsWith("player:");
	}

	protected string Text(string path)
	{
		return GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;
	}

	protected string Scene { get { return Lines.LastOrDefault(l => l.StartsWith("scene "))?.Substring(6); } }
}
