/*
 * Plays background music on one looping source and short effects on a pool of extra sources, all
 * added to this GameObject. Awake indexes the inspector clip lists by clip name, and every Play
 * method looks names up there, throwing ArgumentException for unknown ones. Idle effect sources
 * are reused. PlaySE caps the pool at MaxSE, while PlayME can grow it past that. Fades are
 * coroutines that step the music volume every 0.02 seconds. The one-line helpers each map a game
 * event to a fixed effect name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class AudioManager : MonoBehaviour {
	
	public List<AudioClip> BGMList;
	public List<AudioClip> SEList;
	
	public AudioSource bgmSource{ get; private set; }
	
	private List<AudioSource> seSources;
	
	private Dictionary<string, AudioClip> bgmDict;
	private Dictionary<string, AudioClip> seDict;
	
	private static AudioManager _instance;
	public static AudioManager Instance{
		get{ return _instance; }
	}
	
	/// <summary>
	/// Starting volumes: the music source and each new effect source take these, and FadeIn fades
	/// up to averageBGMVolume.
	/// </summary>
	private float averageBGMVolume = 0.3f;
	private float averageSEVolume = 0.3f;
	
	//同時に鳴らして良いSE数
	[HideInInspector]
	public int MaxSE = 10; 
	
	void Awake(){
		// Only the first AudioManager to wake becomes Instance; later ones still build their own
		// sources.
		if(!_instance) {
			_instance = this;
		}
		
		// All returns true on an empty set, so a listener is added both when none exist and when
		// every existing one is disabled.
		if (FindObjectsOfType(typeof(AudioListener)).All (o => !((AudioListener)o).enabled)) {
			gameObject.AddComponent<AudioListener> ();
		}
		
		bgmSource = gameObject.AddComponent<AudioSource> ();
		bgmSource.volume = averageBGMVolume;
		bgmSource.loop = true;
		
        seSources = new List<AudioSource>();
		
		bgmDict = new Dictionary<string, AudioClip>();
		seDict = new Dictionary<string, AudioClip>();
		
		// Clips are keyed by clip name; if two clips share a name, the first one in the list is
		// kept.
		Action<Dictionary<string, AudioClip>, AudioClip> addClipDict = (dict, c) => {
			if(!dict.ContainsKey(c.name)){
				dict.Add(c.name, c);
			}
		};
		
		BGMList.ForEach(bgm => addClipDict(bgmDict, bgm));
		SEList.ForEach(se  => addClipDict(seDict,  se));
    }

    public void PlaySE(string seName, float time = 0)
    {
        if (!seDict.ContainsKey(seName))
            throw new System.ArgumentException(seName + " not found", "seName");

        var source = seSources.FirstOrDefault(s => !s.isPlaying);
        if (source == null)
        {
            // With every source busy and the pool already at MaxSE (10 by default), the request is
            // dropped silently and no playing effect is cut off.
            if (seSources.Count >= MaxSE)
                return;

            source = gameObject.AddComponent<AudioSource>();
            source.volume = averageSEVolume;
            seSources.Add(source);
        }

		source.clip = seDict[seName];
		source.time = time;
        source.loop = false;
        source.Play();
    }


    /// <summary>
    /// Must run as a coroutine. The clip loops for playtime seconds, then that source is stopped,
    /// unless another clip has taken it meanwhile.
    /// </summary>
    public IEnumerator PlayME(string meName, float playtime, float time = 0)
    {
        if (!seDict.ContainsKey(meName))
            throw new System.ArgumentException(meName + " not found", "meName");
		
        // There is no MaxSE check here: when every source is busy, a new one is always added.
        var source = seSources.FirstOrDefault(s => !s.isPlaying);
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            source.volume = averageSEVolume;
            seSources.Add(source);
        }
 
        source.clip = seDict[meName];
        source.time = time;
        source.loop = true;
        source.Play();
        yield return new WaitForSeconds(playtime);
        // Stops only if the source still holds this clip; if it was stopped and given another clip
        // meanwhile, that one keeps playing.
        if (source.clip == seDict[meName])
            source.Stop();
    }

    public void StopAllSE()
    {
        seSources.ForEach(s => s.Stop());
    }

    public void PlayBGM(string bgmName)
    {
        if (!bgmDict.ContainsKey(bgmName))
            throw new System.ArgumentException(bgmName + " not found", "bgmName");

        // Asking for the track already loaded does not restart it.
        if (bgmSource.clip == bgmDict[bgmName])
            return;

        bgmSource.Stop();
        bgmSource.clip = bgmDict[bgmName];
        bgmSource.Play();
    }

    public void StopBGM()
    {
        bgmSource.Stop();
        // Clearing the clip lets a later PlayBGM with the same name start again instead of
        // returning early.
        bgmSource.clip = null;
    }
	
	public void FadeOut(float duration, float minVol) {
		StartCoroutine(_FadeOut(duration, minVol));
	}
	
	private IEnumerator _FadeOut(float duration, float minVol){
		var currentTime = 0f;
		var waitTime = 0.02f;
		var fadeVolumeBorder = minVol;
		var firstVol = Instance.bgmSource.volume;
		
		while(duration > currentTime){
			// Progress counts Time.fixedDeltaTime per step rather than the 0.02 seconds waited,
			// and the fade ends early once the volume falls below minVol.
			currentTime += Time.fixedDeltaTime;
			if (Instance.bgmSource.volume < fadeVolumeBorder) {
				yield break;
			}
			
			// Linear from the starting volume down to zero: with 0.3 and a duration of 1, after
			// 0.5 seconds of counted time the volume is 0.3 * 0.5 / 1 = 0.15.
			Instance.bgmSource.volume = Mathf.Clamp01(firstVol * (duration - currentTime) / duration);
			yield return new WaitForSeconds(waitTime);
		}
	}
	
	public void FadeIn(float duration) {
		// Started by name, so it can be stopped with StopCoroutine("_FadeIn").
		StartCoroutine("_FadeIn",duration);
	}
	
	private IEnumerator _FadeIn(float duration){
		var currentTime = 0f;
		var waitTime = 0.02f;
		var fadeVolumeBorder = averageBGMVolume;
		var firstVol = 0.001f;
		
		while(duration > currentTime){
			currentTime += Time.fixedDeltaTime;
			if (Instance.bgmSource.volume > fadeVolumeBorder) {
				yield break;
			}
			
			// Rises from 0.001 to averageBGMVolume, so halfway through it is about 0.15; the loop
			// quits if the volume is already above that target.
			Instance.bgmSource.volume = Mathf.Lerp(firstVol, fadeVolumeBorder, currentTime / duration);
			yield return new WaitForSeconds(waitTime);
		}
	}

	/// <summary>
	/// Each helper passes a fixed clip name to PlaySE, so a name missing from SEList throws.
	/// </summary>
	public void ButtonSE () { PlaySE("se_button_00" , 0.00f ); }

	public void MissionStartCV () { PlaySE("cv_battle_00" , 0.00f ); }
	public void AttackSE   () { PlaySE("se_attack_00" , 0.00f ); }
	public void CriticalSE () { PlaySE("se_attack_01" , 0.00f ); }
	public void EnemyBlowOffSE() { PlaySE("se_attack_02" , 0.00f ); }
	public void DamageSE   () { PlaySE("se_attack_03" , 0.00f ); }

	public void Coin01SE() { PlaySE("se_coin_00" , 0.00f ); }
	public void Coin02SE() { PlaySE("se_coin_01" , 0.00f ); }
	public void Slot01SE() { PlaySE("se_slot_00" , 0.00f ); }
	
	public void Slot02SE() {  } 
	public void Slot03SE() { PlaySE("se_slot_01" , 0.00f ); }	

	public void Slot04SE() { PlaySE("se_slot_02" , 0.00f ); }
	public void Slot05SE() { PlaySE("se_slot_03" , 0.00f ); }
	public void SkillSE() { PlaySE("se_skill_00" , 0.00f ); }
	public void SkillCV() { PlaySE("cv_skill_00" , 0.00f ); }

	public void GAFireSE() { PlaySE("se_skill_01" , 0.00f ); }
	public void GAWaterSE() { PlaySE("se_skill_02" , 0.00f ); }
	public void GAWindSE() { PlaySE("se_skill_03" , 0.00f ); }
	public void PassiveSkillSE() { PlaySE("se_skill_04" , 0.00f ); }
	public void HealingSE() { PlaySE("se_skill_05" , 0.00f ); }
	public void WarpSE() { PlaySE("se_warp_00" , 0.00f ); }
	public void MssionCutinSE() { PlaySE("se_mission_01" , 0.00f ); }
	public void MssionCutinNumChangeSE() { PlaySE("se_mission_02" , 0.00f ); }

	/// <summary>
	/// Runs PlayME as a coroutine, looping se_skill_06 for time seconds from its start.
	/// </summary>
	public void Play7SkillME(float time) { StartCoroutine (PlayME ("se_skill_06", time,0.00f)); }
	
	public void Stop7SkillME() {
		foreach (var src in seSources) {
			// Stops only the first source holding se_skill_06.
			if(src.clip.name == "se_skill_06")
			{
				src.Stop();
				break;
			}
		}
	}
		
}
