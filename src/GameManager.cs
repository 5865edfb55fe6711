using UnityEngine;

public class GameManager : MonoBehaviour
{
		/// <summary>
		/// Loads the slot reel scene on top of the battle scene before any Start runs.
		/// </summary>
		void Awake ()
		{
				Application.LoadLevelAdditive ("SlotReel");
				
		}
		
		// Use this for initialization
		void Start ()
		{
				AudioManager.Instance.PlayBGM ("bgm_battle_00");
				AudioManager.Instance.MissionStartCV ();

		// The event name starts with a space; reports must use the same string.
		FlurryManager.logEvent(" BattleStart");
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}
}
