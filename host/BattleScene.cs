// The SlotBattle scene and the SlotReel scene GameManager loads on top of it, holding what the battle
// scripts look up.
using System.Collections.Generic;
using UnityEngine;

public static class BattleScene
{
	/// <summary>The stage: 60 units from x 0 to the goal, on a ground whose top is y 0.</summary>
	const float StageWidth = 60;

	public static void Register ()
	{
		Engine.RegisterScene ("SlotBattle", Build);
		Engine.RegisterScene ("SlotReel", BuildReel);
		// The Resources.Load in BuildUI looks up the NumCounter path registered here, so the
		// prefabs must be registered before either scene is built.
		BattlePrefabs.Register ();
	}

	/// <summary>
	/// Makes an untagged object at its parent's origin, or at the world origin when there is no
	/// parent.
	/// </summary>
	static GameObject Obj (string name, GameObject parent = null) { return SceneKit.Obj (name, parent); }

	static void Build ()
	{
		SceneKit.CommonDataObject ();
		// The main camera stands 3 up and 15 back from the origin, facing the stage.
		var camera = SceneKit.Obj ("Main Camera", null, "MainCamera", 0, 3, -15);
		camera.Add<Camera> ();
		camera.Add<BattleCameraController> ();
		SceneKit.Obj ("EffectCamera").Add<Camera> ().gameObject.Add<EffectCamereController> ();
		Obj ("EffectContainer");
		BuildUI ();
		BuildPopups ();

		var root = Obj ("Root");
		// Each boss entry pairs a mission number with its Type, plus Attribute and Color where
		// given; any field left out keeps its default.
		root.Add<BattleController> (b => b.BossDataList = new List<BossData> {
			new BossData { MissonNum = 8, Type = 3 },
			new BossData { MissonNum = 16, Type = 4 },
			new BossData { MissonNum = 24, Type = 1, Attribute = 2 },
			new BossData { MissonNum = 32, Type = 4, Attribute = 1, Color = 1 },
		});
		root.Add<BattleResourceManager> ();
		root.Add<BattleEffectController> ();
		root.Add<BattleItemController> ();
		root.Add<Pausable> ();
		root.Add<GameManager> ();
		// the stage's box sets the stage rect; rays pass through it
		var stage = Obj ("StageContainer", root);
		stage.layer = LayerMask.NameToLayer ("Ignore Raycast");
		stage.Add<BoxCollider> (c => {
			c.isTrigger = true;
			// Centre x 30 with width 60 spans x 0 to 60, centre y 5 with height 20 spans y -5 to
			// 15, and depth 10 spans z -5 to 5.
			c.center = new Vector3 (StageWidth / 2, 5, 0);
			c.size = new Vector3 (StageWidth, 20, 10);
		});
		Obj ("StartObject", stage);
		// The goal sits at x 60, the far end of the stage box.
		SceneKit.Obj ("GoalObject", stage, null, StageWidth);
		// Centred at x 30 and y -1 with height 2, so its top is at y 0; the width of 80 runs 10
		// past each end of the stage, and the depth is 6.
		SceneKit.Obj ("Ground", stage, "Ground", StageWidth / 2, -1).Add<BoxCollider> (c => c.size = new Vector3 (StageWidth + 20, 2, 6));
		Obj ("CharacterContainer", root);
	}

