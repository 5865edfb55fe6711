// The battle's prefabs under the Resources paths the scripts load (player, weapon, enemies, effects,
// coin and stones, counters, cursors, skill effects) and the animator controllers they play, and the skill
// icons the slot game's stand-in makes. Stats are inspector values.
using System;
using System.Linq;
using UnityEngine;

public static class BattlePrefabs
{
	const string P = "TeamBresources/Prefab/";

	public static void Register ()
	{
		Engine.RegisterAsset (P + "Player/PlayerCharacter", Player);
		// slime, turtle, wakeman, slug, oni: HP, ATTACK, DEFENCE, DROP_COIN
		int[,] stats = { { 20, 5, 0, 2 }, { 30, 5, 3, 3 }, { 25, 7, 1, 4 }, { 15, 4, 0, 5 }, { 40, 8, 2, 8 } };
		for (int i = 0; i < 5; i++) {
			int type = i, hp = stats [i, 0], attack = stats [i, 1], defence = stats [i, 2], coin = stats [i, 3];
			Engine.RegisterAsset (P + "Enemy/30_mod_en0" + i + "_000", () => Enemy (type, hp, attack, defence, coin));
		}
		Engine.RegisterAsset (P + "Weapon/W001", () => Weapon ("W001", "Damage (Player)", 3f));
		// the effects the scripts only instantiate play on awake, as their assets do; the others wait for Play
		var onAwake = new[] { "eff_item_get", "UIEffect/FuttobiSmoke", "SkillFire/30_eff_skl_sd00_001", "SkillWater/30_eff_skl_sd01_001_icerock_break" };
		foreach (var name in onAwake.Concat (new[] { "30_eff_N_hit_base01", "30_eff_N_hit_base02", "30_eff_N_dmage01", "30_eff_N_dmage02",
			"30_eff_N_enemybreak01", "30_eff_N_enemybreak02", "UIEffect/WarpZoneEffect", "SkillWater/30_eff_skl_sd01_001",
			"SkillWind/30_eff_skl_bw01_001" })) {
			string n = name;
			Engine.RegisterAsset (P + "Effect/" + n, () => Particles (n.Split ('/').Last (), null, onAwake.Contains (n)));
		}
		// the water skill's ice rock: no script gives it back to the pool
		Engine.RegisterAsset (P + "Effect/SkillWater/30_eff_skl_sd01_001_icerock", () => Particles ("30_eff_skl_sd01_001_icerock", null).Add<DelayDestroy> ().gameObject);
		Engine.RegisterAsset (P + "Effect/RangeAttackSphereCollider", () => {
			var go = SceneKit.Obj ("RangeAttackSphereCollider");
			go.Add<SphereCollider> (c => c.isTrigger = true);
			go.Add<Rigidbody> (r => r.useGravity = false);
			go.Add<RangeAttackController> ();
			return go;
		});
		// the water skill's shot; passive and heal effects that follow the player
		Engine.RegisterAsset (P + "Effect/Shot", () => {
			var go = SceneKit.Obj ("Shot");
			go.Add<BoxCollider> (c => c.isTrigger = true);
			go.Add<ShotController> ();
			return go;
		});
		foreach (var name in new[] { "PassiveEffectSword", "PassiveEffectShield", "PassiveEffectExclamation", "SpEffect7", "SpEffectHeal" }) {
			string n = name;
			Engine.RegisterAsset (P + "Effect/UIEffect/" + n, () => Particles (n, null, true).Add<PassiveEffectController> ().gameObject);
		}
		Engine.RegisterAsset (P + "Item/Coin", () => {
			var go = Item ("Coin", "Coin", 0.25f);
			go.Add<Rigidbody> ();
			go.Add<Animator> ();
			return go;
		});
		foreach (var name in new[] { "StoneFire", "StoneWater", "StoneWind", "Stone7" }) {
			string n = name;
			Engine.RegisterAsset (P + "Item/" + n, () => Item (n, "Item", 0.5f));
		}
		Engine.RegisterAsset (P + "Effect/UIEffect/GetItemTarget", () => {
			var go = SceneKit.Obj ("GetItemTarget");
			go.Add<TargetCursorController> ();
			go.Add<GetItemCursorController> ();
			return go;
		});
		Engine.RegisterAsset ("TeamBresources/Battle/DamageCounter", () => {
			var go = Sprite ("DamageCounter", null);
			go.Add<TweenAlpha> (t => { t.to = 0; t.enabled = false; });
			return go;
		});
		Engine.RegisterAsset ("TeamBresources/Battle/NumCounter", () => Sprite ("NumCounter", null));
		Engine.RegisterAsset ("VelvaRix/Battle/NumCounter", () => Sprite ("NumCounter", null));
	}

