using UnityEngine;

public class Skill : MonoBehaviour {

	public Skill () {
		
	}
	
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		
	}
	
	/// <summary>
	/// Stays false until SetSkillType runs. Use it to tell "unset" apart from type 0, which is
	/// skillType's default.
	/// </summary>
	public bool isSet {
		get;
		private set;
	}
	
	public int skillType {
		get;
		private set;
	}
	
	public void SetSkillType (int type) {
		isSet = true;
		skillType = type;
	}
	
	/// <summary>
	/// Gets the skill type.
	/// </summary>
	/// <returns>The skill type.</returns>
	public int GetSkillType () {
		return skillType;
	}
}
