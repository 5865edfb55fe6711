/*
 * Handlers for the player's five attack steps. Each turns on the weapon's capsule collider and
 * sets its damage multiplier. The collider is turned off again when CharacterMotionController sees
 * the wait state begin.
 */
using UnityEngine;

public class PlayerAnimationEvent : MonoBehaviour {
	
  GameObject weapon;
  
  // Use this for initialization
  void Start () {
    weapon = this.GetComponent<PlayerController>().Weapon;
  }
  
  public void AnimationAttack1 () {
    weaponActive();
    // The multiplier grows along the combo: 1.0, 1.2, 1.3, 1.6, then 2.0 for the fifth step.
    weapon.GetComponent<WeaponAttackTrigger>().AttackFactor = 1.0f;
  }
  public void AnimationAttack2 () {
    weaponActive();
    weapon.GetComponent<WeaponAttackTrigger>().AttackFactor = 1.2f;
  }
  public void AnimationAttack3 () {
    weaponActive();
    weapon.GetComponent<WeaponAttackTrigger>().AttackFactor = 1.3f;
  }
  public void AnimationAttack4 () {
    weaponActive();
    weapon.GetComponent<WeaponAttackTrigger>().AttackFactor = 1.6f;
  }
  public void AnimationAttack5 () {
    weaponActive();
    weapon.GetComponent<WeaponAttackTrigger>().AttackFactor = 2.0f;
    // Only the final step resets timer, so the AttackedDelay cooldown starts once the full combo
    // has been thrown.
    GetComponent<CharacterMoveController>().timer = 0;
  }
  void weaponActive () {
    weapon.GetComponent<CapsuleCollider>().enabled = true;
  }
  
  public void DeadMotionEnd () {
  	gameObject.GetComponent<CharacterMoveController>().DeadEnd = true;
  }
}
