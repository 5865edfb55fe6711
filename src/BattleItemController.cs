/*
 * Spawns battle pickups from pooled prefabs that Awake loads. PopCoin launches a number of coins
 * upward with physics. PopItem maps item ids 1–4 to prefabs, tweens the item up and to the right,
 * schedules its return to the pool after six seconds, and starts showTap. showTap waits, then maps
 * the item's screen position into the UI camera's space, places a tap marker there and links the
 * marker and the item to each other. Every spawned object is parented under the character
 * container and targets the object tagged Player.
 */
using UnityEngine;
using System.Collections;

public class BattleItemController : MonoBehaviour {

	public GameObject Coin;
	public GameObject Item1;
	public GameObject Item2;
	public GameObject Item3;
	public GameObject Item4;

	public GameObject TapMarker;

	private GameObject characterContainer;
	private Camera uiCamera;
	private GameObject battleUIRoot;

	/// <summary>
	/// battleUIRoot has to be found first, because the UI camera is looked up beneath it at the
	/// end.
	/// </summary>
	void Awake() {
		battleUIRoot = GameObject.Find ("/BattleUIRoot");

		Coin = (GameObject)Resources.Load ("TeamBresources/Prefab/Item/Coin");
		Item1 = (GameObject)Resources.Load ("TeamBresources/Prefab/Item/StoneFire");
		Item2 = (GameObject)Resources.Load ("TeamBresources/Prefab/Item/StoneWater");
		Item3 = (GameObject)Resources.Load ("TeamBresources/Prefab/Item/StoneWind");
		Item4 = (GameObject)Resources.Load ("TeamBresources/Prefab/Item/Stone7");

		characterContainer = GameObject.Find ("/Root/CharacterContainer");

		TapMarker = (GameObject)Resources.Load ("TeamBresources/Prefab/Effect/UIEffect/GetItemTarget");
		uiCamera = battleUIRoot.transform.Find ("Camera").GetComponent<Camera> ();
	}

	void Update () {
	
	}

	public void PopCoin(int count, Vector3 position) {
		for (int i = 0; i < count; i++) {

			GameObject newCoin = ObjectPool.instance.GetGameObject (Coin, position, Quaternion.identity);
			newCoin.transform.parent = characterContainer.transform;
			newCoin.GetComponent<Animator> ().enabled = true;
			newCoin.GetComponent<SphereCollider> ().enabled = true;
			// x is drawn from [-2, 2] and y from [4, 10], while z stays 0, so coins scatter upward
			// within the battle plane.
			newCoin.GetComponent<Rigidbody> ().velocity = new Vector3 (Random.Range (-2f, 2f), Random.Range (4f, 10f), 0f);
			newCoin.GetComponent<Rigidbody> ().useGravity = true;
			newCoin.GetComponent<ItemController> ().Initialize ();
			newCoin.GetComponent<ItemController> ().MoveTarget = GameObject.FindGameObjectWithTag ("Player");
		}
	}

	public void PopItem(int itemId, Vector3 position) {
		GameObject item;
		// Any id outside 1–4 leaves item null, and nothing is spawned.
		switch (itemId) {
		case 1:
			item = Item1;
			break;
		case 2:
			item = Item2;
			break;
		case 3:
			item = Item3;
			break;
		case 4:
			item = Item4;
			break;
		default:
			item = null;
			break;
		}

		if (item != null) {
			// For position (0,0,0), the item starts at (0,1,-1.5) and tweens over 0.3 s to
			// (2,3,0).
			GameObject newItem = ObjectPool.instance.GetGameObject (item, position + Vector3.up + Vector3.back * 1.5f, Quaternion.identity);
			// A reused pooled object can still carry an iTween component from an earlier tween, so
			// it is removed before the new MoveTo.
			if (newItem.GetComponent<iTween> () != null) {
				Destroy (newItem.GetComponent<iTween> ());
			}
			newItem.transform.parent = characterContainer.transform;
			iTween.MoveTo (newItem, iTween.Hash ("position", position + Vector3.up * 3f + Vector3.right * 2f, "time", 0.3f, "delay", 0.02f, "easetype", iTween.EaseType.easeOutSine));
			if(newItem.GetComponent<SphereCollider> () != null) newItem.GetComponent<SphereCollider> ().enabled = true;
			newItem.GetComponent<ItemController> ().Initialize ();
			newItem.GetComponent<ItemController> ().MoveTarget = GameObject.FindGameObjectWithTag ("Player");
			newItem.GetComponent<ItemController> ().ItemID = itemId;
			// The item is released after 6 s, well after showTap runs at 0.7 s.
			ObjectPool.instance.ReleaseGameObject (newItem, 6f);

			StartCoroutine (showTap (newItem));

		}
	}

	IEnumerator showTap(GameObject item) {
		yield return new WaitForSeconds (0.7f);
		// Viewport coordinates span 0–1 for both cameras, so this maps the item's screen spot into
		// UI space; z is then set to 0 to keep the marker in the UI plane.
		Vector3 targetPosition = Camera.main.WorldToViewportPoint (item.transform.position);
		Vector3 newPosition = uiCamera.ViewportToWorldPoint (targetPosition);
		newPosition.z = 0f;
		GameObject tap = ObjectPool.instance.GetGameObject (TapMarker, newPosition, Quaternion.identity);
		tap.GetComponent<TargetCursorController> ().enabled = true;
		tap.transform.parent = battleUIRoot.transform;
		tap.transform.localScale = Vector3.one;
		tap.GetComponent<GetItemCursorController> ().uiCamera = uiCamera;
		tap.GetComponent<GetItemCursorController> ().Target = item;
		item.GetComponent<ItemController> ().GetItemTarget = tap;
	}
}
