using UnityEngine;

public class CrossPromoClickedListener : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Passes NGUI clicks to the shared cross-promotion handler.
	/// </summary>
	void OnClick(){
		CommonData.Instance.OnClickedCrossPromoButton();
	}
}
