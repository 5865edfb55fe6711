/*
 * Shows a damage number as floating digit sprites. Awake loads the DamageCounter prefab and finds
 * the Camera beside this object. MakeDamageCounter builds one sprite per digit under a new Counter
 * object, picking one of three sprite sets and sizes from Effective. The group is placed where the
 * world hit point appears on the main camera, mapped into UI camera space. It is then shaken,
 * faded, raised and destroyed after three seconds.
 */
using UnityEngine;

public class DamageCounterController : MonoBehaviour {

    private GameObject counter;
    private GameObject counterContainer;

    private Camera uiCamera;

    // Use this for initialization
    void Awake () {
        this.counter = (GameObject)Resources.Load("TeamBresources/Battle/DamageCounter");
        this.uiCamera = this.transform.parent.transform.Find("Camera").GetComponent<Camera>();
    }
	

    //攻撃の有効度を入れてダメージフォントを分ける
    public void MakeDamageCounter(int damage , Vector3 position , bool? Effective = null)
    {
        bool p = true;
        var counterTarget = new GameObject();

        counterTarget.name = "Counter";
        string Target = damage.ToString();
        
        for (int i = 0; i < Target.Length; i++)
        {
            string Number = Target.Substring(i, 1);
            GameObject magTarget = (GameObject)UnityEngine.Object.Instantiate(counter);

            // Effective true selects the damage_c set (37 × 42, 37 apart) and false the damage_f
            // set (30 × 33), while null falls through to damage_n (33 × 36), since comparing a
            // null bool? with true yields false. Damage 123 with true gives damage_c1, damage_c2,
            // damage_c3 at x 0, 37 and 74.
            if(Effective == p)
            {
                magTarget.transform.localPosition = Vector3.right * (i * 37f);
                magTarget.GetComponent<UISprite>().spriteName = "damage_c" + Number;
                magTarget.GetComponent<UIWidget>().width = 37 ;
                magTarget.GetComponent<UIWidget>().height = 42 ;
            }
            else if ((bool?)Effective == false && Effective.HasValue)
            {
                magTarget.transform.localPosition = Vector3.right * (i * 30f);
                magTarget.GetComponent<UISprite>().spriteName = "damage_f" + Number;
                magTarget.GetComponent<UIWidget>().width = 30;
                magTarget.GetComponent<UIWidget>().height = 33;
            }
            else
            {
                magTarget.transform.localPosition = Vector3.right * (i * 33f);
                magTarget.GetComponent<UISprite>().spriteName = "damage_n" + Number;
                magTarget.GetComponent<UIWidget>().width = 33;
                magTarget.GetComponent<UIWidget>().height = 36;
            }

            // The counter still has no parent and sits at the world origin, so the offsets written
            // before parenting become the same local offsets under it.
            magTarget.transform.parent = counterTarget.transform;

            magTarget.GetComponent<TweenAlpha>().Play();
                        
            iTween.ShakePosition(magTarget, iTween.Hash("x", 0.02f, "time", 0.5f));
            iTween.ShakePosition(magTarget, iTween.Hash("y", 0.04f, "time", 0.5f));

        }

        counterTarget.transform.parent = this.gameObject.transform;
        // Assigning transform.parent keeps the world scale, so the scale is reset to one to let
        // the digits take the parent's scale.
        counterTarget.transform.localScale = Vector3.one;

        iTween.FadeTo(counterTarget, iTween.Hash("alpha", 0, "time", 1f));

        // Shifts x by up to 0.2 world units either way, so repeated hits on one spot do not stack
        // exactly.
        position = position + (Vector3.left * Random.Range(-0.2f, +0.2f));

        Vector3 defoWilhd = Camera.main.WorldToViewportPoint(position);
        // World point to main-camera viewport, then viewport to UI-camera world, so the number
        // appears over the hit on the UI layer.
        Vector3 wroldHit = uiCamera.ViewportToWorldPoint(defoWilhd);

        wroldHit.z = 0f;

        counterTarget.transform.position = wroldHit;
        // The number rises 80 locally from the point it was just placed at.
        iTween.MoveTo(counterTarget, iTween.Hash("y", counterTarget.transform.localPosition.y + 80f, "time", 1.5f, "islocal", true, "easetype", iTween.EaseType.easeInOutSine));

        // Destroyed after 3 seconds, once the 1-second fade and the 1.5-second rise have finished.
        Destroy(counterTarget, 3f);
    }
}
