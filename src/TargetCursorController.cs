/*
 * Keeps this UI cursor over a world-space target every frame. It projects the target through the
 * main camera into viewport coordinates, then back out through the camera named Camera. A non-zero
 * TargetPoint takes priority; otherwise the cursor follows TargetObject at half a unit above its
 * position. A TargetPoint exactly at the world origin counts as unset.
 */
using UnityEngine;

public class TargetCursorController : MonoBehaviour
{
	public Vector3 TargetPoint;
	public GameObject TargetObject;

	private Camera uiCamera;
	private Vector3 targetPosition;
	private Vector3 newPosition;
	
	// Use this for initialization
	void Start ()
	{
		uiCamera = GameObject.Find ("Camera").GetComponent<Camera> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (TargetPoint != Vector3.zero) {
			targetPosition = Camera.main.WorldToViewportPoint (TargetPoint);
			targetPosition.z = 0;

			newPosition = uiCamera.ViewportToWorldPoint (targetPosition);

			transform.position = newPosition;
		} else if (TargetObject != null) {
			targetPosition = Camera.main.WorldToViewportPoint (TargetObject.transform.position + Vector3.up * 0.5f);
			targetPosition.z = 0;

			newPosition = uiCamera.ViewportToWorldPoint (targetPosition);
			
			transform.position = newPosition;
		}
	}
}
