/*
 * A trigger volume that deals skill damage through Owner's CharacterActionController to
 * Enemy-tagged colliders inside it. After each hit it sleeps its rigidbody and jumps far away;
 * after AttackDelay a coroutine wakes it, returns it to StartPosition and resets targetNum so
 * enemies are counted again on re-entry.
 */
using UnityEngine;
using System.Collections;

public class RangeAttackController : MonoBehaviour {

	public GameObject Owner;
	public float AttackDelay = 0.2f;
	public int MaxHitCount = 10;

	//状態
	public int Attribute;
	//ダメージの大きさ
	public float Damage;
	//ヒットした回数
	public int HitCount;
	//ヒット対象数
	public int targetNum;
	private Vector3 StartPosition;

	public RangeAttackController () {

	}
	
	// Use this for initialization
	void Start () {
		Initialize ();
	}

	public void Initialize(){
		//開始時の位置
		StartPosition = transform.position;
		HitCount = 0;
	}


	void OnTriggerEnter (Collider collider){
		if (collider.tag == "Enemy") {
			targetNum++;
		}
	}

	void OnTriggerStay (Collider collider){
		// Hits are capped at MaxHitCount times the counted targets: with 10 and two enemies the
		// cap is 20, and with no counted targets no hit happens.
		if (collider.tag == "Enemy" && Owner != null && HitCount < MaxHitCount*targetNum) {

			//アタックメソッドを呼ぶ
			Owner.GetComponent<CharacterActionController> ().SkillAttack (collider, Damage, Attribute);


			// Moving to the fixed world point (0,0,-10) takes the volume out of the enemies'
			// triggers until the coroutine puts it back.
			GetComponent<Rigidbody>().Sleep();
			//ヒットさせないようにする処理を入れる
			transform.position = Vector3.back*10;
			HitCount++;
			// One coroutine is started per hit, found by its method name.
			StartCoroutine ("activeCollider");
		}
	}

	private IEnumerator activeCollider(){

		yield return new WaitForSeconds(AttackDelay);
		GetComponent<Rigidbody>().WakeUp();
		transform.position = StartPosition;
		targetNum = 0;
	}
	
}
