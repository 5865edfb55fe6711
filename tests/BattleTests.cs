/*
 * Checks the battle itself in the SlotBattle scene: how enemies and a boss are spread over the
 * stage, how the player closes on and trades hits with enemies, the damage rules for normal,
 * critical and skill attacks, dead enemies with their coins and the object pool, the goal and the
 * next mission, back attacks, taps that target, move or collect, the first-battle tutorial, and
 * enemy tables past mission 128. Start begins a battle through Play.StartBattle, and Tap turns a
 * world point into a screen point through the main camera and clicks the touch area with it inside
 * one engine step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using State = CharacterMoveController.CharacterState;

public class BattleTests
{
	static GameObject Player { get { return Play.Battle.player; } }
	static CharacterMoveController Mover (GameObject go) { return go.GetComponent<CharacterMoveController> (); }
	static CharacterStatusManager Status (GameObject go) { return go.GetComponent<CharacterStatusManager> (); }
	static GameObject[] Enemies { get { return GameObject.FindGameObjectsWithTag ("Enemy"); } }
	/// <summary>The stage's section (7.5 wide) an enemy stands in.</summary>
	static int Section (GameObject e) { return (int)Math.Floor ((e.transform.position.x - 0.1f) / 7.5f); }

	static BattleController Start (bool tutorialCleared = true) { return Play.StartBattle (false, tutorialCleared); }


	/// <summary>A touch on the battle field over that world point.</summary>
	static void Tap (Vector3 world)
	{
		var area = Play.Find ("BattleUIRoot/TouchArea");
		var screen = Camera.main.WorldToScreenPoint (world);
		Engine.Step (() => UICamera.Click (area, screen));
	}

	[Fact]
	public void StartSpawnsEnemiesInEachSectionAndABossThenPlays ()
	{
		var logs = new List<string> ();
		Action<string> log = logs.Add;
		// The handler is attached only while the battle starts and is removed in finally, so a
		// failing start does not leave it on Debug.Logged for later tests.
		Debug.Logged += log;
		BattleController b;
		try { b = Start (); } finally { Debug.Logged -= log; }
		Assert.NotNull (SlotMachine.Instance.GetComponent<Pausable> ());
		Assert.Equal ("bgm_battle_00", AudioManager.Instance.bgmSource.clip.name);
		Assert.Contains (AudioManager.Instance.GetComponents<AudioSource> (), s => s.isPlaying && s.clip.name == "cv_battle_00");
		Assert.Contains ("Flurry logEvent:  BattleStart", logs);
		var enemies = Enemies;
		// Each of the eight sections holds three or four enemies.
		for (int k = 0; k < 8; k++) Assert.InRange (enemies.Count (e => Section (e) == k), 3, 4);
		// At the first mission every enemy is level 1.
		Assert.All (enemies, e => Assert.Equal (1, Status (e).LV));
		var boss = enemies.Single (e => Status (e).BOSS);
		Assert.Equal (7, Section (boss));
		Assert.Equal (150, Status (boss).HP); // a slug, ten times its 15
		Assert.Equal (BattleController.BattleState.Start, b.NowState);
		Assert.Equal (10, Play.Find ("BattleUIRoot/UpperUI/Progress/Panel/MaterContainer").transform.childCount);
		Assert.Equal ("ico_boss", Play.Sprites ("BattleUIRoot/UpperUI/Progress/Panel/BossIconContainer"));
		// The HP reads 100/100, one sprite per character.
		Assert.Equal ("txt1 txt0 txt0 txt_slash txt1 txt0 txt0", Play.Sprites ("BattleUIRoot/UpperUI/HP/HpCount"));
		// The mission-start banner is there during the opening and gone once the battle is
		// Playing.
		Play.Find ("BattleUIRoot/MissionStart");
		Play.Wait (3.1f);
		Assert.Equal (BattleController.BattleState.Playing, b.NowState);
		Assert.Null (GameObject.Find ("BattleUIRoot/MissionStart"));
	}

	[Fact]
	public void PlayerStopsAtTheNearestEnemyAndTheyTradeHits ()
	{
		Start ();
		var enemy = GameObject.Find ("enemy1"); // the first enemy is a turtle: ATTACK 5, DEFENCE 3
		Status (enemy).HP = 100;
		// The enemy is given 100 HP so the first hit does not kill it and its damage can be read
		// off.
		Play.Until (() => Status (enemy).HP < 100, 10);
		Assert.Equal (93, Status (enemy).HP); // 10 × 1.0 × 1 − 3 × 1
		Assert.Same (enemy, Mover (Player).AttackTarget);
		// The player has stopped short of the enemy, more than 1 and at most its AttackRange plus
		// 1 away.
		Assert.InRange (enemy.transform.position.x - Player.transform.position.x, 1, Mover (Player).AttackRange + 1);
		// The damage counter shows the 7 just dealt.
		Assert.Equal ("damage_n7", Play.Sprites ("BattleUIRoot/DamegeCounterContainer/Counter"));
		Assert.Contains (Play.Find ("EffectContainer").GetComponentsInChildren<ParticleSystem> (), p => p.name == "30_eff_N_hit_base01(Clone)" && p.isPlaying);
		Play.Until (() => Status (Player).HP < 100, 10);
		Assert.Equal (97, Status (Player).HP); // 5 − 2
		// Being hit puts the camera into its shake state.
		Assert.Equal (BattleCameraController.CameraState.Shake, Camera.main.GetComponent<BattleCameraController> ().NowState);
		Play.Until (() => Play.Battle.NowState == BattleController.BattleState.Playing, 3); // the HUD follows while playing
		Engine.Step ();
		int hp = Status (Player).HP;
		// The gauge's x scale is the HP fraction and the count spells the HP out: at 97 that is
		// 0.97 and txt9 txt7 txt_slash txt1 txt0 txt0.
		Assert.Equal (hp / 100f, Play.Find ("BattleUIRoot/UpperUI/HP/ClipMask/gauge").transform.localScale.x, 3);
		Assert.Equal (string.Join (" ", (hp + "/100").Select (c => c == '/' ? "txt_slash" : "txt" + c)), Play.Sprites ("BattleUIRoot/UpperUI/HP/HpCount"));
	}

	[Fact]
	public void DeadEnemyIsThrownAndPooledAndItsCoinsFlyToTheCount ()
	{
		Start ();
		// With no critical the kill drops only the turtle's own coins, since a player's critical
		// drops three more.
		Status (Player).CRITICAL = 0;
		Status (GameObject.Find ("enemy2")).HP = 1000; // the next one lives on, so no other coins come
		var enemy = GameObject.Find ("enemy1"); // a turtle: 3 coins
		Play.Until (() => Mover (enemy).NowState == State.Dead, 15);
		Assert.Equal (new Vector3 (10, 5, 0), enemy.GetComponent<Rigidbody> ().velocity); // away from the player
		var coins = GameObject.FindGameObjectsWithTag ("Coin");
		Assert.Equal (3, coins.Length);
		Assert.All (coins, c => Assert.InRange (Vector3.Distance (enemy.transform.position + Vector3.up, c.transform.position), 0, 0.5f)); // from the body's centre
		// Once inactive the body is back in the pool, and its break effect plays.
		Play.Until (() => !enemy.activeSelf, 2);
		Assert.Contains (GameObject.FindObjectsOfType<ParticleSystem> (), p => p.name == "30_eff_N_enemybreak01(Clone)" && p.isPlaying);
		// The three coins reach the count, which shows four digits padded with zeros.
		Play.Until (() => CommonData.Instance.GetCoin () == 3, 3);
		Play.Until (() => coins.All (c => !c.activeSelf), 1);
		Assert.Equal ("score_0 score_0 score_0 score_3", Play.Sprites ("BattleUIRoot/Coin/CoinNumPosition"));
		// A new coin drop takes one of the three collected coins back from the pool instead of
		// making a fourth.
		Play.Battle.GetComponent<BattleItemController> ().PopCoin (1, Player.transform.position + Vector3.up);
		var again = coins.Single (c => c.activeSelf); // a collected coin, taken from the pool
		Play.Until (() => again.transform.position.z == -1.5f, 2.5f); // on landing held at its rest point, as a new coin is
	}

	[Fact]
	public void ADamageNumberRisesFromItsHitPoint ()
	{
		Start ();
		// Attack is called directly, outside the normal fighting, so the counter starts at this
		// hit's point.
		Player.GetComponent<CharacterActionController> ().Attack (GameObject.Find ("enemy1").GetComponent<CharacterController> (), 1);
		var counter = Play.Find ("BattleUIRoot/DamegeCounterContainer/Counter").transform;
		var hit = counter.localPosition;
		// Over 1.55 seconds the number rises 80 units and does not drift sideways.
		Play.Wait (1.55f);
		Assert.Equal (hit.y + 80, counter.localPosition.y, 3);
		Assert.Equal (hit.x, counter.localPosition.x, 3);
	}

	[Fact]
	public void AtTheGoalTheStageEndsAndTheNextMissionStartsBackAtTheStart ()
	{
		var logs = new List<string> ();
		Action<string> log = logs.Add;
		var b = Start ();
		// The local user is signed in first; the achievement report is then expected in the logs
		// at the stage end.
		Social.localUser.Authenticate (ok => { });
		Play.Wait (3);
		// All enemies are killed so the run is clear, and the player is then put at x = 50.
		foreach (var e in Enemies) Status (e).HP = 0;
		Play.Wait (1.5f);
		Player.transform.position = new Vector3 (50, 0, 0);
		Debug.Logged += log;
		try { Play.Until (() => b.NowState == BattleController.BattleState.StageEnd, 5); } finally { Debug.Logged -= log; }
		Assert.Equal (8, b.MissionCount); // one a section passed
		Assert.Equal ("txt7", Play.Sprites ("BattleUIRoot/CurrentMission/NumA"));
		Assert.Equal ("txt8", Play.Sprites ("BattleUIRoot/CurrentMission/NumB"));
		Assert.Contains ("Social.ReportProgress ACHIEVEMENT_ID_5 100", logs);
		// About two seconds later the next stage has begun: mission 9, stage 1, the player back
		// near x = 0 and eight fresh sections of three or four enemies.
		Play.Wait (2.1f);
		Assert.Equal (9, b.MissionCount);
		Assert.Equal (1, b.StageCount);
		Assert.InRange (Player.transform.position.x, 0, 1); // back at the start, already going
		Assert.InRange (Enemies.Length, 24, 32);
	}

	[Fact]
	public void OnAListedMissionAnEnemyAttacksFromBehind ()
	{
		var b = Start ();
		Play.Wait (3);
		b.StageCount = 2;
		b.MissionCount = 12; // 120 units run: the missions 13 to 16 follow, 13 is listed
		Engine.Step ();
		// The back attack is flagged on the very next step.
		Assert.True (b.BackAttack);
		// The enemy count before the attack names the one spawned for it, and that enemy targets
		// the player from 2.5 units behind.
		int count = b.EnemyCount;
		Play.Until (() => !b.BackAttack, 5);
		var back = GameObject.Find ("enemy" + (count + 1));
		Assert.Same (Player, Mover (back).AttackTarget);
		Assert.Equal (Player.transform.position.x - 2.5f, back.transform.position.x, 1);
	}

	[Fact]
	public void TapsTargetAnEnemyMoveOverTheGroundAndCollectAStone ()
	{
		var b = Start ();
		var mover = Mover (Player);
		Tap (new Vector3 (5, 0, 0)); // still starting: no order
		Assert.Equal (Vector3.zero, mover.TapTarget);
		Play.Wait (3);
		var enemy = GameObject.Find ("enemy3");
		// A tap at the centre of an enemy's collider makes it the tapped target and puts the
		// target cursor on it.
		Tap (enemy.GetComponent<Collider> ().bounds.center);
		Assert.Same (enemy, mover.TappedAttackTarget);
		Assert.Same (enemy, Play.Find ("BattleUIRoot/TouchArea/TargetObjectCursor").GetComponent<TargetCursorController> ().TargetObject);

		// A tap on open ground one unit behind sets a move point; the player walks there, the
		// point clears within three seconds, and the point cursor is gone one step later.
		var point = Player.transform.position + Vector3.left;
		Tap (point);
		Assert.Equal (point.x, mover.TapTarget.x, 1);
		Play.Find ("BattleUIRoot/TouchArea/TargetPointCursor");
		Play.Until (() => mover.TapTarget == Vector3.zero, 3);
		Assert.Equal (point.x, Player.transform.position.x, 0);
		Engine.Step ();
		Assert.Null (GameObject.Find ("BattleUIRoot/TouchArea/TargetPointCursor"));

		// An item of type 1 is dropped three units behind and left for 0.8 seconds before a tap on
		// it collects it.
		b.GetComponent<BattleItemController> ().PopItem (1, Player.transform.position + Vector3.left * 3);
		Play.Wait (0.8f);
		var stone = GameObject.FindGameObjectsWithTag ("Item").Single ();
		Tap (stone.transform.position);
		Assert.False (stone.activeSelf);
		Assert.Equal (Color.red, SlotBodyLine.Instance.GetComponent<UISprite> ().color); // a fire stone's panel change
		Engine.Step ();
		// One step later the flame chance cut-in is in its Chance state.
		Assert.True (Play.Find ("BattleUIRoot/CutInEffect/FlameChance").GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Chance"));
	}

	[Fact]
	public void FirstBattleShowsTheTutorialUntilTappedThenOnlyWhenResumed ()
	{
		// A battle with the tutorial not yet cleared.
		Start (false);
		var view = Play.Find ("BattleUIRoot/TutorialUIPanel").transform.Find ("TutorialView").gameObject;
		// The tutorial view stays hidden through the opening and shows at 3 seconds, and while it
		// shows, a tap on the field sets no move point.
		Assert.False (view.activeSelf);
		Play.Wait (3);
		Assert.True (view.activeSelf);
		Assert.True (TutorialTextPanel.Instance.view.activeSelf);
		Tap (Player.transform.position + Vector3.left);
		Assert.Equal (Vector3.zero, Mover (Player).TapTarget);
		// Clicking the tutorial panel hides both views within 0.1 seconds and marks the tutorial
		// cleared.
		Play.Click ("BattleUIRoot/TutorialUIPanel");
		Play.Wait (0.1f);
		Assert.False (view.activeSelf);
		Assert.False (TutorialTextPanel.Instance.view.activeSelf);
		Assert.True (ResultData.Instance.IsTutorialCleaed ());
		PopupUIRoot.Instance.TutorialStart (); // as each later mission start does
		Engine.Step ();
		// Once cleared, a mission start no longer shows it; after the visible flag is set to
		// false, resuming the tutorial UI brings the view back.
		Assert.False (view.activeSelf);
		ResultData.Instance.SetTutorialVisible (false);
		CommonData.Instance.ResumeTutorialUI ();
		Assert.True (view.activeSelf);
	}

	[Fact]
	public void PoolReusesAReleasedCopyAndADelayedReleaseWaits ()
	{
		Play.Start ("SlotBattle");
		var pool = ObjectPool.instance;
		var prefab = (GameObject)Resources.Load ("TeamBresources/Prefab/Effect/UIEffect/WarpZoneEffect"); // the battle takes none
		var copy = pool.GetGameObject (prefab, new Vector3 (1, 2, 3), Quaternion.identity);
		Assert.NotSame (copy, pool.GetGameObject (prefab, Vector3.zero, Quaternion.identity)); // none free: a new one
		pool.ReleaseGameObject (copy);
		// Releasing hides the copy, and the next request takes that same copy back, active and
		// moved to the new position.
		Assert.False (copy.activeSelf);
		var again = pool.GetGameObject (prefab, new Vector3 (4, 5, 6), Quaternion.identity);
		Assert.Same (copy, again);
		Assert.True (again.activeSelf);
		Assert.Equal (new Vector3 (4, 5, 6), again.transform.position);
		// A release delayed by one second leaves the copy active at 0.9 seconds and hides it by
		// 1.1.
		pool.ReleaseGameObject (again, 1);
		Play.Wait (0.9f);
		Assert.True (again.activeSelf);
		Play.Wait (0.2f);
		Assert.False (again.activeSelf);
		// The only free copy here is again, so this takes it back and schedules a one-second
		// release of it.
		pool.ReleaseGameObject (pool.GetGameObject (prefab, Vector3.zero, Quaternion.identity), 1);
		pool.ReleaseGameObject (again); // released early and taken again: the delayed release is void
		pool.GetGameObject (prefab, Vector3.zero, Quaternion.identity);
		Play.Wait (1.1f);
		Assert.True (again.activeSelf);
	}

	[Fact]
	public void AttackDealsAttackTimesFactorAndBuffLessDefenceNeverBelowZero ()
	{
		Start ();
		var enemy = GameObject.Find ("enemy1");
		var target = enemy.GetComponent<CharacterController> ();
		var action = Player.GetComponent<CharacterActionController> ();
		Status (Player).ATTACK_BUFF = 2;
		Status (Player).CRITICAL = 0;
		Status (enemy).HP = 100;
		Status (enemy).DEFENCE = 4;
		action.Attack (target, 1.5f);
		Assert.Equal (74, Status (enemy).HP); // 10 × 1.5 × 2 − 4
		// A defence of 40 outweighs the 30 damage, and the damage stops at zero rather than
		// healing.
		Status (enemy).DEFENCE = 40;
		action.Attack (target, 1.5f);
		Assert.Equal (74, Status (enemy).HP);
		Status (enemy).DEFENCE = 0;
		// Super armour blocks the hit entirely.
		Mover (enemy).SuperArmor = true;
		action.Attack (target, 1.5f);
		Assert.Equal (74, Status (enemy).HP);
		Mover (enemy).SuperArmor = false;
		// 30 damage on 5 HP leaves 0, not a negative value.
		Status (enemy).HP = 5;
		action.Attack (target, 1.5f);
		Assert.Equal (0, Status (enemy).HP);
	}

	[Fact]
	public void OnlyThePlayersCriticalDropsThreeCoinsAndTheDamageStays ()
	{
		Start ();
		var enemy = GameObject.Find ("enemy1");
		Status (enemy).HP = 100;
		Status (enemy).DEFENCE = 0;
		// Both sides are sure to land a critical.
		Status (enemy).CRITICAL = 100;
		Status (Player).CRITICAL = 100;
		Player.GetComponent<CharacterActionController> ().Attack (enemy.GetComponent<CharacterController> (), 1);
		// The player's critical still deals the plain 10 and drops three coins.
		Assert.Equal (90, Status (enemy).HP);
		Assert.Equal (3, GameObject.FindGameObjectsWithTag ("Coin").Length);
		// The enemy's critical deals its usual 5 less 2 and drops no coins.
		enemy.GetComponent<CharacterActionController> ().Attack (Player.GetComponent<CharacterController> (), 1);
		Assert.Equal (97, Status (Player).HP);
		Assert.Equal (3, GameObject.FindGameObjectsWithTag ("Coin").Length);
	}

	[Fact]
	public void SkillAttackDoublesOnTheWeaknessIgnoresDefenceAndMayGoBelowZero ()
	{
		Start ();
		var enemy = GameObject.Find ("enemy1");
		var target = enemy.GetComponent<CharacterController> ();
		var action = Player.GetComponent<CharacterActionController> ();
		Status (enemy).DEFENCE = 50;
		// skill attribute, target attribute, damage: 1 beats 3, 2 beats 1, 3 beats 2
		foreach (var c in new[] { new[] { 1, 3, 20 }, new[] { 2, 1, 20 }, new[] { 3, 2, 20 }, new[] { 1, 2, 10 }, new[] { 0, 3, 10 }, new[] { 5, 1, 10 } }) {
			Status (enemy).HP = 100;
			Status (enemy).ATTRIBUTE = c [1];
			// The skill deals its 10 power, doubled on a weakness, and ignores the defence of 50;
			// attributes 0 and 5 and the pair that does not beat take the plain 10.
			action.SkillAttack (target, 10, c [0]);
			Assert.Equal (100 - c [2], Status (enemy).HP);
		}
		// Skill damage is not floored: 10 on 5 HP gives -5.
		Status (enemy).HP = 5;
		action.SkillAttack (target, 10, 0);
		Assert.Equal (-5, Status (enemy).HP);
	}

	[Fact]
	public void UnknownEnemyTypesTakeTemplateZero ()
	{
		Play.Start ("SlotBattle");
		var resources = GameObject.Find ("/Root").GetComponent<BattleResourceManager> ();
		var status = new GameObject ().AddComponent<CharacterStatusManager> ();
		// Types 5 and -1 both get template 0's values.
		foreach (int type in new[] { 5, -1 }) {
			// The fields are set to 99 first so the assertion proves each one is overwritten.
			status.HP = status.ATTACK = status.DROP_COIN = status.ENEMY_TYPE = 99;
			resources.InitializeEnemyStatus (type, status);
			Assert.Equal (new[] { 20, 5, 2, 0 }, new[] { status.HP, status.ATTACK, status.DROP_COIN, status.ENEMY_TYPE }); // the slime's
		}
	}

	[Fact]
	public void PastMission128BossesWrapAndLevelsKeepGrowing ()
	{
		// A fixed seed makes the spawned enemies and the boss's section repeatable.
		UnityEngine.Random.InitState (1);
		Play.Start ("SlotBattle");
		Play.Battle.MissionCount = 143; // the start adds one: mission 144 looks up mission 16's boss
		Engine.Step ();
		var enemies = Enemies;
		Assert.All (enemies, e => Assert.Equal (19, Status (e).LV)); // 144 / 8 + 1
		var boss = enemies.Single (e => Status (e).BOSS);
		Assert.Equal (0, Section (boss));
		// The boss stands in section 0 and is type 4, with colour 4 and 60 coins.
		Assert.Equal (new[] { 4, 4, 60 }, new[] { Status (boss).ENEMY_TYPE, Status (boss).COLOR, Status (boss).DROP_COIN });
		// 40 × 1.2 × 18 = 864, so the boss has (40 + 864) × 10 = 9040 HP.
		Assert.Equal ((40 + (int)(40 * 1.2f * 18)) * 10, Status (boss).HP);
	}
}