	public static GameObject Sprite (string name, string sprite, GameObject parent = null)
	{
		var go = SceneKit.Obj (name, parent);
		go.Add<UISprite> (s => s.spriteName = sprite);
		return go;
	}

	/// <summary>A particle system that plays when told to, or on awake.</summary>
	public static GameObject Particles (string name, GameObject parent, bool playOnAwake = false)
	{
		var go = SceneKit.Obj (name, parent);
		go.Add<ParticleSystem> (p => p.playOnAwake = playOnAwake);
		return go;
	}

	/// <summary>A controller whose first state loops; each other state is entered by Play or by the
	/// trigger of its name, and goes back to the first at its end.</summary>
	public static RuntimeAnimatorController Motions (params string[] states)
	{
		var c = new RuntimeAnimatorController ();
		var first = c.AddState (states [0], 1f, true);
		foreach (var s in states.Skip (1)) {
			first.To (s, -1, new AnimatorCondition (s));
			c.AddState (s, 1.5f).To (states [0], 1);
		}
		return c;
	}

	/// <summary>A button wired to SkillList.OnclickedSkillButon with itself, as the inspector wires a skill button.</summary>
	public static GameObject SkillButton (string name, GameObject parent = null)
	{
		var go = SceneKit.Button (name, parent);
		go.GetComponent<UIButton> ().onClick.Add (new EventDelegate (() => SkillList.Instance.OnclickedSkillButon (go)));
		return go;
	}

	/// <summary>A skill icon for SkillList.SetSkill, as the slot game makes one: a skill
	/// button named for its category ("fire_0", "sword_2"), its stack states (each trigger goes to its
	/// state from any, which loops) and the GrowIcon.</summary>
	public static GameObject SkillIcon (string name)
	{
		var go = SkillButton (name);
		go.Add<Skill> ();
		var states = new[] { "Idle", "Skill1st", "Skill2nd", "Skill3rd", "Skill4th", "Skill5th", "Skill6th" };
		var c = new RuntimeAnimatorController ();
		foreach (var s in states) {
			var state = c.AddState (s, 1f, true);
			foreach (var t in states.Skip (1)) state.To (t, -1, If (t));
		}
		go.Add<Animator> (a => a.runtimeAnimatorController = c);
		SceneKit.Obj ("GrowIcon", go).SetActive (false);
		return go;
	}

	static AnimatorCondition If (string p) { return new AnimatorCondition (p); }

	/// <summary>The states CharacterMotionController follows; attack and death send the animation events.</summary>
	static RuntimeAnimatorController Moves (bool player)
	{
		var c = new RuntimeAnimatorController ();
		c.behaviours.Add (ScriptableObject.CreateInstance<StateMachineObservalbes> ());
		c.AddState ("wait", 1f, true).To ("run", -1, If ("Move")).To ("attack_01", -1, If ("Attack"));
		c.AddState ("run", 0.6f, true).To ("wait", -1, new AnimatorCondition ("Move", AnimatorConditionMode.IfNot)).To ("attack_01", -1, If ("Attack"));
		int combo = player ? 5 : 1;
		for (int i = 1; i <= combo; i++) {
			var s = c.AddState ("attack_0" + i, player ? 0.5f : 0.8f).Event (player ? 0.15f : 0.3f, "AnimationAttack" + i);
			if (i < combo) s.To ("attack_0" + (i + 1), 1, If ("Attack"), new AnimatorCondition ("AttackPhase", AnimatorConditionMode.Equals, i + 1));
			if (!player) s.Event (0.6f, "WeaponActiveFalse");
			s.To ("wait", 1);
		}
		c.AddState ("damage_s", 0.4f).To ("wait", 1);
		c.AddState ("dead", 0.8f).Event (0.8f, "DeadMotionEnd");
		c.anyState.Add (new AnimatorTransition { to = "dead", conditions = new[] { If ("Dead") } });
		if (player) { // the skill motion: its clip ("skl") is what SkillController overrides
			c.AddState ("ghostability").To ("wait", 1).motion = new AnimationClip { name = "30_mot_pl_skl_000" };
			c.anyState.Add (new AnimatorTransition { to = "ghostability", conditions = new[] { If ("Skill") } });
		}
		return c;
	}

