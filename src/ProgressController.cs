/*
 * Draws a horizontal progress meter built from repeated segment prefabs, with boss icons laid over
 * it, and scrolls both left as the battle advances. ProgressMaterInit rebuilds the segments and up
 * to ten boss icons for upcoming missions, using the BattleController on /Root. Update calls
 * ProgressUpdate every frame, which reads ProgressPercent and shifts both containers by the same
 * amount so the icons stay aligned with their segments. Start must run before ProgressMaterInit,
 * because it caches the containers, /Root and the meter's starting x.
 */
using UnityEngine;

public class ProgressController : MonoBehaviour
{
	public GameObject Mater;
	public GameObject BossIcon;
	
	private GameObject materContainer;
	private GameObject bossIconContainer;
	private GameObject root;

	private	float progressbarLength;
	private float startPosition;

	// Use this for initialization
	void Start ()
	{
		materContainer = transform.Find ("Panel/MaterContainer").gameObject;
		bossIconContainer = transform.Find ("Panel/BossIconContainer").gameObject;
		root = GameObject.Find ("/Root");
		
		startPosition = materContainer.transform.localPosition.x;
	}
		
	// Update is called once per frame
	void Update ()
	{
		ProgressUpdate ();
	}
	
	public void ProgressMaterInit (int blockCount)
	{
		progressbarLength = 0;
		
		materContainer.transform.localPosition = Vector3.zero + Vector3.right * startPosition;
		bossIconContainer.transform.localPosition = materContainer.transform.localPosition;
		
		foreach (Transform child in materContainer.transform) {
			Destroy (child.gameObject);
		}
		foreach (Transform child in bossIconContainer.transform) {
			Destroy (child.gameObject);
		}

		// Two extra segments are built beyond those counted in the length. For example, blockCount
		// 3 makes five segments at x = 0, 254, 508, 762 and 1016, while progressbarLength = 3 ×
		// 254 = 762.
		blockCount+=2;
		
		for (int i = 0; i < blockCount; i++) {
			GameObject block = Instantiate (Mater, Vector3.zero, this.transform.rotation) as GameObject;

			block.transform.parent = materContainer.transform;

			block.transform.localPosition = Vector3.zero + Vector3.right * (254 * i) + Vector3.up * -13;
			block.transform.localScale = Vector3.one;

			if (i < blockCount - 2) {
				progressbarLength += 254;
			}
		}
		
		int stageCount = root.GetComponent<BattleController> ().MissionCount;
		
		int bossIconCount = 10;
		int bossCount = stageCount;

		//１周１２８戦 127体目が 256,384と同じボスになるため注意
		if (stageCount > 128) {
			// The mission number is wrapped into a 128-mission cycle. For example, 300 becomes 300
			// − 2 × 128 = 44, 256 becomes 0, and 128 itself stays 128.
			bossCount = stageCount - (stageCount / 128) * 128;
		}
		
		System.Collections.Generic.List<BossData> tmp = root.GetComponent<BattleController> ().BossDataList;
		
		// This checks ten missions, starting at bossCount. An icon is made only where a BossData
		// entry exists, and it is placed at 254 × (i + 1), so the mission i steps ahead sits over
		// segment i + 1.
		for (int i = 0; i < bossIconCount; i++) {
			if (tmp.Exists (x => x.MissonNum == bossCount)) {
				
				
				BossData data = tmp.Find (x => x.MissonNum == bossCount);
				
				
				GameObject icon = Instantiate (BossIcon, Vector3.zero, this.transform.rotation) as GameObject;
				
				// FIRE and any attribute not listed keep the prefab's own sprite; only WATER, WIND
				// and ATTK_UP replace it.
				switch ((CommonData.SKILL_CATEGORY)data.Attribute) {
				case CommonData.SKILL_CATEGORY.FIRE:
					break;
					
				case CommonData.SKILL_CATEGORY.WATER:
					icon.GetComponent<UISprite> ().spriteName = "ico_boss_fire";
					
					break;
					
				case CommonData.SKILL_CATEGORY.WIND:
					icon.GetComponent<UISprite> ().spriteName = "ico_boss_water";
					
					break;
					
				case CommonData.SKILL_CATEGORY.ATTK_UP:
					icon.GetComponent<UISprite> ().spriteName = "ico_boss_wind";
					
					break;
					
				default:
					break;
				}
				
				icon.transform.parent = bossIconContainer.transform;
				
				icon.transform.localPosition = Vector3.zero + Vector3.right * (254 * (i + 1));
				icon.transform.localScale = Vector3.one;
			}
			
			bossCount += 1;
		}
	}
	
	public void ProgressUpdate ()
	{
		float percent = root.GetComponent<BattleController> ().ProgressPercent;
		// The percent is scaled on 0 to 100. With a length of 762 at 50, moveAmount is 381, and
		// the containers move to x = startPosition − 381.
		float moveAmount = progressbarLength / 100 * percent;
		
		materContainer.transform.localPosition = (Vector3.left * moveAmount) - (Vector3.left * startPosition);
		bossIconContainer.transform.localPosition = materContainer.transform.localPosition;
	}
}
