// The Lorroren library's GetText example scene: the LoggerText the example writes to and its back button.
using UnityEngine;

public static class GetTextHostScene
{
	public static void Register () { Engine.RegisterScene ("GetTextExampleScene", Build); }

	static void Build ()
	{
		var example = SceneKit.Obj ("GetTextExampleScene").Add<GetTextExampleScene> ();
		var canvas = SceneKit.Obj ("Canvas");
		SceneKit.Obj ("LoggerText", canvas).Add<UnityEngine.UI.Text> ();
		SceneKit.Button ("BackButton", canvas, example, "BackButton_OnClicked");
	}
}