	/// <summary>A character standing on its origin: box 1 x 2 x 1 above it.</summary>
	static GameObject Character (string name, string tag, bool player, Action<CharacterStatusManager> stats, Action<CharacterMoveController> move)
	{
		var go = SceneKit.Obj (name, null, tag);
		go.Add<CharacterController> (c => c.center = Vector3.up);
		go.Add<Rigidbody> (r => { r.isKinematic = player; r.constraints = RigidbodyConstraints.FreezeAll; });
		go.Add<Animator> (a => a.runtimeAnimatorController = Moves (player));
		go.Add<CharacterStatusManager> (s => {
			s.ATTACK_BUFF = s.DEFENCE_BUFF = 1;
			stats (s);
			s.MAX_HP = s.HP;
		});
		go.Add<CharacterMoveController> (m => { m.Player = player; move (m); });
		go.Add<CharacterMotionController> ();
		go.Add<CharacterActionController> ();
		return go;
	}

	/// <summary>The weapon's trigger reaches reach units in front of its holder, 1 unit up.</summary>
	static GameObject Weapon (string name, string layer, float reach)
	{
		var go = SceneKit.Obj (name);
		go.layer = LayerMask.NameToLayer (layer);
		go.Add<CapsuleCollider> (c => {
			c.isTrigger = true;
			c.enabled = false;
			c.direction = 0;
			c.radius = 0.3f;
			c.height = reach;
			c.center = new Vector3 (0, 1, reach / 2);
		});
		go.Add<WeaponAttackTrigger> ();
		return go;
	}

	static GameObject Player ()
	{
		var go = Character ("PlayerCharacter", "Player", true, s => {
			s.HP = 100;
			s.ATTACK = 10;
			s.DEFENCE = 2;
			s.CRITICAL = 10;
		}, m => {
			m.Speed = 3;
			m.AttackRange = 2;
			m.AttackedDelay = 1;
		});
		var spine = SceneKit.Obj ("Spine1", SceneKit.Obj ("Spine", SceneKit.Obj ("Hips", SceneKit.Obj ("Root", go))));
		foreach (var side in new[] { "Right", "Left" })
			SceneKit.Obj (side + "Hand", SceneKit.Obj (side + "ForeArm", SceneKit.Obj (side + "Arm", SceneKit.Obj (side + "Shoulder", spine))));
		go.Add<PlayerController> ();
		go.Add<PlayerAnimationEvent> ();
		go.Add<SkillController> (k => {
			k.SkillFireMotion = new AnimationClip { name = "30_mot_pl_skl_001" };
			k.SkillWaterMotion = new AnimationClip { name = "30_mot_pl_skl_002" };
			k.SkillWindMotion = new AnimationClip { name = "30_mot_pl_skl_003" };
		});
		return go;
	}

	static GameObject Enemy (int type, int hp, int attack, int defence, int coin)
	{
		var go = Character ("30_mod_en0" + type + "_000", "Enemy", false, s => {
			s.HP = hp;
			s.ATTACK = attack;
			s.DEFENCE = defence;
			s.DROP_COIN = coin;
			s.ENEMY_TYPE = type;
		}, m => {
			m.Speed = 1.5f;
			m.AttackRange = 1.5f;
			m.AttackedDelay = 2;
		});
		SceneKit.Obj ("Mesh", go, "Mesh").Add<SkinnedMeshRenderer> ();
		var weapon = Weapon ("Weapon", "Damage (Enemy)", 2.6f);
		weapon.transform.SetParent (go.transform, false);
		go.Add<EnemyController> (e => {
			e.Weapon = weapon;
			e.materials = Enumerable.Range (0, 5).Select (i => new Material { name = "en0" + type + "_mat" + i }).ToArray ();
		});
		go.Add<EnemyAnimationEvent> ();
		return go;
	}

	static GameObject Item (string name, string tag, float radius)
	{
		var go = SceneKit.Obj (name, null, tag);
		go.Add<SphereCollider> (c => { c.isTrigger = true; c.radius = radius; });
		go.Add<ItemController> ();
		return go;
	}
}
