/*
 * Builds a row of result digit sprites under a parent in the same way as the mission counter, but
 * with a 40-unit spacing and each sprite sized 40 by 44; Start loads the prefab, so calls work
 * only after Start.
 */
using UnityEngine;

public class ResultNum : MonoBehaviour
{
		private static ResultNum _instance;
		
		private GameObject counter;

		public static ResultNum Instance {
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
				// Zero draws nothing. Existing children are not cleared, so repeated calls on one
				// parent stack their digits.
				if (numStr == 0)
						return;

				GameObject counterParent = new GameObject ();
				counterParent.name = "Counter";
				string theString = numStr.ToString ();
				for (int i = 0; i < theString.Length; i++) {
						string strNum = theString.Substring (i, 1);
						GameObject go = Instantiate (counter) as GameObject;
						go.transform.parent = obj.transform;
						go.transform.localPosition = Vector3.zero;
						go.transform.localScale = Vector3.one;
						// Digit i sits at x = 40 * i, so 305 places '3', '0' and '5' at 0, 40 and
						// 80.
						go.transform.localPosition = Vector3.right * (i * 40);
						go.GetComponent<UIWidget> ().width = 40;
						go.GetComponent<UIWidget> ().height = 44;
						go.GetComponent<UISprite> ().spriteName = "score_" + strNum;
						go.GetComponent<UISprite> ().depth = 505;
				}
				Destroy (counterParent);
		}
}
