/*
 * Shows a mission cut-in. PlayCutIn reads MissionCount from the BattleController on /Root. It
 * rebuilds one digit sprite per character of MissionCount − 1 under NumA, and one per character of
 * MissionCount under NumB. It then plays the Animator's Start state and the cut-in sounds. Start
 * must have run first, since it is what finds NumA, NumB and Root.
 */
using UnityEngine;

/**
 * 現在のミッションコントローラ
 */
public class CurrentMissionController : MonoBehaviour {

    public GameObject MissionNum;

    private Transform numA;
    private Transform numB;

    private GameObject root;

    // Use this for initialization
    void Start () {
        this.numA = transform.Find("NumA");
        this.numB = transform.Find("NumB");
        this.root = GameObject.Find("/Root");
    }
	
	// Update is called once per frame
	void Update () {
	}

    // 現在ミッションを表示する
    public void PlayCutIn() {

        // 現在ミッションを取得
		int mission = root.GetComponent<BattleController> ().MissionCount;
		int mission_now = mission - 1;

        // 前に生成したオブジェクトは削除
        foreach (Transform child in this.numA)
        {
            // Destroy takes effect at the end of the frame, so removing children inside this loop
            // does not disturb the iteration, and the old digits go as the new ones appear.
            Destroy(child.gameObject);
        }

        foreach (Transform child in this.numB)
        {
            Destroy(child.gameObject);
        }


        // 現在ミッション生成処理
        var missionText = mission_now.ToString();
        int index = 0;
        foreach (char missionChar in missionText.ToCharArray())
        {
            GameObject missionNum = Instantiate(this.MissionNum, Vector3.zero, Quaternion.identity) as GameObject;
            missionNum.transform.parent = this.numA;
            // Digits sit 58 units apart from left to right, each using sprite "txt" plus the
            // digit: MissionCount 12 puts '1' and '1' at x 0 and 58 under NumA, and '1' and '2' at
            // the same offsets under NumB.
            missionNum.transform.localPosition = Vector3.right * (index * 58f);
            missionNum.transform.localScale = Vector3.one;
            missionNum.GetComponent<UISprite>().spriteName = "txt" + missionChar;
            index++;
        }

        // 最大ミッションも生成処理
        missionText = mission.ToString();
        index = 0;
        foreach (char missionChar in missionText.ToCharArray())
        {
			GameObject missionNum = Instantiate(this.MissionNum, Vector3.zero, Quaternion.identity) as GameObject;
				missionNum.transform.parent = this.numB;
				missionNum.transform.localPosition = Vector3.right * (index * 58f);
				missionNum.transform.localScale = Vector3.one;
				missionNum.GetComponent<UISprite>().spriteName = "txt" + missionChar;
				index++;
        }

			// 現在ミッション処理
			this.GetComponent<Animator> ().Play("Start");

			// The digit-change sound below is started by Invoke with the method name as a string
			// 1.2 seconds later, so renaming mssionCutinNumChangeSE would silently stop it.
			AudioManager.Instance.MssionCutinSE ();
			//数字切替の音声を1.2秒後に再生
			Invoke ("mssionCutinNumChangeSE", 1.2f);
		}

    //数字切替の音声を再生するメソッド
    void mssionCutinNumChangeSE() {
        AudioManager.Instance.MssionCutinNumChangeSE();
    }
}
