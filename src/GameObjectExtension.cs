using UnityEngine;

public static class GameObjectExtension
{
	/// <summary>
	/// A descendant (or self) by name, searched whatever the parents' state; without
	/// includeInactive an object that is itself inactive is skipped. Null if none.
	/// </summary>
	public static GameObject FindDeep (this GameObject self, string name, bool includeInactive = false)
	{
		foreach (Transform t in self.GetComponentsInChildren<Transform> (true)) {
			if (t.name == name && (includeInactive || t.gameObject.activeSelf)) {
				return t.gameObject;
			}
		}
		return null;
	}
}
