/*
 * Pauses the game through CommonData's shared instance each time OnClick is called; Start also
 * looks up Root's BattleController.
 */
using UnityEngine;

/**
 * 一時停止ボタンの動作を管理するクラスです
 */
public class ClosedButtonClickListener : MonoBehaviour {

    private BattleController battleController;

    // Use this for initialization
	void Start () {
        battleController = GameObject.Find("Root").GetComponent<BattleController>();
    }

    void OnClick()
    {
			CommonData.Instance.Pause ();

    }
}
