/*
 * A weapon hitbox whose layer chooses its side: on Damage (Player) it reacts to Enemy-tagged
 * colliders, on Damage (Enemy) to Player-tagged ones. A hit forwards the collider and AttackFactor
 * to characterActionController.Attack and disables the CapsuleCollider, so one enabled period
 * lands at most one hit. Leaving a valid target, or a call to NonActiveWeapon, also disables the
 * collider.
 */
using UnityEngine;

public class WeaponAttackTrigger : MonoBehaviour {

	public float AttackFactor;//攻撃係数

	//攻撃を与えたキャラクターのスクリプト
	public CharacterActionController characterActionController;

	public WeaponAttackTrigger () {

	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider collider){

		// NameToLayer returns -1 for an unknown layer name, in which case neither branch matches
		// and nothing happens.
		if (this.gameObject.layer == LayerMask.NameToLayer ("Damage (Player)")) {
			if(collider.tag == "Enemy"){
				// characterActionController must be set before a hit; PlayerController assigns it
				// when creating the weapon.
				characterActionController.Attack(collider,AttackFactor);
				this.GetComponent<CapsuleCollider>().enabled = false;
			}
		}else if (this.gameObject.layer == LayerMask.NameToLayer ("Damage (Enemy)")) {
			if(collider.tag == "Player"){
				characterActionController.Attack(collider,AttackFactor);
				this.GetComponent<CapsuleCollider>().enabled = false;
			}
		}
	}

	void OnTriggerExit(Collider collider){
		if (this.gameObject.layer == LayerMask.NameToLayer ("Damage (Player)")) {
			if(collider.tag == "Enemy"){
				// Leaving a valid target disables the collider too, even if no hit was registered.
				this.GetComponent<CapsuleCollider>().enabled = false;
			}
		}else if (this.gameObject.layer == LayerMask.NameToLayer ("Damage (Enemy)")) {
			if(collider.tag == "Player"){
				this.GetComponent<CapsuleCollider>().enabled = false;
			}
		}
	}




	//-----------------------------------------------
	// Conectorから呼び出し
	//-----------------------------------------------
	public void NonActiveWeapon(){
		//非アクティブにする
		GetComponent<CapsuleCollider> ().enabled = false;
	}
	//-----------------------------------------------
}