	static void BuildUI ()
	{
		// the UI stands far from the stage, out of the way of the battle's rays
		var ui = SceneKit.Obj ("BattleUIRoot", null, null, -1000);
		// An orthographic camera for the flat UI.
		Obj ("Camera", ui).Add<Camera> (c => c.orthographic = true);
		Obj ("MissionStart", ui).SetActive (false);
		// One NumCounter prefab is loaded here and given to both the mission counter and the HP
		// counter.
		var numCounter = (GameObject)Resources.Load ("TeamBresources/Battle/NumCounter");
		var mission = Obj ("CurrentMission", ui);
		mission.Add<CurrentMissionController> (c => c.MissionNum = numCounter);
		// Idle loops; the Start trigger plays Start once, and then the animator returns to Idle.
		mission.Add<Animator> (a => a.runtimeAnimatorController = BattlePrefabs.Motions ("Idle", "Start"));
		Obj ("NumA", mission);
		Obj ("NumB", mission);

		var upper = Obj ("UpperUI", ui);
		var progress = Obj ("Progress", upper);
		progress.Add<ProgressController> (p => {
			p.Mater = Engine.Asset (() => Obj ("Mater"));
			p.BossIcon = Engine.Asset (() => BattlePrefabs.Sprite ("BossIcon", "ico_boss"));
		});
		var panel = Obj ("Panel", progress);
		Obj ("MaterContainer", panel);
		Obj ("BossIconContainer", panel);
		var hp = Obj ("HP", upper);
		var clip = Obj ("ClipMask", hp);
		Obj ("gauge", clip);
		BattlePrefabs.Particles ("HeartParticle", clip);
		Obj ("HpCount", hp).Add<HpCountController> (h => h.counter = numCounter);
		SceneKit.Button ("PauseButton", upper).Add<ClosedButtonClickListener> ();

		Obj ("DamegeCounterContainer", ui).Add<DamageCounterController> ();
		var touch = Obj ("TouchArea", ui);
		touch.Add<BoxCollider> ();
		touch.Add<TouchAreaController> (t => t.TargetCarsor = Engine.Asset (() => {
			var cursor = Obj ("TargetCursor");
			cursor.Add<TargetCursorController> ();
			return cursor;
		}));

		// CutInEffect wakes before CoinText, whose first count plays its coin effect
		var cutIn = Obj ("CutInEffect", ui);
		cutIn.Add<CutInEffect> ();
		// Each chance banner idles in a loop until its Chance trigger plays once and returns it to
		// Idle.
		foreach (var name in new[] { "WindChance", "AquaChance", "FlameChance", "7Chance" })
			Obj (name, cutIn).Add<Animator> (a => a.runtimeAnimatorController = BattlePrefabs.Motions ("Idle", "Chance"));
		BattlePrefabs.Particles ("GetCoin", cutIn);
		var coin = Obj ("Coin", ui);
		Obj ("CoinNumPosition", coin);
		coin.Add<CoinText> ();

		var tutorial = Obj ("TutorialUIPanel", ui);
		tutorial.Add<BoxCollider> ();
		// The tutorial's view and skill mask are children of the panel, which also gets a box
		// collider.
		tutorial.Add<TutorialUIPanel> (t => {
			t.view = Obj ("TutorialView", tutorial);
			t.skillMask = Obj ("SkillMask", tutorial);
		});
		var text = Obj ("TutorialTextPanel", ui);
		text.Add<TutorialTextPanel> (t => t.view = Obj ("TutorialText", text));
	}

	/// <summary>The objects PopupUIRoot's Start looks up and their buttons; the back key's controller,
	/// out of the paused Root.</summary>
	static void BuildPopups ()
	{
		// Tagged PopupRoot and placed at x -2000, away from both the stage and the battle UI.
		var popups = SceneKit.Obj ("PopupUIRoot", null, "PopupRoot", -2000);
		// This PopupUIRoot receives the pause and confirm buttons' clicks by method name.
		var root = popups.Add<PopupUIRoot> ();
		popups.Add<BackButtonController> ();
		var howto = BattlePrefabs.Sprite ("HowtoPlayPopup", "img_howto_01", popups);
		SceneKit.Button ("CloseButton", howto).Add<CloseHowtoButtonListener> ();
		var result = Obj ("ResultPopup", popups);
		BattlePrefabs.Sprite ("tipsText", null, result);
		BattlePrefabs.Sprite ("ScoreLabel", "ico_bg_score", result);
		BattlePrefabs.Particles ("NewRecordEffect", result);
		Obj ("MIssionNumPosition", result);
		SceneKit.Button ("ShareButton", result).Add<SocialConnectorButtonListener> ();
		SceneKit.Button ("StandByButton", result).Add<GoStandByButtonListener> ();
		SceneKit.Button ("RetryButton", result).Add<GoStageByButtonListener> ();
		Obj ("GameOver", popups);
		var pause = Obj ("PausePopup", popups);
		// The pause popup scales from a vertical scale of 0.1 over 0.2 seconds.
		pause.Add<TweenScale> (t => { t.from = new Vector3 (1, 0.1f, 1); t.duration = 0.2f; });
		pause.Add<PlayTweenOnEnabled> ();
		var pausing = Obj ("Pausing", pause);
		Obj ("MIssionNumPositionPause", pausing);
		SceneKit.Button ("ResumeButton", pausing, root, "Resume");
		SceneKit.Button ("HowtoButton", pausing, root, "OpenHowto");
		// Retire only opens the Confirm group; the Yes button below is the one that calls Retire.
		SceneKit.Button ("RetireButton", pausing, root, "ConfirmPopup");
		var confirm = Obj ("Confirm", pause);
		SceneKit.Button ("YesButton", confirm, root, "Retire");
		SceneKit.Button ("NoButton", confirm, root, "ConfirmCancel");
		Obj ("MissionNum", popups).Add<MissionNum> ();
		Obj ("ResultNum", popups).Add<ResultNum> ();
	}

