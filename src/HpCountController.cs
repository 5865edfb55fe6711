/*
 * UpdateHpCount redraws the HP as "hp/maxHp". It deletes the previous sprites and makes one
 * 0.4-scaled sprite per character, with txt_slash for the slash.
 */
using UnityEngine;

public class HpCountController : MonoBehaviour {

    public GameObject counter;

    	void Update () {
	}
	public void UpdateHpCount(int hp, int maxHp)
	{
		foreach (Transform child in this.transform)
		{
			Destroy(child.gameObject);
		}

		var count = hp.ToString() + "/" + maxHp.ToString();
		int index = 0;
		foreach (char point in count.ToCharArray())
		{
			GameObject updateCounter = Instantiate(counter, Vector3.zero, this.transform.rotation) as GameObject;
			updateCounter.transform.parent = this.transform;
			// Spacing is 58 × 0.4 = 23.2, so hp 45 of 120 gives six sprites from x 0 to 116.
			updateCounter.transform.localPosition = Vector3.right * (index * 58f * 0.4f);
			updateCounter.transform.localScale = Vector3.one * 0.4f;
			// "/"フラグ処理追加
			if (point == '/') {
				updateCounter.GetComponent<UISprite> ().spriteName = "txt_slash";
			} else {
				updateCounter.GetComponent<UISprite> ().spriteName = "txt" + point; 
			}
			index++;
		}
	}
  }
