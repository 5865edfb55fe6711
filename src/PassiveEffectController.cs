/*
 * Keeps an effect 0.6 units above Target each frame; Hide starts a 0.3-second rise of 1 unit,
 * stops every ParticleSystem in the object and its children, then destroys the object.
 */
using UnityEngine;

public class PassiveEffectController : MonoBehaviour {

	[HideInInspector]
	public GameObject Target;

	public PassiveEffectController () {

	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Target != null) {
			// The offset is applied every frame, so the effect follows Target until Target is
			// null.
			transform.position = Target.transform.position + Vector3.up*0.6f;
		}
	}

	//------------------------------------------------
	//エンド時のエフェクト　上昇して消える
	//------------------------------------------------
	public void Hide(){
		iTween.MoveTo (this.gameObject, iTween.Hash (
			"y", this.gameObject.transform.position.y+1.0f, 
			"time", 0.3f, 
			"easetype", iTween.EaseType.easeInSine));
		// Passing true includes inactive children in the search.
		Transform[] childobj = this.GetComponentsInChildren<Transform> (true);
		foreach(Transform obj in childobj) {
			if(obj.GetComponent<ParticleSystem>() != null){
				obj.GetComponent<ParticleSystem>().Stop();
			}
		}
		
		Destroy (this.gameObject);
	}


}
