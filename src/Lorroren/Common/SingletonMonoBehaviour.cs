/*
 * Provides one shared component per type T. Instance returns the cached component, or adds a new T
 * to the LorrorenRootObject game object. Awake records the first instance, and CheckInstance
 * destroys any other copy.
 */
using UnityEngine;

namespace Lorroren.Common {
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour 
	{
		static T instance;

		public static T Instance { 
			get {
				if(instance != null)
				{
					return instance;
				}
				LorrorenRootObject rootObject = LorrorenRootObject.Instance();
				instance = rootObject.gameObject.AddComponent<T>();
				return instance;
			}
		}
	 
		protected virtual void Awake() {
			Debug.Log ("OnAwake LorrorenSingletonBehaviour");
			// A live instance is kept, so CheckInstance on a later copy destroys that copy.
			if(instance == null) {
				instance = this as T;
			}
		}

		protected bool CheckInstance() {
			if(this == Instance){
				return true;
			} else {
				Destroy(this);
				return false;
			}
		}
	
	}
}
