/*
 * Builds a row of digit sprites for an integer under a given parent, one instantiated NumCounter
 * prefab per decimal digit; Start loads the prefab, so MakeNumCounter works only after Start, and
 * Instance is the first copy to awake.
 */
using UnityEngine;

public class MissionNum : MonoBehaviour
{
		private static MissionNum _instance;
		
		private GameObject counter;

		public static MissionNum Instance {
				get {
						return _instance;
				}
		}

		void Awake ()
		{				
				if (!_instance) {
						_instance = this;
				}
		}

		// Use this for initialization
		void Start ()
		{				
				counter = Resources.Load ("TeamBresources/Battle/NumCounter") as GameObject;
		}

		public void MakeNumCounter (int numStr, GameObject obj)
		{
				GameObject counterParent = new GameObject ();
				counterParent.name = "Counter";
				string theString = numStr.ToString ();
				// Clears the parent's existing children so a redrawn number does not pile onto the
				// old one; Destroy takes effect at frame end.
				foreach(Transform c in obj.transform){
			Destroy(c.gameObject);
		}

				for (int i = 0; i < theString.Length; i++) {
						string strNum = theString.Substring (i, 1);
						GameObject go = Instantiate (counter) as GameObject;
						go.transform.parent = obj.transform;
						go.transform.localPosition = Vector3.zero;
						go.transform.localScale = Vector3.one;
						// Digits sit 65 units apart, left to right: 120 puts '1' at 0, '2' at 65
						// and '0' at 130.
						go.transform.localPosition = Vector3.right * (i * 65);
						go.GetComponent<UISprite> ().spriteName = "score_" + strNum;
				go.GetComponent<UISprite> ().depth = 505;
				}
				Destroy (counterParent);
		}
}