	static void BuildReel ()
	{
		var reel = Obj ("SlotReel");
		reel.Add<Pausable> ();
		reel.Add<SlotMachine> ();
		// the reel: five symbols 150 apart, turning
		reel.Add<SolreLix.SlotGame.SlotReel> (r => { r.symbolHeight = 150; r.speed = 600; });
		// Symbol i sits at y = 150·i − 300, so the five symbols sit at -300, -150, 0, 150 and 300,
		// spaced by the reel's symbolHeight of 150.
		for (int i = 0; i < 5; i++) SceneKit.Obj ("Symbol" + i, reel, null, 0, 150 * i - 300).Add<SolreLix.SlotGame.SlotSymbol> ();
		var skills = Obj ("SkillList", reel);
		skills.Add<SkillList> ();
		skills.Add<Animator> (a => a.runtimeAnimatorController = BattlePrefabs.Motions ("Idle", "GetSkillFrame", "FailedSkillFrame"));
		// Six skill slots, skill_0 to skill_5, under SkillList.
		for (int i = 0; i < 6; i++) Obj ("skill_" + i, skills).Add<Slot> ();
		var body = BattlePrefabs.Sprite ("SlotBodyLine", null, reel);
		// RGB 85, 255, 204 on the 0–255 scale, given as fractions of 1.
		body.GetComponent<UISprite> ().color = new Color (85 / 255f, 1, 204 / 255f);
		body.Add<SlotBodyLine> ();
		foreach (var name in new[] { "FireStoneSprite", "WaterStoneSprite", "WindStoneSprite", "HeartStoneSprite" })
			SceneKit.Button (name, reel).Add<PanelChangeDebugButton> ();
		// These two skill buttons exist only when the host runs with --debug.
		if (SceneKit.Debug) foreach (var name in new[] { "GAfire", "GAWind" }) BattlePrefabs.SkillButton (name, reel);

		var tap = Obj ("TapEffect", reel);
		tap.Add<TapEffect> ();
		// Makes one thunder particle object for each suffix, including the plain one with an empty
		// suffix, so there are seven.
		foreach (var name in new[] { "", "_Red", "_Blue", "_Green", "_Buff", "_Heal", "_Rainbow" }) BattlePrefabs.Particles ("30_B_eff_thunder" + name, tap);
		BattlePrefabs.Particles ("30_B_eff_slot_flash", tap);
		var tapSkill = Obj ("TapSkill", tap);
		BattlePrefabs.Particles ("Stars", tapSkill);
		BattlePrefabs.Particles ("CircleWaveVertical", tapSkill);
		var maker = Obj ("MakerIcon", reel);
		maker.Add<MakerIcon> ();
		Obj ("TapIcon", maker).SetActive (false);
		var lines = Obj ("HighlightLine", reel);
		lines.Add<HighlightLine> ();
		for (int i = 0; i < 4; i++) Obj ("Line" + i, lines).Add<LineRenderer> ();
		SlotGameStandIn.Build (reel);
	}
}
