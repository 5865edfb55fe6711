using UnityEngine;

/// <summary>
/// Makes this object NGUI's fall-through target, taking taps no widget catches, only while it is
/// enabled.
/// </summary>
public class CustomUI : MonoBehaviour
{
		// Use this for initialization
		void Start ()
		{
				//下記を書かないとUIカメラのfall throug設定がうまく効かない
				UICamera.fallThrough = gameObject;
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}
		
		void OnEnable ()
		{
				UICamera.fallThrough = gameObject;
		}
		
		void OnDisable ()
		{
				//下記を書かないとUIカメラのfall throug設定がうまく効かない
				UICamera.fallThrough = null;
		}
}
