using UnityEngine;

public class MakerIcon : MonoBehaviour {

	GameObject TapIcon;

	private static MakerIcon _instance;
	
	public static MakerIcon Instance
	{
		get { return _instance; }
	}
	
	void Awake()
	{
		if (!_instance) {
			_instance = this;			
		}
	}
	
	/// <summary>
	/// The three lane positions differ only in x, at 225 apart. The y and z values are shared.
	/// </summary>
	Vector3 tapLeft = new Vector3(-225, -593.8738f, -547);
	Vector3 tapCenter = new Vector3(0, -593.8738f, -547);
	Vector3 tapRight = new Vector3(225, -593.8738f, -547);
	
	// Use this for initialization
	void Start () {
		// AppearTapIcon and HiddenTapICon need this lookup done first.
		TapIcon = gameObject.FindDeep("TapIcon", true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Appears the tap I con.
	/// </summary>
	/// <param name="lane">Lane.</param>
	public void AppearTapIcon(int lane) {
		// A lane that matches none of the three keeps the previous position, but the icon is still
		// shown.
		if (lane == SlotMachine.Instance.LEFT) {
			TapIcon.transform.localPosition = tapLeft;
		} else if (lane == SlotMachine.Instance.CENTER) {
			TapIcon.transform.localPosition = tapCenter;	
		} else if (lane == SlotMachine.Instance.RIGHT) {
			TapIcon.transform.localPosition = tapRight;
		}
		
		TapIcon.SetActive(true);
	}
	
	/// <summary>
	/// Hiddens the tap I con.
	/// </summary>
	public void HiddenTapICon() {
		TapIcon.SetActive(false);
	}
}
