/*
 * Keeps results and tutorial flags in PlayerPrefs. Missions are a comma-separated top-three list,
 * highest first: SetResultData merges a new mission count into it and GetResultData parses it
 * back, with zeros for missing entries. Distance keeps only the latest value, and Instance is the
 * first copy to awake.
 */
using UnityEngine;

public class ResultData : MonoBehaviour
{
		private static ResultData _instance;
		readonly public string FIRST_SKILL = "FIRST_SKILL";
		readonly private string MISSION = "MISSION";
		readonly private string DISTANCE = "DISTANCE";
		/// <summary>
		/// The leading space is part of the key, so reads and writes must use these fields and not
		/// retyped strings.
		/// </summary>
		readonly public string TUTORIAL_DONE = " TUTORIAL_DONE";
		readonly public string TUTORIAL_VISIBLE = " TUTORIAL_VISIBLE";

		public static ResultData Instance {
				get {
						return _instance;
				}
		}

		void Awake ()
		{				
				if (!_instance) {
						_instance = this;
				}
		}

		void Start ()
		{		
	
		}


		void Update ()
		{				
	
	
		}

		public void SetResultData (int mission, int distance)
		{		
				PlayerPrefs.SetInt (DISTANCE, distance);
				string saveData = string.Empty;
				int[] arr = GetResultData ();
		// All zeros means nothing useful is stored yet; the first result goes in slot 0, so
		// mission 7 saves "7,0,0".
		if (arr[0] == 0&&arr[1] == 0&&arr[2] == 0) {
						arr [0] = mission;						
						saveData += arr [0];
						saveData += ",";
						saveData += arr [1];
						saveData += ",";
						saveData +=	arr [2];
				} else {
						bool isExchangeItem = false;
			// A new count enters the list if it beats any stored entry: with 9,5,2 stored, mission
			// 4 beats 2.
			foreach(int m in arr)
				{
				if(m < mission)
					isExchangeItem =true;
				}

			if(isExchangeItem){
						int[] temp = new int[4];
						temp [0] = arr [0];
						temp [1] = arr [1];
						temp [2] = arr [2];
						temp [3] = mission;					
						// Sorting the four values ascending and keeping the top three drops the
						// smallest: 2,4,5,9 saves "9,5,4".
						System.Array.Sort (temp);
						saveData += temp [3];
						saveData += ",";
						saveData +=	temp [2];
						saveData += ",";
						saveData +=	temp [1];
		}	
		else {
						// Otherwise the stored string is written back unchanged.
						saveData = PlayerPrefs.GetString(MISSION);
						}
				}
						
						
				PlayerPrefs.SetString (MISSION, saveData);
		}

		public int[] GetResultData ()
		{
				int[] results = new int[3];
				results [0] = 0;
				results [1] = 0;
				results [2] = 0;				
		
		// Entries fill results in order; int.Parse throws on a non-numeric entry.
		if (PlayerPrefs.GetString (MISSION) != null &&PlayerPrefs.GetString (MISSION) != string.Empty) {
						string[] temp = PlayerPrefs.GetString (MISSION).Split (',');
						
						for (int i = 0; i < temp.Length; i++)
										results [i] = int.Parse (temp [i]);
				} 

				return results;
		}

		public bool CheckFirstSkillGet ()
		{
		// Returns true only on the first call, and marks the key so later calls return false.
		if (PlayerPrefs.GetString (FIRST_SKILL) == string.Empty) {
						PlayerPrefs.SetString (FIRST_SKILL, "1");
						return true;
				}
		return false;
		}
		
		public bool IsTutorialFirst ()
		{
				// The tutorial counts as first until SetTutorialVisible has written either value.
				if (PlayerPrefs.GetString (TUTORIAL_VISIBLE) == string.Empty || PlayerPrefs.GetString (TUTORIAL_VISIBLE) == null) {
						return true;
				}
				return false;
		}
		
	public bool IsTutorialCleaed()
	{					
		// Only a stored "1" counts as cleared; "0" or no value returns false.
		if(PlayerPrefs.GetString (TUTORIAL_VISIBLE) != null && PlayerPrefs.GetString (TUTORIAL_VISIBLE) == "0") return false;
		if(PlayerPrefs.GetString (TUTORIAL_VISIBLE) != null && PlayerPrefs.GetString (TUTORIAL_VISIBLE) == "1") return true;
		return false;
	}
	
		public void SetTutorialCleaed (bool isClear)
		{				
				// Cleared state and visibility share the TUTORIAL_VISIBLE key.
				SetTutorialVisible (isClear);
		}

		public void SetTutorialVisible (bool setting)
		{
				if (setting) {		
						Debug.Log ("TUTORIAL_VISIBLE=1 set");
						PlayerPrefs.SetString (TUTORIAL_VISIBLE, "1");
				} else if (!setting) {
						Debug.Log ("TUTORIAL_VISIBLE=0 set");
						PlayerPrefs.SetString (TUTORIAL_VISIBLE, "0");
				}
		}
}
