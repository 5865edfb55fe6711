/*
 * Each frame, places this UI cursor over Target by mapping its world position through the main
 * camera's viewport into UI camera space at z 0. Once Target is missing or inactive, the cursor
 * returns itself to the pool instead.
 */
using UnityEngine;

public class GetItemCursorController : MonoBehaviour {

    public GameObject Target;
    public Camera uiCamera;

    void Start () {
    }

    void Update () {

        if (this.Target != null && this.Target.activeSelf)
        {
            Vector3 point = Camera.main.WorldToViewportPoint(Target.transform.position);
            Vector3 newPoit = uiCamera.ViewportToWorldPoint(point);
            newPoit.z = 0;

            this.transform.position = newPoit;

        }
        else
        {
            ObjectPool.instance.ReleaseGameObject(this.gameObject);
        }
    }
}
