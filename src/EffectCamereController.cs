using UnityEngine;

public class EffectCamereController : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the main camera's pose every frame so effects drawn by this camera stay aligned
		// with the scene.
		transform.position = Camera.main.transform.position;
		transform.rotation = Camera.main.transform.rotation;
	}
}
