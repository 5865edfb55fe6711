// The host: registers the scenes and prefabs the engine would load from its assets, plays the
// named scene and reads typed commands (click, drag, press, key, wait, dump, quit), one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	/// <summary>Registers every scene class of the host (a static class named *Scene with Register()).</summary>
	public static void RegisterAll ()
	{
		LayerMask.Define ("Damage (Player)", "Damage (Enemy)");
		foreach (var type in typeof(Program).Assembly.GetTypes ().Where (t => t.Name.EndsWith ("Scene")).OrderBy (t => t.Name)) {
			var register = type.GetMethod ("Register", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
			if (register != null) register.Invoke (null, null);
		}
	}

	public static int Main (string[] args)
	{
		Console.OutputEncoding = new UTF8Encoding (false);
		SceneKit.Debug = args.Contains ("--debug");
		// the device's language: LANG's when it names one (en_US.UTF-8: English), else Japanese
		SystemLanguage language;
		try {
			if (Enum.TryParse (new CultureInfo ((Environment.GetEnvironmentVariable ("LANG") ?? "").Split ('_', '.') [0]).EnglishName, out language)) Application.systemLanguage = language;
		} catch (ArgumentException) {
		}
		RegisterAll ();
		Application.LoadLevel (args.FirstOrDefault (a => !a.StartsWith ("--")) ?? "Title");
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine ()) != null) {
			if (!Command (line.Trim ())) break;
		}
		PlayerPrefs.Save ();
		return 0;
	}

	/// <summary>Runs one typed command; false for quit.</summary>
	public static bool Command (string line)
	{
		var parts = line.Split (new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts [1].Trim () : "";
		switch (parts [0]) {
		case "":
			break;
		case "click":
		case "drag":
			Touch (parts [0], arg);
			break;
		case "press":
			GUI.Press (arg);
			Engine.Step ();
			break;
		case "key":
			if (arg != "escape") { Console.WriteLine ("Unknown key: " + arg); break; }
			Input.PressKey (KeyCode.Escape);
			Engine.Step ();
			break;
		case "wait":
			float seconds;
			if (float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Engine.Run (seconds);
			else Console.WriteLine ("wait needs seconds");
			break;
		case "dump":
			foreach (var root in arg == "" ? Engine.Roots : new[] { GameObject.Find (arg) })
				if (root == null) Console.WriteLine ("No active object at " + arg);
				else Dump (root.transform, 0);
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine ("Commands: click [PATH] [X Y] | drag [PATH] DX DY | press LABEL | key escape | wait SECONDS | dump [PATH] | quit");
			break;
		}
		return true;
	}

	/// <summary>A click or drag on the active object at PATH, or, with no path, on nothing (fall-through).</summary>
	static void Touch (string command, string arg)
	{
		var words = arg.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float x = 0, y = 0;
		string path = arg;
		bool xy = words.Length >= 2 && float.TryParse (words [words.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse (words [words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
		if (xy) path = string.Join (" ", words.Take (words.Length - 2).ToArray ());
		if (command == "drag" && !xy) { Console.WriteLine ("drag needs DX DY"); return; }
		var go = path == "" ? null : GameObject.Find (path);
		if (path != "" && go == null) { Console.WriteLine ("No active object at " + path); return; }
		if (command == "drag") Engine.Step (() => UICamera.Drag (go, new Vector2 (x, y)));
		else Engine.Step (() => UICamera.Click (go, new Vector2 (x, y)));
	}

	/// <summary>One line an object: name, inactive mark, sprite, text, what is switched off or playing and an Animator's state.</summary>
	public static void Dump (Transform t, int depth)
	{
		var sb = new StringBuilder (new string (' ', depth * 2) + t.name);
		if (!t.gameObject.activeSelf) sb.Append (" (inactive)");
		foreach (var c in t.GetComponents<Component> ()) {
			var sprite = c as UISprite;
			if (sprite != null) sb.Append (" sprite=" + sprite.spriteName);
			var label = c as UILabel;
			if (label != null) sb.Append (" text=\"" + label.text + "\"");
			var text = c as UnityEngine.UI.Text;
			if (text != null) sb.Append (" text=\"" + text.text.Replace ("\n", "\\n") + "\"");
			var b = c as Behaviour;
			if (b != null && !b.enabled) sb.Append (" [" + c.GetType ().Name + " off]");
			var audio = c as AudioSource;
			if (audio != null && audio.isPlaying) sb.Append (" playing=" + audio.clip.name);
			var ps = c as ParticleSystem;
			if (ps != null && ps.isPlaying) sb.Append (" [particles playing]");
			var animator = c as Animator;
			if (animator != null && animator.enabled) {
				var state = animator.GetCurrentAnimatorStateInfo (0);
				var controller = animator.runtimeAnimatorController;
				while (controller is AnimatorOverrideController) controller = ((AnimatorOverrideController)controller).runtimeAnimatorController;
				var name = controller == null ? null : controller.states.Select (s => s.name).FirstOrDefault (state.IsName);
				if (name != null) sb.Append (" [Animator " + name + "]");
			}
		}
		if (t.localPosition != Vector3.zero) sb.Append (" at " + t.localPosition);
		Console.WriteLine (sb);
		foreach (Transform child in t) Dump (child, depth + 1);
	}
}
