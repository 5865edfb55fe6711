using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reuses copies of prefabs: released copies stay inactive until the next GetGameObject of the
/// same prefab. Made on first use, so it is there from any Awake.
/// </summary>
public class ObjectPool : MonoBehaviour
{
	private static ObjectPool _instance;
	private Dictionary<GameObject, List<GameObject>> pool = new Dictionary<GameObject, List<GameObject>> ();
	private Dictionary<GameObject, int> taken = new Dictionary<GameObject, int> ();

	public static ObjectPool instance {
		get {
			if (!_instance) {
				_instance = new GameObject ("ObjectPool").AddComponent<ObjectPool> ();
			}
			return _instance;
		}
	}

	public GameObject GetGameObject (GameObject prefab, Vector3 position, Quaternion rotation)
	{
		if (!pool.ContainsKey (prefab)) {
			pool [prefab] = new List<GameObject> ();
		}
		List<GameObject> list = pool [prefab];
		list.RemoveAll (go => go == null);
		foreach (GameObject go in list) {
			if (!go.activeSelf) {
				taken [go] = Taken (go) + 1;
				go.transform.position = position;
				go.transform.rotation = rotation;
				go.SetActive (true);
				return go;
			}
		}
		GameObject obj = (GameObject)Instantiate (prefab, position, rotation);
		// kept under the pool until a caller moves it (an enemy's first initialize reads its parent)
		obj.transform.parent = transform;
		list.Add (obj);
		return obj;
	}

	public void ReleaseGameObject (GameObject go)
	{
		go.SetActive (false);
	}

	public void ReleaseGameObject (GameObject go, float delay)
	{
		StartCoroutine (releaseLater (go, delay));
	}

	int Taken (GameObject go)
	{
		int n;
		taken.TryGetValue (go, out n);
		return n;
	}

	IEnumerator releaseLater (GameObject go, float delay)
	{
		int n = Taken (go);
		yield return new WaitForSeconds (delay);
		// a copy released meanwhile and taken again is not this request's any more
		if (go != null && Taken (go) == n) {
			ReleaseGameObject (go);
		}
	}
}
