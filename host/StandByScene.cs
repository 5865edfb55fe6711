// The StandBy scene, holding what the StandBy scripts look up.
using UnityEngine;

/// <summary>
/// Registers the "StandBy" scene. Its build makes CommonData, a back-button controller, HowtoRoot,
/// and a UI Root that carries StageSelect, a UI camera and a go-stage button. It also makes a
/// how-to popup, which StageSelect holds, with next, previous and close buttons, four pages laid
/// out on a grid and four page marks.
/// </summary>
public static class StandByScene
{
	public static void Register ()
	{
		Engine.RegisterScene ("StandBy", Build);
	}

	static void Build ()
	{
		SceneKit.CommonDataObject ();
		SceneKit.Obj ("StandByManager").Add<BackButtonController> ();
		SceneKit.Obj ("HowtoRoot", null, "HowtoRoot").Add<HowtoRoot> ();

		var ui = SceneKit.Obj ("UI Root");
		var stage = ui.Add<StageSelect> ();
		SceneKit.Obj ("Camera", ui).Add<UICamera> ();
		SceneKit.Button ("GoStageButton", ui).Add<GoStageByButtonListener> ();

		var popup = SceneKit.Obj ("HowtoPlayPopup", ui);
		var howto = popup.Add<HowtoPlayController> ();
		stage.HowtoPlayPopup = popup;
		SceneKit.Button ("NextButton", popup, howto, "OnClickedNextButton");
		SceneKit.Button ("PreviewButton", popup, howto, "OnClickedPreviewButton");
		SceneKit.Button ("CloseButton", popup, howto, "Close");
		var grid = SceneKit.Obj ("Grid", SceneKit.Obj ("Scroll View", popup).Add<UIScrollView> ().gameObject);
		// A cell width of 1080 matches the pages' spacing below, which places them at x 0, 1080,
		// 2160 and 3240.
		grid.Add<UIGrid> (g => g.cellWidth = 1080);
		grid.Add<UICenterOnChild> ();
		for (int i = 1; i <= 4; i++) SceneKit.Obj ("HotoPlayList" + i, grid, null, 1080 * (i - 1)).Add<UISprite> (s => s.spriteName = "img_howto_0" + i);
		var marks = SceneKit.Obj ("HowtoPlayMark", popup);
		marks.Add<HowtoPlayMarkController> ();
		// Each mark holds an on-circle sprite, and the marks are placed at x 40, 80, 120 and 160.
		for (int i = 1; i <= 4; i++) SceneKit.Obj ("CircleIconOn", SceneKit.Obj ("ActiveMark" + i, marks, null, 40 * i)).Add<UISprite> (s => s.spriteName = "ico_circle_on");

		// The how-to button shows the popup, then opens it, as its NGUI components are ordered.
		var button = SceneKit.Obj ("HowtoButton", ui);
		button.Add<UISprite> (s => s.spriteName = "btn_howto");
		button.Add<BoxCollider> ();
		button.Add<UIButtonActivate> (a => a.target = popup);
		button.Add<UIButton> ().onClick.Add (new EventDelegate (howto, "Open"));
	}
}
