/*
 * Runs the battle camera as a small state machine driven by NextState, which other code or the
 * shake callback sets. Each Update first moves a camera in Set on to PlayerFollow, then runs
 * NextState's one-time entry action, commits it to NowState and clears NextState. It then runs
 * NowState's per-frame motion. Set snaps the camera three units above the player at z =
 * PlayerDistance; PlayerFollow and PlayerDead ease toward their targets with Lerp.
 */
using UnityEngine;

public class BattleCameraController : MonoBehaviour {
	public GameObject player;
	private Vector3 offset;

	public CameraState NowState;
	public CameraState NextState;
	public enum CameraState {
		None,
		Set,
		PlayerFollow,
		Shake,
		PlayerDead
	};

	public Vector3 StartPosition;

	private Vector3 prevPosition;
	private float smoothing = 5f;
	public float PlayerDistance = -15f;
	
	void Start () {
		StartPosition = prevPosition = transform.position;
	}

	void Update () {
		Vector3 tempPosition = Vector3.zero;

		// This runs only when nothing is pending, so Set lasts a single frame before becoming
		// PlayerFollow.
		switch(NextState){
		case CameraState.None:
			switch(NowState){
			case CameraState.Set:
				NextState = CameraState.PlayerFollow;
				break;
			case CameraState.PlayerFollow:
				break;
			}
			break;
		}

		switch(NextState){
		case CameraState.None:
			break;
		case CameraState.Set:
			tempPosition = player.transform.position;
			tempPosition.y = player.transform.position.y + 3f;
			tempPosition.z = PlayerDistance;
			transform.position = tempPosition;
			transform.LookAt(player.transform);
			// After Set, offset.x is zero, and follow overwrites y and z, so the follow target
			// stays over the player's x.
			offset = transform.position - player.transform.position;
			break;
		case CameraState.PlayerFollow:
			break;
		case CameraState.Shake:
			// iTween calls completeHandler by name when the shake ends, which queues a return to
			// PlayerFollow.
			iTween.ShakePosition(gameObject, iTween.Hash("x", 0.5f, "time", 0.5f, "oncomplete", "completeHandler"));
			break;
		case CameraState.PlayerDead:
			
			break;
		}

		switch(NextState){
		case CameraState.None:
			break;
		default:
			NowState = NextState;
			NextState = CameraState.None;
			break;
		}
		switch(NowState){
		case CameraState.PlayerFollow:
			tempPosition = player.transform.position + offset; 
			tempPosition.z = PlayerDistance;
			tempPosition.y = player.transform.position.y + 3f;
			transform.LookAt(player.transform);
			// The camera closes smoothing × deltaTime of the gap each frame, e.g. 5 × 0.016 ≈ 8%
			// at 60 fps.
			transform.position = Vector3.Lerp (transform.position, tempPosition, smoothing * Time.deltaTime);
			break;
		case CameraState.PlayerDead:
			tempPosition = player.transform.position + Vector3.up * 5f - Vector3.forward * 3f - Vector3.right * 2f;
			transform.position = Vector3.Lerp (transform.position, tempPosition, smoothing * Time.deltaTime);
			transform.LookAt(player.transform);
			break;
		}
	}

	void completeHandler(){
		NextState = CameraState.PlayerFollow;
	}
}
