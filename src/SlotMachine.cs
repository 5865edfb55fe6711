using UnityEngine;

/// <summary>
/// The slot side's face to the battle: lanes, the stopping state, the player's status and the
/// panel change show (cut-in and blinking body line).
/// </summary>
public class SlotMachine : MonoBehaviour
{
	private static SlotMachine _instance;
	private CharacterStatusManager charaStatusMng;

	public readonly int LEFT = 0;
	public readonly int CENTER = 1;
	public readonly int RIGHT = 2;
	public readonly int FINDMATCH = 1;

	public int StoppingShift;

	public static SlotMachine Instance {
		get { return _instance; }
	}

	/// <summary>
	/// The player's status; the player is spawned after this scene starts, so it is looked up on use.
	/// </summary>
	public CharacterStatusManager CharaStatusMng {
		get {
			if (charaStatusMng == null) {
				GameObject player = GameObject.FindGameObjectWithTag ("Player");
				if (player != null) {
					charaStatusMng = player.GetComponent<CharacterStatusManager> ();
				}
			}
			return charaStatusMng;
		}
	}

	void Awake ()
	{
		if (!_instance) {
			_instance = this;
		}
	}

	public void PanelChange (CommonData.PANELCHANGE_PATTERN pattern)
	{
		CutInEffect.Instance.CallCutInEffect (pattern);
		int limit = pattern == CommonData.PANELCHANGE_PATTERN.HEART_SPECIAL ? CommonData.Instance.PANELCHANGE_SEVEN_LIMIT : CommonData.Instance.PANELCHANGE_LIMIT;
		SlotBodyLine.Instance.BlinkingBodyLine (pattern, limit);
	}
}
