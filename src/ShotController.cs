/*
 * Runs a projectile as a small state machine. ShotStart records the start point and queues Move
 * when Speed is positive. Each Update first derives a queued state from the current one (lifetime,
 * distance, hit outcome), then runs that state's entry action (SkillAttack on Hit, effect plus
 * pool release on Destroy), then moves the shot while in Move. Enemy triggers during Move queue
 * Hit; a penetrating shot then returns to Move, any other shot is destroyed.
 */
using UnityEngine;

public class ShotController : MonoBehaviour {

	//攻撃時のオーナーのオブジェクト
	public GameObject Owner;
	//ヒット時のエフェクト
	public GameObject HitEffect;

	//攻撃属性
	public int Attribute;

	//ダメージの大きさ
	public float Damage;

	public Vector3 SrartPoint;
	public Vector3 TargetPoint;

	//現在の状態
	public State nowState = State.None;
	//次の状態
	public State nextState = State.None;

	//貫通判定（貫通するかどうか）
	public bool Penetration;

	//前フレームの位置
	private Vector3 prevPosition;

	//ヒットした衝突判定
	private Collider hitObject = null;

	public float Speed = 1f;
	private float maxDistance = 4.5f;
	public float lifetime = 2f;
	private float timer = 0f;

	public enum State{
		None,   //初期状態
		Move,   //移動状態
		Hit,    //被弾状態
		Destroy,//破棄状態
	}

	public ShotController () {
		
	}
	// Use this for initialization
	void Start () {
		ShotStart ();
	}

	public void ShotStart(){
		//開始位置を記録
		SrartPoint = prevPosition = transform.position;
		timer = 0f;

		if (Speed > 0) {

			nextState = State.Move;
			
		}


	}
	
	// Update is called once per frame
	void Update () {


		#region 状態遷移
		//状態遷移
		switch (nextState) {
		// This block only runs when nothing is queued, so a Hit queued by a trigger is not
		// overwritten by the lifetime or distance checks.
		case State.None:
			switch (nowState) {
			case State.None:
				
				if (Speed > 0) {
					
					nextState = State.Move;
				}
				
				break;
			case State.Move:

				// timer counts seconds spent in Move; with lifetime 2 the shot is queued for
				// Destroy after 2 s.
				timer+=Time.deltaTime;
				//弾の生存時間
				if(timer > lifetime){
					nextState = State.Destroy;
				}

				//一定距離行ったら消す
				if(Vector3.Distance(SrartPoint,transform.position) > maxDistance){
					nextState = State.Destroy;
				}

				break;

			case State.Hit:


				if(!Penetration){//貫通じゃなかったら消す
					nextState = State.Destroy;
				}else{
					nextState = State.Move;
				}

				break;
			}
			break;
		}
		#endregion

		#region 状態遷移
		//状態遷移
		if (nextState != State.None) {
			switch (nextState) {
			case State.Move:
				break;
			case State.Hit:
					// hitObject is the last enemy collider reported by a trigger; Owner must be
					// set here.
					Owner.GetComponent<CharacterActionController> ().SkillAttack (hitObject, Damage, Attribute);
				break;

			case State.Destroy:

				//消滅エフェクト
				if(HitEffect != null){
					GameObject hitEffectObj;
					hitEffectObj = ObjectPool.instance.GetGameObject(HitEffect,this.gameObject.transform.position,Quaternion.identity);
					hitEffectObj.transform.position = transform.position;
					ObjectPool.instance.ReleaseGameObject(hitEffectObj,2.0f);
				}
				ObjectPool.instance.ReleaseGameObject(this.gameObject);
				break;
			}
			


			// The queued state becomes current and the queue is cleared, so each entry action runs
			// once per transition.
			nowState = nextState;
			nextState = State.None;
		}
		#endregion

		#region 更新処理
		switch (nowState) {
		case State.Move:
			// TargetPoint is used as a per-frame step, not scaled by deltaTime: Speed 1 and
			// TargetPoint (0.1,0,0) move 0.1 units each frame.
			transform.Translate(Speed*TargetPoint,Space.World);

			prevPosition = this.gameObject.transform.position;

			if(Vector3.Distance(SrartPoint,transform.position) >2.0f){
				// Once the shot is over 2 units from SrartPoint, SrartPoint is reset to 5 units
				// behind it, which exceeds maxDistance 4.5; e.g. starting at x 0 moving +x, at x
				// 2.1 it becomes -2.9 and the next Update queues Destroy.
				SrartPoint = transform.position + Vector3.Normalize(SrartPoint - transform.position)*5.0f;
			}
			break;
		case State.Hit:
			break;
		}
		#endregion
	}

	void OnTriggerEnter (Collider collider){
		if (collider.tag == "Enemy" && nowState == State.Move) {
			hitObject = collider;

			nextState = State.Hit;
		}
	}

	/// <summary>
	/// Stay also queues Hit, so a penetrating shot can hit the same enemy again each time it
	/// returns to Move while still overlapping.
	/// </summary>
	void OnTriggerStay (Collider collider){
		if (collider.tag == "Enemy" && nowState == State.Move ) {
			hitObject = collider;
			
			nextState = State.Hit;
		}
	}

}
