/*
 * Makes its GameObject NGUI's fall-through target while enabled, so UI events that hit no other
 * object arrive here. Most handlers are empty; the release, drag and drop handlers only log the
 * touch and the object under it.
 */
using UnityEngine;

public class NGUIFallThroughCatcher : MonoBehaviour {
    void OnEnable()
    {
        UICamera.fallThrough = this.gameObject;
    }

    void OnDisable()
    {
        // Clears the global target unconditionally, even if another object has since taken it.
        UICamera.fallThrough = null;
    }
		
    void OnHover(bool isOver) {
    }
    void OnPress(bool pressed) {             
        if (!pressed) {
                if(UICamera.currentTouch.current){
                    Debug.Log(" Current!!  PullHover : "+ UICamera.currentTouch.current.name);
                }
        }
    }
    void OnClick() { 
    }
    void OnDoubleClick() { 
    }
    void OnSelect(bool selected) {
    }
    void OnDrag(Vector2 delta) {
            Debug.Log("OnDrag(" + UICamera.currentTouchID + ") : " + delta);
            if (UICamera.currentTouch.current) {
                Debug.Log("DragHover : " + UICamera.currentTouch.current.name);
            }
    }
    void OnDrop(GameObject go) { 
        Debug.Log("OnDrop(" + UICamera.currentTouchID + ") : " + go.name); }
    void OnInput(string text) { }
    void OnSubmit() { }
    void OnScroll(float delta) { }
}
