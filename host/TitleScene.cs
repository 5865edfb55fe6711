// The Title scene and its prefabs, holding what the Title scripts look up.
using UnityEngine;

public static class TitleScene
{
	/// <summary>
	/// Register only hands the builder and two asset factories to Engine; each factory makes a new
	/// object every time it runs, and nothing in the scene is built here.
	/// </summary>
	public static void Register ()
	{
		Engine.RegisterScene ("Title", Build);
		Engine.RegisterAsset ("TeamBresources/Prefab/CrossPromoGame", () => SceneKit.Button ("CrossPromoGame", null, null, null, "bnr_default"));
		Engine.RegisterAsset ("Prefab/FlurryManager/FlurryManager", () => {
			var go = SceneKit.Obj ("FlurryManager");
			go.Add<FlurryManager> ();
			return go;
		});
	}

	/// <summary>
	/// Parents are made before their children because each child is given its parent. TitleUIRoot
	/// is added before the buttons that name it with a method, so that target exists when they are
	/// made.
	/// </summary>
	static void Build ()
	{
		SceneKit.CommonDataObject ();
		var manager = SceneKit.Obj ("TopManager");
		manager.Add<TopManager> ();
		manager.Add<AddFlurryManager> ();
		manager.Add<BackButtonController> ();
		SceneKit.Obj ("GooglePlayGamesServicesTest").Add<GooglePlayGamesServicesTest> ();

		var ui = SceneKit.Obj ("UI Root");
		var title = ui.Add<TitleUIRoot> ();
		SceneKit.Obj ("TitleCamera", ui).Add<UICamera> ();
		SceneKit.Button ("StartButton", ui).Add<StartButtonClickListener> ();
		SceneKit.Button ("CrossPromoButton", ui, title, "OpenCrossPromo");
		SceneKit.Button ("CrossPromoBanner", ui).Add<CrossPromoClickedListener> ();
		SceneKit.Button ("PrivacyPolicyButton", ui, title, "OpenPrivacyPolicy");
		SceneKit.Button ("LoginButton", ui, null, null, "btn_top_login").Add<GPGSLogoutButton> ();

		// Both popups have children named Grid and CloseButton, so a name lookup such as FindDeep
		// must start at the popup; started from UI Root, it returns whichever comes first.
		var promo = SceneKit.Obj ("CrossPromoAppList", ui);
		SceneKit.Obj ("Grid", promo).Add<UIGrid> ();
		SceneKit.Button ("CloseButton", promo, title, "CloseCrossPromo");

		var privacy = SceneKit.Obj ("PrivacyPolicyPopup", ui);
		SceneKit.Obj ("Grid", privacy).Add<UIGrid> ();
		SceneKit.Obj ("NetworkError", privacy).Add<UISprite> (s => s.spriteName = "txt_network_error");
		SceneKit.Button ("CloseButton", privacy, title, "ClosePrivacyPolicy");

		var quit = SceneKit.Obj ("GameQuit", ui, null, -1300);
		var quitController = quit.Add<GameQuitController> ();
		SceneKit.Button ("YesButton", quit, quitController, "GameQuitYesOnClick");
		SceneKit.Button ("NoButton", quit, quitController, "GameQuitNoOnClick");
	}
}
