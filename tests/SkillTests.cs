/*
 * Plays the battle scene through its UI and checks the skill slot machine: dropped stones being
 * marked and collected, skill icons stacking into six slots, firing one skill or a whole kind,
 * passive buffs and how long they last, attribute weaknesses, pooled attack objects and coin
 * rules. Each test starts its own battle through Start and then mostly works through the helpers.
 * Foe makes every enemy sturdy and waits until the player targets enemy1. Give presses a kind's
 * button and returns the new icon, and Click presses an icon inside one frame. Slots, InState and
 * Playing read state back for the asserts, and the exact damage figures rely on Foe's settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTests
{
	static CharacterStatusManager Status (GameObject go) { return go.GetComponent<CharacterStatusManager> (); }
	/// <summary>
	/// The player's status, which the buff, HP and critical asserts read and write.
	/// </summary>
	static CharacterStatusManager Hero { get { return Status (Play.Battle.player); } }
	/// <summary>
	/// The colour the body line settles on after the 7 stone's blinking ends; unknown item ids
	/// leave it unchanged.
	/// </summary>
	static readonly Color LineColour = new Color (85 / 255f, 1, 204 / 255f);

	/// <summary>A new battle (random seed 1) with the tutorial cleared; the spawned characters started.</summary>
	static void Start (bool debug = false)
	{
		Play.StartBattle (debug);
	}

	/// <summary>The first enemy, once the player fights it; normal hits do no enemy harm, so only skills count.</summary>
	static GameObject Foe (int attribute = 0)
	{
		// Every enemy gets the same HP, defence and attribute, so a skill's damage is read as
		// 10000 minus the enemy's HP, whichever enemy it hits.
		foreach (var e in GameObject.FindGameObjectsWithTag ("Enemy")) {
			Status (e).HP = 10000;
			Status (e).DEFENCE = 1000;
			Status (e).ATTRIBUTE = attribute;
		}
		// With the hero's CRITICAL at 0, the asserted damage figures stay exact.
		Hero.CRITICAL = 0;
		var enemy = GameObject.Find ("enemy1");
		// Waits up to 10 s for the player's mover to target enemy1, since the callers measure
		// damage on that enemy.
		Play.Until (() => Play.Battle.player.GetComponent<CharacterMoveController> ().AttackTarget == enemy, 10);
		return enemy;
	}

	/// <summary>The icon of that name ("fire_1": the second fire) put on the stack by the slot game's button for its kind.</summary>
	static GameObject Give (string name)
	{
		// "fire_1".Split('_')[0] is "fire", so the click goes to the button
		// SlotReel/SlotGame/fire.
		UICamera.Click (Play.Find ("SlotReel/SlotGame/" + name.Split ('_') [0]), Vector2.zero);
		// Single throws unless exactly one icon on the stack has that name, so a name can't be
		// given twice while its icon is still there.
		return SkillList.Instance.GetComponentsInChildren<Skill> ().Single (s => s.name == name).gameObject;
	}

	/// <summary>
	/// The click runs inside one engine step, so its effects are visible when Click returns.
	/// </summary>
	static void Click (GameObject go) { Engine.Step (() => UICamera.Click (go, Vector2.zero)); }

	/// <summary>
	/// Only animator layer 0 is checked.
	/// </summary>
	static bool InState (GameObject go, string state) { return go.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName (state); }

	/// <summary>The icons in the slots skill_0 to skill_5 ("-" for a free one).</summary>
	static string Slots ()
	{
		// Slots 0 to 5 in order, each named by its first Skill child; "-" when
		// GetComponentInChildren finds none.
		return string.Join (" ", Enumerable.Range (0, 6).Select (i => Play.Find ("SlotReel/SkillList/skill_" + i).GetComponentInChildren<Skill> ()).Select (s => s ? s.name : "-"));
	}

	/// <summary>
	/// True while any AudioSource on the audio manager is playing a clip of that name.
	/// </summary>
	static bool Playing (string clip) { return AudioManager.Instance.GetComponents<AudioSource> ().Any (s => s.isPlaying && s.clip.name == clip); }

	[Fact]
	public void ADroppedStoneIsMarkedAndCollectedAndTheLineBlinksSlowMediumFast ()
	{
		Start ();
		var enemy = GameObject.Find ("enemy1");
		// At 1 HP the enemy dies at the first hit and drops exactly one item, which the wait below
		// counts.
		Status (enemy).HP = 1;
		Status (enemy).DROP_ITEM = 4; // a 7 stone: the special panel, 15 s
		Play.Until (() => GameObject.FindGameObjectsWithTag ("Item").Length == 1, 10);
		var stone = GameObject.FindGameObjectWithTag ("Item");
		Play.Wait (0.8f);
		var marker = UnityEngine.Object.FindObjectOfType<GetItemCursorController> ();
		Assert.Same (stone, marker.Target);
		// Moving the stone one unit left checks that the marker follows it, mapped from the main
		// camera's viewport into the UI camera's world space with z flattened to 0.
		stone.transform.position += Vector3.left;
		Engine.Step ();
		var over = marker.uiCamera.ViewportToWorldPoint (Camera.main.WorldToViewportPoint (stone.transform.position));
		Assert.Equal (new Vector3 (over.x, over.y, 0), marker.transform.position);

		Play.Until (() => Play.Battle.NowState == BattleController.BattleState.Playing, 3); // taps count from then
		var area = Play.Find ("BattleUIRoot/TouchArea");
		// Tapping the touch area at the stone's screen point collects it: the stone is deactivated
		// and the line turns yellow at once.
		Engine.Step (() => UICamera.Click (area, Camera.main.WorldToScreenPoint (stone.transform.position)));
		Assert.False (stone.activeSelf);
		var line = SlotBodyLine.Instance.GetComponent<UISprite> ();
		Assert.Equal (Color.yellow, line.color);
		Engine.Step ();
		Assert.False (marker.gameObject.activeSelf);
		Assert.True (InState (Play.Find ("BattleUIRoot/CutInEffect/7Chance"), "Chance"));
		var toggles = new List<float> ();
		bool shown = line.enabled;
		// Records the time of every show/hide switch of the line over 15.2 s, a little past the 15
		// s the special panel lasts.
		for (float t0 = Time.time; Time.time - t0 < 15.2f; ) {
			Engine.Step ();
			if (line.enabled != shown) toggles.Add (Time.time - t0);
			shown = line.enabled;
		}
		// Gaps between successive switches, rounded to 0.01 s and made distinct, must come in the
		// order 0.75, 0.2, 0.05: the blinking speeds up in three steps.
		Assert.Equal (new[] { 0.75, 0.2, 0.05 }, toggles.Zip (toggles.Skip (1), (a, b) => Math.Round (b - a, 2)).Distinct ());
		Assert.InRange (toggles.Last (), 14.9f, 15.1f); // PANELCHANGE_SEVEN_LIMIT
		Assert.True (line.enabled);
		Assert.Equal (LineColour, line.color);

		// Ids 5 and -1 are not stone items, so the line keeps its colour and stays shown.
		foreach (int unknown in new[] { 5, -1 }) CommonData.Instance.AddItem (unknown);
		Engine.Step ();
		Assert.True (line.enabled);
		Assert.Equal (LineColour, line.color);
		// the debug stones by name: cut-in and colour
		var stones = new[] { "FireStoneSprite", "WaterStoneSprite", "WindStoneSprite", "HeartStoneSprite" };
		var cutIns = new[] { "FlameChance", "AquaChance", "WindChance", "7Chance" };
		var colours = new[] { Color.red, Color.blue, Color.green, Color.yellow };
		// Each debug stone sets its colour at once and starts its cut-in one frame later; line
		// hiding is only checked for fire, the first one.
		for (int i = 0; i < 4; i++) {
			Play.Click ("SlotReel/" + stones [i]);
			Assert.Equal (colours [i], line.color);
			if (i == 0) Assert.False (line.enabled); // one blink begins
			Engine.Step ();
			Assert.True (InState (Play.Find ("BattleUIRoot/CutInEffect/" + cutIns [i]), "Chance"));
		}
	}

	[Fact]
	public void SkillsStackInTheFreeSlotsWithTheirKindAndPlayTheStackAnimations ()
	{
		Start ();
		var list = SkillList.Instance;
		var mask = TutorialUIPanel.Instance.skillMask;
		// GetEmptySlot lists the free slot indexes, all six at the start.
		Assert.Equal (new[] { 0, 1, 2, 3, 4, 5 }, list.GetEmptySlot ());
		var fire = Give ("fire_0");
		Assert.True (mask.activeSelf); // the first skill ever
		Engine.Step ();
		Assert.True (InState (list.gameObject, "GetSkillFrame"));
		// Clicking the tutorial panel dismisses the mask that came with the first skill.
		Play.Click ("BattleUIRoot/TutorialUIPanel");
		Engine.Step ();
		Assert.False (mask.activeSelf);
		var water = Give ("water_0");
		Give ("fire_1");
		Assert.False (mask.activeSelf);
		// Icons are grouped by kind: fire_1, given last, goes after fire_0 and before water_0,
		// pushing water along.
		Assert.Equal ("fire_0 fire_1 water_0 - - -", Slots ());
		// The free slots are always the trailing ones.
		Assert.Equal (new[] { 3, 4, 5 }, list.GetEmptySlot ());
		Engine.Step ();
		// A kind's icons play Skill2nd with two of that kind and Skill3rd with three, where the
		// GrowIcon also shows.
		Assert.True (InState (fire, "Skill2nd"));
		Give ("fire_2");
		Engine.Step ();
		Assert.Equal ("fire_0 fire_1 fire_2 water_0 - -", Slots ());
		Assert.True (InState (fire, "Skill3rd"));
		Assert.True (fire.FindDeep ("GrowIcon").activeSelf);
		Assert.False (water.FindDeep ("GrowIcon", true).activeSelf);
		Assert.True (InState (water, "Idle"));
		Play.Wait (1.05f); // the delayed pass gives every kind its trigger
		Assert.True (InState (water, "Skill1st"));
		Assert.True (InState (fire, "Skill3rd"));
	}

	[Fact]
	public void SkillButtonsFireOneOrTheWholeKindAndAPassiveEndsAfterTenUnpausedSeconds ()
	{
		// The debug start, which the GAWind clicks below rely on.
		Start (true);
		var enemy = Foe ();
		GameObject fire = Give ("fire_0"), spare = Give ("fire_1"), seven = Give ("seven_0"), sword = Give ("sword_0");
		Give ("sword_1");
		int hp = Status (enemy).HP;
		Click (fire);
		Engine.Step ();
		// Clicking one icon uses only that icon: fire is destroyed (Unity's == null) while spare
		// stays.
		Assert.True (fire == null && spare != null); // one at a time
		var motion = Play.Battle.player.GetComponent<Animator> ();
		Assert.True (InState (Play.Battle.player, "ghostability"));
		// Single throws unless exactly one clip in the player's override controller is overridden;
		// that one is the skill motion.
		Assert.Equal ("30_mot_pl_skl_001", ((AnimatorOverrideController)motion.runtimeAnimatorController).clips.Single (c => c.overrideClip != null).overrideClip.name);
		Play.Until (() => Status (enemy).HP < hp, 1);
		Assert.Equal (hp - 45, Status (enemy).HP); // fire's area: 10 × 1 × level 1 × 4.5

		// Waits out fire's 4 s skill-button block before seven can be clicked.
		Play.Wait (4);
		Click (seven);
		// Seven sets all three buffs to 50.
		Assert.Equal (new[] { 50f, 50, 50 }, new[] { Hero.ATTACK_BUFF, Hero.DEFENCE_BUFF, Hero.CRITICAL_BUFF });
		Assert.True (Playing ("se_skill_06"));
		Engine.Step (); // seven's block: one frame
		Click (sword); // the whole kind: level 2
		Assert.Equal ("fire_1 - - - - -", Slots ());
		// Both swords together fire at level 2, an attack buff of 5 as in the buff table; seven's
		// defence and critical buffs are reset to 1 and 0.
		Assert.Equal (new[] { 5f, 1, 0 }, new[] { Hero.ATTACK_BUFF, Hero.DEFENCE_BUFF, Hero.CRITICAL_BUFF });
		// The 10 s passive runs only while unpaused: 3 s running plus 2 s paused plus 7 s running
		// is 12 s, so the buff ends between 11.9 and 12.1 s after the effect appears.
		Play.Until (() => GameObject.Find ("EffectContainer/PassiveEffect") != null, 1.1f);
		float start = Time.time;
		Play.Wait (3);
		CommonData.Instance.Pause ();
		Play.Wait (2);
		PopupUIRoot.Instance.Resume ();
		Play.Until (() => Hero.ATTACK_BUFF == 1, 8);
		Assert.InRange (Time.time - start, 11.9f, 12.1f);
		Engine.Step ();
		Assert.Null (GameObject.Find ("EffectContainer/PassiveEffect"));

		hp = Status (enemy).HP;
		Click (Play.Find ("SlotReel/GAWind")); // the debug path: a wind skill
		Play.Until (() => Status (enemy).HP < hp, 1);
		Assert.Equal (hp - 62, Status (enemy).HP); // 10 × 1 × 1 × 6.2
		Play.Wait (4);
		// With the hero at 0 HP, clicking spare neither uses the icon nor puts the player into the
		// Skill state.
		Hero.HP = 0;
		Click (spare);
		Engine.Step ();
		Assert.True (spare != null);
		Assert.NotEqual (CharacterMoveController.CharacterState.Skill, Play.Battle.player.GetComponent<CharacterMoveController> ().NowState);
	}

	[Fact]
	public void SlotPartsTurnTheReelShowIconsAndEffectsDrawLinesBetAndPauseWithTheBattle ()
	{
		Start ();
		var symbol = Play.Find ("SlotReel/Symbol0").transform;
		var heights = new List<float> ();
		// Ten samples give nine differences between frames.
		for (int i = 0; i < 10; i++) {
			heights.Add (symbol.localPosition.y);
			Engine.Step ();
		}
		// 600 a second down; past -375 a symbol goes round the five (750) to the top
		Assert.Equal (new float[] { -10, -10, -10, -10, 740, -10, -10, -10, -10 }, heights.Zip (heights.Skip (1), (a, b) => (float)Math.Round (b - a)));
		// Pausing sets the Pausable flag on /Root and freezes the reel; after Resume it moves
		// again on the next frame.
		CommonData.Instance.Pause ();
		float y = symbol.localPosition.y;
		Play.Wait (0.5f);
		Assert.True (GameObject.Find ("/Root").GetComponent<Pausable> ().pausing);
		Assert.Equal (y, symbol.localPosition.y);
		PopupUIRoot.Instance.Resume ();
		Engine.Step ();
		Assert.NotEqual (y, symbol.localPosition.y);

		var slot = SlotMachine.Instance;
		var icon = Play.Find ("SlotReel/MakerIcon").FindDeep ("TapIcon", true);
		var flash = Play.Find ("SlotReel/TapEffect/30_B_eff_slot_flash");
		// For each lane the tap icon and the flash sit at x = 225 × (lane - 1), with fixed y and
		// z.
		foreach (int lane in new[] { slot.LEFT, slot.CENTER, slot.RIGHT }) {
			MakerIcon.Instance.AppearTapIcon (lane);
			TapEffect.Instance.PlayReelTapEffect (lane);
			Assert.True (icon.activeSelf);
			Assert.Equal (new Vector3 (225 * (lane - 1), -593.8738f, -547), icon.transform.localPosition);
			Assert.Equal (new Vector3 (225 * (lane - 1), -414.8738f, -547), flash.transform.localPosition);
			Assert.True (flash.GetComponent<ParticleSystem> ().isPlaying);
		}
		MakerIcon.Instance.HiddenTapICon ();
		Assert.False (icon.activeSelf);
		// The combo type indexes this array: types 3 to 5 all play _Buff, and type 8 plays the
		// thunder effect with no suffix.
		var combos = new[] { "_Red", "_Blue", "_Green", "_Buff", "_Buff", "_Buff", "_Heal", "_Rainbow", "" };
		for (int type = 0; type < combos.Length; type++) {
			var effects = Play.Find ("SlotReel/TapEffect").GetComponentsInChildren<ParticleSystem> ().Where (p => p.name.StartsWith ("30_B_eff_thunder")).ToList ();
			// Stopping every thunder effect first lets Single find the single one the call
			// started.
			effects.ForEach (p => p.Stop ());
			TapEffect.Instance.PlayReelComboEffect (type);
			Assert.Equal ("30_B_eff_thunder" + combos [type], effects.Single (p => p.isPlaying).name);
		}
		// The skill tap effect is moved to the target's world position (3, 4, 5), and all its
		// particle systems start.
		var target = SceneKit.Obj ("Target", null, null, 3, 4, 5);
		TapEffect.Instance.PlaySkillTapEffect (target);
		var tapSkill = Play.Find ("SlotReel/TapEffect/TapSkill");
		Assert.Equal (new Vector3 (3, 4, 5), tapSkill.transform.position);
		Assert.All (tapSkill.GetComponentsInChildren<ParticleSystem> (), p => Assert.True (p.isPlaying));

		var lines = Play.Find ("SlotReel/HighlightLine").GetComponent<HighlightLine> ();
		// Five points alternating y 0 and 1; DrawLines gives renderer i the segment from point i
		// to point i + 1, so four renderers are used.
		lines.path = Enumerable.Range (0, 5).Select (i => new Vector3 (i, i % 2, 0)).ToArray ();
		lines.DrawLines ();
		for (int i = 0; i < 4; i++) Assert.Equal (new[] { lines.path [i], lines.path [i + 1] }, lines.lineRenderers [i].positions);
		Assert.All (lines.lineRenderers, l => Assert.True (l.enabled));
		lines.SetVisible (false);
		Assert.All (lines.lineRenderers, l => Assert.False (l.enabled));

		CommonData.Instance.AddCoin (7);
		// After 7 coins are added, three successive bets cost 4, then 1, then 1.
		Assert.Equal (new[] { 4, 1, 1 }, new[] { CommonData.Instance.BetCostCoin (), CommonData.Instance.BetCostCoin (), CommonData.Instance.BetCostCoin () });
	}

	[Fact]
	public void BuffAndRecoveryTablesGoByLevelAndStayNeutralOutsideOneToSix ()
	{
		Start ();
		// Indexed by level: levels 0 and 7 give the neutral values, 1 for a buff and 0 for
		// critical and recovery.
		float[] buff = { 1, 2, 5, 9, 15, 22, 30, 1 };
		int[] critical = { 0, 10, 24, 40, 58, 78, 98, 0 }, recovery = { 0, 10, 25, 40, 55, 70, 90, 0 };
		for (int level = 0; level <= 7; level++) {
			Play.Battle.CallSkill (3, level);
			Assert.Equal (buff [level], Hero.ATTACK_BUFF);
			Play.Battle.CallSkill (4, level); // each passive first resets the others
			Assert.Equal (new[] { 1, buff [level] }, new[] { Hero.ATTACK_BUFF, Hero.DEFENCE_BUFF });
			Play.Battle.CallSkill (5, level);
			Assert.Equal (new[] { 1f, 1, critical [level] }, new[] { Hero.ATTACK_BUFF, Hero.DEFENCE_BUFF, Hero.CRITICAL_BUFF });
			// MAX_HP is reset each level, so the 50-a-level rises don't add up across the loop.
			Hero.MAX_HP = 150;
			Hero.HP = 1;
			Play.Battle.CallSkill (6, level);
			Assert.Equal (150 + 50 * level, Hero.MAX_HP); // 50 a level, past 6 too
			// Integer maths on the 150 set before the call: at level 2, 1 + 150 × 25 / 100 = 1 +
			// 37 = 38.
			Assert.Equal (1 + 150 * recovery [level] / 100, Hero.HP); // the table's per cent of MAX_HP
		}
	}

	[Fact]
	public void EachSingleSkillBlocksTheSkillButtonsForItsKindsTime ()
	{
		Start ();
		var probe = Give ("heart_0").GetComponent<UIButton> ();
		// Each kind with the seconds its single skill blocks the skill buttons; seven blocks for
		// none.
		foreach (var use in new[] { Tuple.Create ("fire_0", 4f), Tuple.Create ("water_0", 2.5f), Tuple.Create ("wind_0", 3f), Tuple.Create ("seven_0", 0f) }) {
			Click (Give (use.Item1));
			// The heart icon is the probe: while blocked, its button and collider are off and its
			// colour is grey.
			Assert.False (probe.enabled || probe.GetComponent<BoxCollider> ().enabled);
			Assert.Equal (new Color (0.5f, 0.5f, 0.5f), probe.defaultColor);
			var late = Give (use.Item1.Replace ('0', '1')).GetComponent<UIButton> (); // given while blocked: grey too
			Assert.False (late.enabled);
			// Waits 0.03 s short of the block's end and then 0.05 s more, so it must end within
			// that window.
			Play.Wait (use.Item2 - 0.03f);
			Assert.False (probe.enabled);
			Play.Wait (0.05f);
			Assert.True (probe.enabled && late.enabled && probe.GetComponent<BoxCollider> ().enabled);
			Assert.Equal (Color.white, probe.defaultColor);
		}
	}

	[Fact]
	public void AFireAreaGoesBackToThePoolWhenAWindFollowsWithinItsTime ()
	{
		Start (true);
		Click (Give ("fire_0"));
		var fire = Play.Battle.player.GetComponentInChildren<RangeAttackController> ().gameObject;
		Play.Wait (0.5f);
		Click (Play.Find ("SlotReel/GAWind")); // the debug path: not blocked
		var wind = Play.Battle.player.GetComponentsInChildren<RangeAttackController> ().Single (r => r.gameObject != fire).gameObject;
		// Fire was used at 0 s and wind at 0.5 s; at 3.3 s fire's 3.2 s area is gone while wind's
		// 4 s area is still active.
		Play.Wait (2.8f); // fire's area lasts 3.2 s, wind's 4
		Assert.False (fire.activeSelf);
		Assert.True (wind.activeSelf);
	}

	[Fact]
	public void AReusedWaterShotFliesItsLifetimeAgainAndItsIceRockGoesBackAgain ()
	{
		Start ();
		var mover = Play.Battle.player.GetComponent<CharacterMoveController> ();
		// Facing away from the enemies, the shot flies its whole lifetime without hitting
		// anything.
		mover.FaceRight = false; // towards the empty start
		Play.Battle.CallSkill (1, 1);
		var shot = UnityEngine.Object.FindObjectOfType<ShotController> ();
		var rock = shot.GetComponentInChildren<DelayDestroy> ().gameObject;
		shot.lifetime = 0.03f; // two frames' flight
		var flights = new List<double> ();
		for (int use = 0; use < 2; use++) {
			if (use == 1) {
				mover.FaceRight = false; // the skill's motion turned it to the enemies
				Play.Battle.CallSkill (1, 1);
			}
			Assert.True (shot.gameObject.activeSelf && rock.activeSelf); // the second time, the pool's copies again
			float x = shot.transform.position.x;
			Play.Until (() => !shot.gameObject.activeSelf, 1.2f);
			// How far the shot moved left before it was deactivated.
			flights.Add (Math.Round (x - shot.transform.position.x, 2));
			Play.Until (() => !rock.activeSelf, 1.2f); // 2 s after it was taken
		}
		Assert.Equal (new[] { 2.0, 2.0 }, flights); // a unit a frame
	}

	/// <summary>Fire's area carries attribute 1, which beats 3; water's shot 2 beats 1; wind's area 3 beats 2.</summary>
	[Theory]
	[InlineData (0, 3, 90)]
	[InlineData (0, 2, 45)]
	[InlineData (1, 1, 600)]
	[InlineData (1, 3, 300)]
	[InlineData (2, 2, 124)]
	[InlineData (2, 1, 62)]
	public void EachAttackSkillsHitDoublesOnItsWeakness (int skill, int attribute, int damage)
	{
		// At level 1, fire does 45 on a plain target and 90 on attribute 3, water does 300 and 600
		// on attribute 1, and wind does 62 and 124 on attribute 2.
		Start ();
		Foe (attribute);
		var enemies = GameObject.FindGameObjectsWithTag ("Enemy").Select (Status).ToArray ();
		float used = Time.time;
		Play.Battle.CallSkill (skill, 1);
		Play.Until (() => enemies.Any (e => e.HP < 10000), 2);
		// Only enemies that were hit are checked, each at its first hit.
		Assert.All (enemies.Where (e => e.HP < 10000), e => Assert.Equal (10000 - damage, e.HP)); // the first hit on each inside
		if (skill == 1) Assert.InRange (Time.time - used, 1, 1.1f); // the shot leaves after 1 s
	}

	[Fact]
	public void CoinsRefuseNegativeAmountsAndOverdrafts ()
	{
		// Coins are checked in the StandBy scene, with no battle running.
		Play.Start ("StandBy");
		Play.Wait (0.05f);
		Assert.True (CoinDelegateAction.Add (5));
		Assert.False (CoinDelegateAction.Add (-1));
		Assert.False (CoinDelegateAction.Sub (-1));
		// Taking 6 from 5 is refused and leaves the balance at 5.
		Assert.False (CoinDelegateAction.Sub (6));
		Assert.Equal (5, CoinDelegateAction.Get ());
		Assert.True (CoinDelegateAction.Sub (5));
		Assert.Equal (0, CoinDelegateAction.Get ());
	}
}
