/*
 * Registers OnClick on this object's UIButton at start, so each click closes the how-to popup.
 */
using UnityEngine;

public class CloseHowtoButtonListener : MonoBehaviour {

    // Use this for initialization
    void Start ()
    {
        UIButton button = this.gameObject.GetComponent<UIButton>();
        EventDelegate.Add(button.onClick, OnClick);
    }

    void OnClick()
    {
        PopupUIRoot.Instance.CloseHowto();
    }
}
