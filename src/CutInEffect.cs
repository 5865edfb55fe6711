/*
 * Holds the single CutInEffect instance that plays the element cut-in animations and the coin
 * particle burst. Start finds each child by name and moves the particle system under
 * CoinNumPosition. Until Start has run, GetCoin is null and GetCoinEffect plays nothing.
 * CallCutInEffect maps a panel pattern to one of four animator triggers.
 */
using UnityEngine;

public class CutInEffect : MonoBehaviour {
	private static CutInEffect _instance;
	public static CutInEffect Instance{
		get{ return _instance; }
	}

	private Animator WindChanceObj;
	private Animator FlameChanceObj;
	private Animator AquaChanceObj;
	private Animator SevenChanceObj;

	private GameObject CoinNumPosition;
	private ParticleSystem GetCoin;

	void Awake() {
		if(!_instance) {
			_instance = this;
		}
	}
	// Use this for initialization
	void Start () {

		WindChanceObj = gameObject.FindDeep("WindChance").GetComponent<Animator>(); 
		AquaChanceObj = gameObject.FindDeep("AquaChance").GetComponent<Animator>();
		FlameChanceObj = gameObject.FindDeep("FlameChance").GetComponent<Animator>();
		SevenChanceObj = gameObject.FindDeep("7Chance").GetComponent<Animator>();
		GetCoin = gameObject.FindDeep("GetCoin").GetComponent<ParticleSystem>();
		CoinNumPosition = GameObject.Find("CoinNumPosition");

		// Expects CoinNumPosition to already contain Counter1 and Counter2, such as those CoinText
		// builds in its Awake.
		GameObject counter1 = CoinNumPosition.FindDeep ("Counter1");
		GameObject counter2 = CoinNumPosition.FindDeep ("Counter2");

		GetCoin.transform.SetParent (CoinNumPosition.transform);
 
		// counter1.x plus their gap equals counter2.x: with counters at 34 and 68, x = 34 + (68 -
		// 34) = 68, while y and z stay as they were.
		GetCoin.transform.position = new Vector3(counter1.transform.position.x + (counter2.transform.position.x - counter1.transform.position.x),
		                                     GetCoin.transform.position.y, 
		                                     GetCoin.transform.position.z);	


	}

	public void GetCoinEffect()
	{
		if (GetCoin != null) {
			GetCoin.Play();
		}
	}

	public void WindEffect(){
		WindChanceObj.SetTrigger("Chance");
	}

	public void FlameEffect(){
		FlameChanceObj.SetTrigger("Chance");
	}

	public void AquaEffect(){
		AquaChanceObj.SetTrigger("Chance");
	}

	public void SevenEffect(){
		SevenChanceObj.SetTrigger("Chance");
	}

	/// <summary>
	/// Patterns other than these four trigger nothing.
	/// </summary>
	public void CallCutInEffect(CommonData.PANELCHANGE_PATTERN pattern){

		if (pattern == CommonData.PANELCHANGE_PATTERN.SWORD_KAGEBO) {
			FlameEffect();
		} else if (pattern == CommonData.PANELCHANGE_PATTERN.SHIELD_ORGA) {
			AquaEffect();
		} else if (pattern == CommonData.PANELCHANGE_PATTERN.STAFF_DOG) {
			WindEffect();
		} else if (pattern == CommonData.PANELCHANGE_PATTERN.HEART_SPECIAL) {
			SevenEffect();
		}
	}
}
