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
				go.transform.position = position;
				go.transform.rotation = rotation;
				go.SetActive (true);
				return go;
			}
		}
		GameObject obj = (GameObject)Instantiate (prefab, position, rotation);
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

	IEnumerator releaseLater (GameObject go, float delay)
	{
		yield return new WaitForSeconds (delay);
		if (go != null) {
			ReleaseGameObject (go);
		}
	}
}
