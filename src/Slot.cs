/*
 * Records one skill slot's state: idx is the number after the first underscore of its name
 * (skill_3 gives 3), and skillType is -1 whenever the slot is empty.
 */
using UnityEngine;

public class Slot : MonoBehaviour {
	[SerializeField]
	public int idx{ get; private set;}
	public bool isSet { get; private set;}
	public int skillType { get; private set;}
    private UIButton button;

	// Use this for initialization
	void Start() {
        idx = int.Parse(gameObject.name.Split('_')[1]);
		skillType = -1;
	}

	public void UnSet() {
		isSet = false;
		skillType = -1;
	}

	public int GetSkillType() {
		return skillType;
	}

	public void SetSkillType(int type) {
		isSet = true;
		skillType = type;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
