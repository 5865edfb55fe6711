using UnityEngine;

public class AddFlurryManager : MonoBehaviour {
	/**この下にあるAPI_KEYの文字列をお使いのkeyに修正*/
	string API_KEY_IOS_JAPAN = "YOUR_FLURRY_IOS_API_KEY";
	string API_KEY_ANDROID_JAPAN = "YOUR_FLURRY_ANDROID_API_KEY";

	// Use this for initialization
	void Start ()
	{

		// The manager is created only when none exists, so re-entering the scene does not
		// duplicate it. The prefab must sit under a Resources folder.
		if(FlurryManager.instance == null){
			GameObject flu = (GameObject)Instantiate(Resources.Load("Prefab/FlurryManager/FlurryManager"));
				
			flu.GetComponent<FlurryManager>().apiKey_Android = API_KEY_ANDROID_JAPAN;


			}
		
		}
	


	

	// Update is called once per frame
	void Update ()
	{

	}
	

}
