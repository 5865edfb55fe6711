/*
 * Applies this character's attacks to another collider's CharacterStatusManager. Attack computes
 * ATTACK × attackFactor × ATTACK_BUFF minus the target's buffed defence and subtracts it from HP
 * unless the target has SuperArmor. It then triggers the target's damage reaction, a hit effect, a
 * sound and a floating damage number. SkillAttack doubles damage for matching attribute pairs and
 * applies it without defence or armour checks. Initialize, which Start calls, caches scene objects
 * and this object's components, and must run before either attack.
 */
using UnityEngine;

public class CharacterActionController : MonoBehaviour {

	private GameObject root;
	private GameObject damegeCounterContainer;
	private CharacterStatusManager myStatus;
	private CharacterMoveController myController;

	void Start () {
		Initialize ();

	}

	public void Initialize() {
		root = GameObject.Find ("/Root");
		damegeCounterContainer = GameObject.Find ("/BattleUIRoot/DamegeCounterContainer");
		myStatus = GetComponent<CharacterStatusManager>();
		myController = GetComponent<CharacterMoveController> ();
	}

	void Update () {
	
	}

	public void Attack(Collider target, float attackFactor) {
		CharacterStatusManager targetStatus = target.GetComponent<CharacterStatusManager> ();

		// Range(0, 100) for ints excludes 100, giving 0–99, so critical works as a percent. For
		// example, 20 + 5 crits on 25 of the 100 values.
		int random = Random.Range (0, 100);
		int critical = myStatus.CRITICAL + myStatus.CRITICAL_BUFF;
		float damage = myStatus.ATTACK * attackFactor * myStatus.ATTACK_BUFF;
		float targetDeffence = targetStatus.DEFENCE * targetStatus.DEFENCE_BUFF;

		Vector3 hitPosition;
		bool? critical_flg = null;

		if (!target.GetComponent<CharacterMoveController> ().SuperArmor) {

			// Example: ATTACK 20, factor 1.5 and buff 1 give 30; a defence of 8 leaves 22. A
			// defence of 40 clamps the damage to 0 rather than healing.
			if (targetDeffence > damage) {
				damage = 0;
			} else {
				damage -= targetDeffence;
			}

			// The hit point sits on the face of the target's bounds nearer the attacker, at this
			// character's vertical center.
			if (transform.position.x < target.transform.position.x) {
				hitPosition = new Vector3 (target.bounds.min.x, GetComponent<CharacterController>().bounds.center.y, 0f);
			}
			else {
				hitPosition = new Vector3 (target.bounds.max.x, GetComponent<CharacterController>().bounds.center.y, 0f);
			}

			targetStatus.HP -= Mathf.FloorToInt (damage);
			if (targetStatus.HP < 0) {
				targetStatus.HP = 0;
			}

			target.gameObject.GetComponent<CharacterMoveController> ().Damaged (hitPosition);
			root.GetComponent<BattleEffectController> ().PlayHitEffect (1, hitPosition);

			// Only a player attacker can land a critical, which also pops 3 coins at the target.
			if (random < critical && myController.Player) {
				AudioManager.Instance.CriticalSE ();
				root.GetComponent<BattleItemController> ().PopCoin (3, target.transform.position);
				critical_flg = true;
			} else if (target.gameObject.tag == "Player") {
				AudioManager.Instance.DamageSE ();
			} else {
				AudioManager.Instance.AttackSE ();
			}

			damegeCounterContainer.GetComponent<DamageCounterController> ().MakeDamageCounter (
				Mathf.FloorToInt (damage), target.bounds.center + Vector3.up * 1f,
				critical_flg);

		}
	}

	public void SkillAttack(Collider target, float damage, int attribute) {
		int targetAttribute = target.gameObject.GetComponent<CharacterStatusManager> ().ATTRIBUTE;
		bool? fireWeakness_flg = null;

		// Attribute 1 doubles against 3, 2 against 1, and 3 against 2; 0 or any other value never
		// doubles. For example, 40 damage of attribute 2 against attribute 1 deals 80.
		switch (attribute) {
		case 0:
			fireWeakness_flg = null;
			break;
		case 1:
			if (targetAttribute == 3) {
				damage *= 2f;
				fireWeakness_flg = true;
			}
			break;
		case 2:
			if (targetAttribute == 1) {
				damage *= 2f;
				fireWeakness_flg = true;
			}
			break;
		case 3:
			if (targetAttribute == 2) {
				damage *= 2f;
				fireWeakness_flg = true;
			}
			break;
		default:
			break;
		}


		// The int cast drops the fraction, e.g. 12.7 deals 12, and HP is not clamped at zero here.
		target.gameObject.GetComponent<CharacterStatusManager> ().HP -= (int)damage;
		target.gameObject.GetComponent<CharacterMoveController> ().Damaged (target.bounds.center);
		root.GetComponent<BattleEffectController> ().PlayHitEffect (1, target.bounds.center);
		damegeCounterContainer.GetComponent<DamageCounterController> ().MakeDamageCounter (
			Mathf.FloorToInt (damage), target.bounds.center + Vector3.up * 1.3f,
			fireWeakness_flg);
	}

	public void Damage(int damage, float attackFactor) {

	}
}
