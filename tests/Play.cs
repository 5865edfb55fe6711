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
}
