/*
 * Shows the coin balance as four digit sprites under CoinNumPosition. Awake subscribes to coin
 * changes, builds Counter0 to Counter3 from the pooled prefab, then asks for the current balance
 * so the display fills at once. Every update rewrites the digits and plays the coin effect.
 */
using UnityEngine;

public class CoinText : MonoBehaviour {

	private UILabel coinText;
	
	//コイン獲得時に使用するオブジェクト
	GameObject CoinNumPosition;
	GameObject counter;

	void Awake () {
		
		CoinDelegateAction.OnCoinChange += OnCoinChange;

		counter = (GameObject)Resources.Load("VelvaRix/Battle/NumCounter");
		CoinNumPosition = gameObject.FindDeep("CoinNumPosition");

		CoinInstanceInit ();
		CoinDelegateAction.CoinChange(); 
	}

	void OnDestroy () {
		// Unsubscribes so the static event keeps no reference to this destroyed component.
		CoinDelegateAction.OnCoinChange -= OnCoinChange;
	}
	
	void OnCoinChange(int coin){
		// Pads to four digits: 57 becomes "0057".
		MakeNumCounter(coin.ToString("0000"));
	}
	void CoinInstanceInit ()
	{
		for (int i = 0; i < 4; i++) {
			//与えられた位置に、カウンターBGを生成
			GameObject cb = ObjectPool.instance.GetGameObject (counter, gameObject.transform.position, Quaternion.identity);
			
			//Counterをダメージを表す数字の親オブジェクトの子要素に
			cb.transform.parent = CoinNumPosition.transform;
			//オブジェクトの名前をCounter(1)、Counter(2)
			cb.name = "Counter" + i.ToString ();
			//生成されたBGを標準位置へ移動
			cb.transform.localPosition = Vector3.zero;
			//BGの大きさを標準に戻す
			cb.transform.localScale = Vector3.one;
			//一桁増えるごとにx座標を+
			cb.transform.localPosition = Vector3.right * (i * 34f);
			//spriteNameをscore_0に
			cb.gameObject.GetComponent<UISprite> ().spriteName = "score_0";
			//大きさ固定
			cb.gameObject.GetComponent<UIWidget> ().width = 30;
			cb.gameObject.GetComponent<UIWidget> ().height = 32;
			//レイヤーを最前にして見えるように
			cb.gameObject.GetComponent<UISprite> ().depth = 105;

		}
	}

	/// <summary>
	/// コイン数表示用の関数　与えられた文字列の桁ごとに数字を表示する
	/// </summary>
	/// <param name="damageString">表示する数字の文字列</param>
	public void MakeNumCounter (string damageString)
	{

		try {

			if (CoinNumPosition == null) {
				return;
			}

			for (int i = 0; i < damageString.Length; i++) {

					string convert_str = damageString.Substring (i, 1);

					// A balance over 9999 gives five digits; no Counter4 exists, so the first four
					// are set and the method returns before the coin effect.
					if (CoinNumPosition.transform.Find ("Counter" + i.ToString ()) == null) {
						return;
					}

					GameObject cc = CoinNumPosition.transform.Find ("Counter" + i.ToString ()).gameObject;

					cc.GetComponent<UISprite> ().spriteName = "score_" + convert_str;

			}

			CutInEffect.Instance.GetCoinEffect ();

		} catch (UnityException) {
			Debug.Break ();
		}
	}

}
