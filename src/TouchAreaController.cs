/*
 * Turns taps on this UI area into player commands. OnClick raycasts from the main camera and acts
 * on the tag of the hit: for an enemy it sets the tapped attack target, for an item it collects
 * it, and for the ground it sets a point to move to. Enemy and ground taps also spawn a
 * TargetCarsor child. Update removes each cursor once the player's CharacterMoveController no
 * longer holds the matching target. Taps are ignored unless the battle state is Playing.
 */
using UnityEngine;

public class TouchAreaController : MonoBehaviour
{
	private GameObject player;
	public GameObject TargetCarsor;
	private Camera uiCamera;
	private BattleController battleController;

	private void Start ()
	{
		player = GameObject.FindGameObjectWithTag ("Player");
		uiCamera = transform.parent.transform.Find ("Camera").GetComponent<Camera> ();
		battleController = GameObject.Find ("/Root").GetComponent<BattleController> ();
	}

	private void Update ()
	{
		// プレイヤーが死んでいる場合取得しなおす
		if (player == null) {
			player = GameObject.FindGameObjectWithTag ("Player");
			return;
		}
		
		// ポイント選択状態が解除された場合、ポインタを削除する
		if (player.GetComponent<CharacterMoveController> ().TapTarget == Vector3.zero && transform.Find ("TargetPointCursor") != null) {
			Destroy (transform.Find ("TargetPointCursor").gameObject);
		}
		
		//　エネミー選択状態が解除された場合、ポインタを削除する
		if (player.GetComponent<CharacterMoveController> ().TappedAttackTarget == null && transform.Find ("TargetObjectCursor") != null) {
			Destroy (transform.Find ("TargetObjectCursor").gameObject);
		}
	}
	
	private void OnClick ()
	{
		// 敵の攻撃待機中はキャラクターを動かさない
		if (battleController.NowState != BattleController.BattleState.Playing) {
			return;
		}
		
		Vector3 p = Input.mousePosition;
		Vector3 pp = Camera.main.ScreenToWorldPoint (p);

		// プレイヤーが死んでいる場合取得しなおす
		if (player == null) {
			player = GameObject.FindGameObjectWithTag ("Player");
		}
		
		// Each tap first clears every cursor child and both targets, so a tap that hits nothing
		// leaves the player with no target.
		foreach (Transform child in gameObject.transform) {
			Destroy (child.gameObject);
		}
		
		// ターゲット情報を初期化する
		player.GetComponent<CharacterMoveController> ().AttackTarget = null;
		player.GetComponent<CharacterMoveController> ().TapTarget = Vector3.zero;
		
		// RayCastでタイプされたものを探知
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		
		//Rayの長さ40
		if (Physics.Raycast (ray, out hit, 40)) {
			
			//チュートリアル実行中は、チュートリアル進捗が完了していない場合終了
			if(! ResultData.Instance.IsTutorialCleaed()){
				// This check runs only after a hit. While the tutorial is unfinished, a tap that
				// hits something still clears the targets but sets nothing new.
				return;
			}
			//敵へのタップ時　敵を攻撃対象にする
			if (hit.collider.gameObject.tag == "Enemy") {
				player.GetComponent<CharacterMoveController> ().AttackTarget = null;
				player.GetComponent<CharacterMoveController> ().TappedAttackTarget = hit.collider.gameObject;
				player.GetComponent<CharacterMoveController> ().NextState = CharacterMoveController.CharacterState.Idle;
				
				// ターゲットカーソルを表示
				Vector3 target = Camera.main.WorldToViewportPoint (hit.collider.gameObject.transform.position);
				// This position only matters for the first frame; after that,
				// TargetCursorController moves the cursor every Update from TargetObject.
				Vector3 newPosition = uiCamera.ViewportToWorldPoint (target);
				GameObject cursor = Instantiate (TargetCarsor, newPosition, this.transform.rotation) as GameObject;
				cursor.name = "TargetObjectCursor";
				cursor.transform.parent = this.transform;
				cursor.transform.localScale = Vector3.one;
				cursor.GetComponent<TargetCursorController> ().TargetObject = hit.collider.gameObject;
				
			//アイテムタップの場合、移動なしで取得
			} else if (hit.collider.gameObject.tag == "Item") {
				// アイテムを回収する
				hit.collider.gameObject.GetComponent<ItemController> ().GetItem ();
				
			//ボードタップの場合、移動対象にする
			} else if (hit.collider.gameObject.tag == "Ground") {
				// A ground hit exactly at the world origin stores Vector3.zero, which Update and
				// TargetCursorController both read as no point.
				player.GetComponent<CharacterMoveController> ().TapTarget = hit.point;
				
				// ターゲットカーソルを表示
				Vector3 target = Camera.main.WorldToViewportPoint (hit.point);
				target.z = 0;
				Vector3 newPosition = uiCamera.ViewportToWorldPoint (target);
				GameObject cursor = Instantiate (TargetCarsor, newPosition, this.transform.rotation) as GameObject;
				cursor.name = "TargetPointCursor";
				cursor.transform.parent = this.transform;
				cursor.transform.localScale = Vector3.one;
				cursor.GetComponent<TargetCursorController> ().TargetPoint = hit.point;
				
				player.GetComponent<CharacterMoveController> ().NextState = CharacterMoveController.CharacterState.Idle;
			}
		}
	}
}
