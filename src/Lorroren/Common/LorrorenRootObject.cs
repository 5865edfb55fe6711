using UnityEngine;

namespace Lorroren.Common
{
	/// <summary>
	/// Host GameObject shared by the singleton components, kept alive across scene loads.
	/// </summary>
	public class LorrorenRootObject : MonoBehaviour
	{
		private static LorrorenRootObject instance = null;

		public LorrorenRootObject() {

		}

		public static LorrorenRootObject Instance() {
	 
			if (instance != null)
				return instance;

			instance = new GameObject("LorrorenRootObject").AddComponent<LorrorenRootObject>();
			DontDestroyOnLoad(instance);
			return instance;
		}

		// Use this for initialization
		private void Awake()
		{
			// AddComponent runs Awake at once, so instance is already set before Instance()
			// assigns it.
			instance = this;
		}

		// Use this for initialization
		void Start () {
	
		}
		
		// Update is called once per frame
		void Update () {
	
		}
	}
}
