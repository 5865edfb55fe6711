// The Samples scene: the first commit's sample and helper components with what they look up.
using UnityEngine;

public static class SamplesScene
{
	public static void Register () { Engine.RegisterScene ("Samples", Build); }

	static void Build ()
	{
		SceneKit.Obj ("TestHTTP").Add<Wrapper> ().gameObject.Add<TestHTTP> ();
		var player = SceneKit.Obj ("Player", null, "Player").Add<CharacterStatusManager> (s => s.HP = s.MAX_HP = 100);
		SceneKit.Obj ("CountDown").Add<CountDownCoroutineRx> (c => c.player = player);
		var ui = SceneKit.Obj ("UI Root");
		var web = SceneKit.Obj ("WebviewSample", ui).Add<WebviewSample> ();
		SceneKit.Button ("OpenButton", ui, web, "OpenURL");
		SceneKit.Button ("CloseButton", ui, web, "Close");
		// switched off in the inspector: its Start would take fall-through from the catcher
		SceneKit.Obj ("CustomUI", ui).Add<CustomUI> (c => c.enabled = false);
		SceneKit.Obj ("FallThroughCatcher", ui).Add<NGUIFallThroughCatcher> ();
	}
}
