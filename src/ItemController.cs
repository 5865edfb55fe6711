/*
 * Drives a dropped pickup. A Coin-tagged object falls under physics until its trigger meets
 * Ground, is then pinned in place by Update, and 0.3 s later GetItem counts it, tweens it toward
 * MoveTarget and lets completeHandler play the effect and sound and return it to the pool. An
 * Item-tagged object skips the tween: GetItem calls completeHandler directly, which adds ItemID,
 * and then releases GetItemTarget.
 */
using UnityEngine;

public class ItemController : MonoBehaviour {

	public int ItemID;
	private bool isGround;
	private bool isGet;
	private Vector3 groundPosition;
	private BattleEffectController battleEffectController;

	public GameObject MoveTarget;
	public GameObject GetItemTarget;

	public ItemController () {

	}

	// Use this for initialization
	void Start () {
		battleEffectController = GameObject.Find ("/Root").GetComponent<BattleEffectController> ();
		Initialize ();
	}

	public void Initialize(){
		isGet = false;
		isGround = false;
	}
	// Update is called once per frame
	void Update () {
		//地面についたらそこで止めておく
		if (isGround&&!isGet) {
			// Velocity is cleared and z forced to -1.5 every frame while grounded; setting isGet
			// stops this so the tween can move the object.
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			groundPosition.z = -1.5f;
			
			transform.position = groundPosition;
		}
	}


	void OnTriggerEnter (Collider collider){
		//地面についたフラグを立てて地面に振動する
		if (collider.tag == "Ground"&&gameObject.tag == "Coin") {
			isGround = true;
			GetComponent<Rigidbody>().Sleep();
			GetComponent<Rigidbody>().useGravity = false;
			// Rest point is the sphere bounds' minimum corner raised 0.3; e.g. a minimum y of -0.2
			// gives y 0.1.
			groundPosition = GetComponent<SphereCollider>().bounds.min + Vector3.up*0.3f;

			if(gameObject.tag == "Coin"){
				//ちょっと経ったらコイン取得判定
				Invoke("GetItem",0.3f);
			}
		}
	}

	//---------------------------------------
	//コインを手に入れる
	//---------------------------------------
	public void GetItem(){
		//コアイテム
		if (this.gameObject.tag == "Coin") {
			int result = CommonData.Instance.AddCoin(1);//共通データにコインを加算し、加算後の個数を取得

			GetComponent<SphereCollider>().enabled = false;//コリジョン無効

			//金額画面の位置へ移動させる。
			Vector3 movePosition = MoveTarget.transform.position - Vector3.forward*3.0f + Vector3.up*1.2f;
			isGet = true;
			// Target is MoveTarget shifted 3 toward the camera side and 1.2 up: a MoveTarget at
			// (0,0,0) gives (0,1.2,-3); completeHandler runs when the 0.3 s tween ends.
			iTween.MoveTo(this.gameObject,iTween.Hash("position",movePosition,"time",0.3f,
			                                          "easetype",iTween.EaseType.easeInQuad,"oncomplete","completeHandler"));
		//イベントアイテム
		} else if (GetItemTarget != null && gameObject.tag =="Item") {
			GetComponent<SphereCollider>().enabled = false;//コリジョン無効
			Vector3 movePosition = MoveTarget.transform.position - Vector3.forward*3.0f + Vector3.up*1.2f;
			isGet = true;
			// completeHandler adds ItemID and releases this object before the second effect is
			// played at the item's own position.
			completeHandler();
			battleEffectController.PlayItemGetEffect(this.transform.position);
			ObjectPool.instance.ReleaseGameObject(GetItemTarget);
		}


	}


	//移動完了後処理
	private void completeHandler(){ 
		//ゲットエフェクト
		battleEffectController.PlayItemGetEffect (MoveTarget.transform.position - Vector3.forward*3.0f + Vector3.up*1.6f);
		if (this.gameObject.tag == "Coin") {
			AudioManager.Instance.Coin02SE();
		}else if(this.gameObject.tag =="Item") {
			CommonData.Instance.AddItem(ItemID);
		}
		// The object is returned to the pool rather than destroyed.
		ObjectPool.instance.ReleaseGameObject (this.gameObject);
	}

}
