/*
 * Handlers that switch the enemy weapon's hit collider on and off and report attack and death
 * progress to CharacterMoveController. Initialize must run first, because the other handlers use
 * the cached weapon and collider.
 */
using UnityEngine;

public class EnemyAnimationEvent : MonoBehaviour {

  GameObject weapon;
  CapsuleCollider weaponCollider;

  void Start () {
    Initialize();
  }
  
  // Initialize
  public void Initialize () {
    weapon = this.GetComponent<EnemyController>().Weapon;
    weaponCollider = this.GetComponent<EnemyController>().WeaponCollider;
  }

  //攻撃
  public void AnimationAttack1 () {
    weaponCollider.enabled = true;
    weapon.GetComponent<WeaponAttackTrigger>().AttackFactor = 1.0f;
    // Zeroing timer restarts the AttackedDelay cooldown, and setting NextState to Idle ends the
    // enemy's Attack state.
    GetComponent<CharacterMoveController>().timer = 0;
    GetComponent<CharacterMoveController>().NextState = CharacterMoveController.CharacterState.Idle;

  }

  public void DeadMotionEnd () {
  	gameObject.GetComponent<CharacterMoveController>().DeadEnd = true;
  }

  public void WeaponActiveFalse () {
    weaponCollider.enabled = false;
  }
}
