// The host's scene-building helpers: objects, components with inspector values, NGUI buttons
// wired as the inspector wires them, and the AudioManager's placeholder clips.
using System;
using System.Linq;
using UnityEngine;

public static class SceneKit
{
	/// <summary>The stub web server the inspector URLs point at (STUB_SERVER, else 127.0.0.1:8080).</summary>
	public static string Server = Environment.GetEnvironmentVariable ("STUB_SERVER") ?? "http://127.0.0.1:8080";
	/// <summary>CommonData's inspector flag isDebug (the host's --debug).</summary>
	public static bool Debug;

	public static GameObject Obj (string name, GameObject parent = null, string tag = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject (name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.SetParent (parent.transform, false);
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	public static T Add<T> (this GameObject go, Action<T> inspector = null) where T : Component
	{
		var c = go.AddComponent<T> ();
		if (inspector != null) inspector (c);
		return c;
	}

	/// <summary>An NGUI button (sprite, box, UIButton); with a target, its onClick calls that method.</summary>
	public static GameObject Button (string name, GameObject parent, MonoBehaviour target = null, string method = null, string sprite = null)
	{
		var go = Obj (name, parent);
		go.Add<UISprite> (s => s.spriteName = sprite ?? name);
		go.Add<BoxCollider> ();
		var b = go.Add<UIButton> ();
		if (target != null) b.onClick.Add (new EventDelegate (target, method));
		return go;
	}

	static readonly string[] BGM = { "bgm_top_00", "bgm_battle_00" };
	static readonly string[] SE = {
		"se_button_00", "cv_battle_00", "se_attack_00", "se_attack_01", "se_attack_02", "se_attack_03",
		"se_coin_00", "se_coin_01", "se_slot_00", "se_slot_01", "se_slot_02", "se_slot_03", "se_skill_00",
		"cv_skill_00", "se_skill_01", "se_skill_02", "se_skill_03", "se_skill_04", "se_skill_05", "se_skill_06",
		"se_warp_00", "se_mission_01", "se_mission_02"
	};

	/// <summary>The persistent CommonData object with ResultData and the AudioManager under it.</summary>
	public static GameObject CommonDataObject ()
	{
		var root = Obj ("CommonData", null, "CommonData");
		root.Add<CommonData> (c => {
			c.isDebug = Debug;
			c.CROSSPROMO_URL = Server + "/BunnerCheck.php";
		});
		root.Add<Wrapper> ();
		root.Add<SceneTransitionController> ();
		Obj ("ResultData", root).Add<ResultData> ();
		AudioManagerObject (root);
		return root;
	}

	/// <summary>An AudioManager with a placeholder clip for each name the scripts play.</summary>
	public static AudioManager AudioManagerObject (GameObject parent = null)
	{
		return Obj ("AudioManager", parent).Add<AudioManager> (a => {
			a.BGMList = BGM.Select (n => AudioClip.Create (n, 60f)).ToList ();
			a.SEList = SE.Select (n => AudioClip.Create (n, 0.5f)).ToList ();
		});
	}
}
