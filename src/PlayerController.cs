/*
 * On Awake, instantiates the W001 weapon prefab, attaches it under the right-hand bone found by a
 * fixed path and links its WeaponAttackTrigger to this object's CharacterActionController so
 * weapon hits report back; it also turns the player 180 degrees about Y.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	private GameObject root;
	public GameObject Weapon;

	public PlayerController () {

	}

	void Awake()
	{
		//武器を生成
		setWeapon ();
		this.transform.eulerAngles = Vector3.up * 180f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	private void setWeapon()
	{
		// If the bone path does not match the model, Find returns null and .gameObject throws.
		GameObject	RightHand = this.transform.Find ("Root/Hips/Spine/Spine1/RightShoulder/RightArm/RightForeArm/RightHand").gameObject;
		GameObject LeftHand = this.transform.Find ("Root/Hips/Spine/Spine1/LeftShoulder/LeftArm/LeftForeArm/LeftHand").gameObject;
		Weapon = GameObject.Instantiate ((GameObject)Resources.Load ("TeamBresources/Prefab/Weapon/W001"),this.transform.position,Quaternion.identity) as GameObject;
		// Assigning transform.parent keeps the world position, so the weapon stays at the player's
		// position rather than snapping to the hand.
		Weapon.transform.parent = RightHand.transform;
		//攻撃判定のスクリプトにプレイヤーのスクリプトの情報を与える
		Weapon.GetComponent<WeaponAttackTrigger> ().characterActionController = this.GetComponent<CharacterActionController>();

	}


}
