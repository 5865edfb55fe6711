using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Starts a scene as the host does: a fresh engine, a temporary persistentDataPath, the
/// stub web server on a free port of 127.0.0.1 and the host's builders.</summary>
public static class Play
{
	static StubWebServer server;
	/// <summary>The lines logged since the last Start.</summary>
	public static readonly System.Collections.Generic.List<string> Logs = new System.Collections.Generic.List<string> ();
	static Play () { Debug.Logged += line => Logs.Add (line); }
	public static StubWebServer Server { get { return server ?? (server = new StubWebServer (0, StubWebServer.DefaultRoot ())); } }

	public static void Start (string scene, bool debug = false, string server = null)
	{
		Engine.Reset ();
		Logs.Clear ();
		Application.persistentDataPath = Path.Combine (Path.GetTempPath (), "player-" + Guid.NewGuid ().ToString ("N"));
		SceneKit.Server = server ?? "http://127.0.0.1:" + Server.Port;
		SceneKit.Debug = debug;
		Program.RegisterAll ();
		Application.LoadLevel (scene);
	}

	public static void Wait (float seconds) { Engine.Run (seconds); }

	public static GameObject Find (string path)
	{
		var go = GameObject.Find (path);
		Assert.True (go != null, "no active object at " + path);
		return go;
	}

	public static void Click (string path) { var go = Find (path); Engine.Step (() => UICamera.Click (go, Vector2.zero)); }

	public static void Key () { Input.PressKey (KeyCode.Escape); Engine.Step (); }

	/// <summary>Runs frames until done holds, for at most that much game time.</summary>
	public static void Until (Func<bool> done, float seconds = 10)
	{
		for (int i = 0; i < seconds * 60 && !done (); i++) Engine.Step ();
		Assert.True (done (), "not within " + seconds + " s");
	}

	public static BattleController Battle { get { return GameObject.Find ("/Root").GetComponent<BattleController> (); } }

	/// <summary>A new battle (random seed 1), the tutorial cleared unless asked; the spawned characters started.</summary>
	public static BattleController StartBattle (bool debug = false, bool tutorialCleared = true)
	{
		UnityEngine.Random.InitState (1);
		Start ("SlotBattle", debug);
		if (tutorialCleared) ResultData.Instance.SetTutorialCleaed (true);
		Wait (0.05f);
		return Battle;
	}

	/// <summary>The sprite names under path, in order.</summary>
	public static string Sprites (string path) { return string.Join (" ", System.Linq.Enumerable.Select (Find (path).GetComponentsInChildren<UISprite> (), s => s.spriteName)); }
}
