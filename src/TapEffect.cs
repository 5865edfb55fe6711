/*
 * Holds the battle tap and combo particle systems, finds them by name under this object in Start,
 * and plays them on request. PlayReelComboEffect maps a convert type to one coloured thunder
 * effect. PlayReelTapEffect moves the flash over the tapped reel lane, and PlaySkillTapEffect
 * moves the skill effect onto a target object. The play methods use fields that are assigned in
 * Start, so Start must run before any of them is called.
 */
using UnityEngine;

public class TapEffect : MonoBehaviour
{
	private static TapEffect _instance;

	private GameObject skillTapEffect;
	private ParticleSystem skillTapEffect_Stars;
	private ParticleSystem skillTapEffect_CircleWaveVertical;

	private ParticleSystem reelTapEffect;
	private ParticleSystem reelComboEffectNormal;
	private ParticleSystem reelComboEffectRed;
	private ParticleSystem reelComboEffectBlue;
	private ParticleSystem reelComboEffectGreen;
	private ParticleSystem reelComboEffectBuff;
	private ParticleSystem reelComboEffectHeal;
	private ParticleSystem reelComboEffectRainbow;
	/// <summary>
	/// These are the local positions of the reel flash for the left, center and right lanes; only x
	/// differs between them, in steps of 225 units.
	/// </summary>
	private Vector3 tapLeft = new Vector3(-225f, -414.8738f, -547f);
	private Vector3 tapCenter = new Vector3(0f, -414.8738f, -547f);
	private Vector3 tapRight = new Vector3(225f, -414.8738f, -547f);

	public static TapEffect Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		if( !_instance ){
			_instance = this;
		}
	}

	void Start()
	{
		reelComboEffectNormal 
		= this.gameObject.FindDeep("30_B_eff_thunder", true).GetComponent<ParticleSystem>();
		reelComboEffectRed 
		= this.gameObject.FindDeep("30_B_eff_thunder_Red", true).GetComponent<ParticleSystem>();
		reelComboEffectBlue 
		= this.gameObject.FindDeep("30_B_eff_thunder_Blue", true).GetComponent<ParticleSystem>();
		reelComboEffectGreen 
		= this.gameObject.FindDeep("30_B_eff_thunder_Green", true).GetComponent<ParticleSystem>();
		reelComboEffectBuff 
		= this.gameObject.FindDeep("30_B_eff_thunder_Buff", true).GetComponent<ParticleSystem>();
		reelComboEffectHeal 
		= this.gameObject.FindDeep("30_B_eff_thunder_Heal", true).GetComponent<ParticleSystem>();
		reelComboEffectRainbow 
		= this.gameObject.FindDeep("30_B_eff_thunder_Rainbow", true).GetComponent<ParticleSystem>();

		reelTapEffect
		= this.gameObject.FindDeep("30_B_eff_slot_flash", true).GetComponent<ParticleSystem>();

		skillTapEffect 
		= this.gameObject.FindDeep("TapSkill", true);

		skillTapEffect_Stars 
		= skillTapEffect.FindDeep("Stars", true).GetComponent<ParticleSystem>();

		skillTapEffect_CircleWaveVertical 
		= skillTapEffect.FindDeep("CircleWaveVertical", true).GetComponent<ParticleSystem>();
	}

	void Update()
	{
	}

	public void PlayReelComboEffect(int convertType)
	{
		// Types 3, 4 and 5 all share the buff effect and return before the colour checks.
		if(convertType == 3 || convertType == 4 || convertType == 5){
			reelComboEffectBuff.Play();
			return;
		}
			
		if(convertType == 0){
			reelComboEffectRed.Play();
		}else if(convertType == 1){
			reelComboEffectBlue.Play();
		}else if(convertType == 2){
			reelComboEffectGreen.Play();
		}else if(convertType == 6){
			reelComboEffectHeal.Play();
		}else if(convertType == 7){
			reelComboEffectRainbow.Play();
		}else{
			// Any other type, including negatives or values above 7, falls back to the normal
			// thunder.
			reelComboEffectNormal.Play();
		}
	}

	public void PlayReelTapEffect(int lane)
	{
		// A lane that matches none of the three constants leaves the flash at its previous
		// position, but the flash still plays.
		if(lane == SlotMachine.Instance.LEFT){
			reelTapEffect.transform.localPosition = tapLeft;
		}else if(lane == SlotMachine.Instance.CENTER){
			reelTapEffect.transform.localPosition = tapCenter;
		}else if(lane == SlotMachine.Instance.RIGHT){
			reelTapEffect.transform.localPosition = tapRight;
		}
		reelTapEffect.Play();
	}

	public void PlaySkillTapEffect(GameObject obj)
	{
		// The world position is copied, so the effect appears over obj whatever its parent is.
		skillTapEffect.transform.position = obj.transform.position;
		skillTapEffect_Stars.Play();
		skillTapEffect_CircleWaveVertical.Play();
	}
}
