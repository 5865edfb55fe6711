/*
 * Blinks a sprite on its own GameObject to signal a timed panel change, tinting it per pattern and
 * restoring it afterwards. BlinkingBodyLine starts the coroutine, and Start must have run first so
 * that the sprite and the default color exist.
 */
using UnityEngine;
using System.Collections;

public class SlotBodyLine : MonoBehaviour {

    /// <summary>
	/// インスタンス
	/// </summary>
	static SlotBodyLine _instance;
    /// <summary>
    /// ボディーラインのスプライト
    /// </summary>
    UISprite bodyLine;
    Color bodyLineColor;

    /// <summary>
	/// インスタンス
	/// </summary>
	public static SlotBodyLine Instance {
		get {
			return _instance;
		}
	}
	/// <summary>
	/// プロパティビルド対象(order:1)
	/// </summary>
	void Awake() {
		/// scriptコンポーネントアタッチ時に処理を開始
		if (!_instance) {
			_instance = this;
		}
	}

	// Use this for initialization
	void Start () {
        bodyLine = gameObject.GetComponent<UISprite>();
        // This default tint is restored when blinking ends.
        bodyLineColor = new Color(85.0f/255, 255.0f/255, 204.0f/255, 255.0f/255);
	}

	// Update is called once per frame
	void Update () {	
	}

    public void BlinkingBodyLine(CommonData.PANELCHANGE_PATTERN pattern, float timeLimit) {

        StartCoroutine(blinkColorBodyline(pattern, timeLimit));
    }

    IEnumerator blinkColorBodyline(CommonData.PANELCHANGE_PATTERN pattern, float timeLimit) {

        //ボディーラインの色を各キャラで変更
        if(pattern == CommonData.PANELCHANGE_PATTERN.SWORD_KAGEBO) {

            bodyLine.color = Color.red;

        }else if(pattern == CommonData.PANELCHANGE_PATTERN.SHIELD_ORGA) {

            bodyLine.color = Color.blue;

        }else if(pattern == CommonData.PANELCHANGE_PATTERN.STAFF_DOG) {

            bodyLine.color = Color.green;

        }else if(pattern == CommonData.PANELCHANGE_PATTERN.HEART_SPECIAL) {    //特殊 黄色

            bodyLine.color = Color.yellow;
        }

        // Patterns outside the four cases keep the current tint. Elapsed real time is measured
        // from here, and the blinking speeds up in three phases: a toggle every 0.75 s until 55%
        // of timeLimit, every 0.2 s until 85% and every 0.05 s until 100%. With timeLimit 10, the
        // phases end at 5.5 s, 8.5 s and 10 s, and each phase toggles at least once before its
        // check.
        float startTime = Time.realtimeSinceStartup;

        while (true) {

            //ボディーライン表示を切り替え
            bodyLine.enabled = !bodyLine.enabled;
            yield return new WaitForSeconds(0.75f);

            //指定時間の55パーセントを経過したら終了
            if (timeLimit*0.55f < Time.realtimeSinceStartup - startTime) {
                break;
            }
        }

        while (true) {

            //ボディーライン表示を切り替え
            bodyLine.enabled = !bodyLine.enabled;
            yield return new WaitForSeconds(0.2f);

            //指定時間の85パーセントを経過したら終了
            if (timeLimit*0.85f < Time.realtimeSinceStartup - startTime) {
                break;
            }
        }

        while (true) {
            
            //ボディーライン表示を切り替え
            bodyLine.enabled = !bodyLine.enabled;
            yield return new WaitForSeconds(0.05f);

            //指定時間の100パーセントを経過したら終了
            if (timeLimit*1.0f < Time.realtimeSinceStartup - startTime) {
                break;
            }
        }
        
        // The sprite ends visible with the default tint, whatever state the last toggle left.
        bodyLine.enabled = true;
        bodyLine.color = bodyLineColor;
    }
}
