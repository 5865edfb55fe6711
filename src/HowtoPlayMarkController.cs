/*
 * Keeps four page-indicator markers in step with a paged how-to-play scroll view. Start finds the
 * scroll view, its four pages and the four markers through fixed child paths under the parent, and
 * it lights only the first marker. After that, each time the scroll view stops moving,
 * changeActiveMarker compares the object centered by its center-on-child component against each
 * page. It then turns on the matching marker's CircleIconOn and turns off the other three.
 */
using UnityEngine;

public class HowtoPlayMarkController : MonoBehaviour
{
		private UIScrollView uiScrollView;
		private Transform page1;
		private Transform page2;
		private Transform page3;
		private Transform page4;

		private Transform marker1;
		private Transform marker2;
		private Transform marker3;
		private Transform marker4;

		// Use this for initialization
		void Start ()
		{
				uiScrollView = transform.parent.transform.Find ("Scroll View").GetComponent<UIScrollView> ();
				// The handler runs only after scrolling settles, so the markers don't change
				// during a drag; it is not unsubscribed in this class.
				uiScrollView.onStoppedMoving += changeActiveMarker;
				
				marker1 = transform.Find ("ActiveMark1");
				marker2 = transform.Find ("ActiveMark2");
				marker3 = transform.Find ("ActiveMark3");
				marker4 = transform.Find ("ActiveMark4");
				
				// These paths and the marker names must match the scene hierarchy exactly; Find
				// returns null for any name that doesn't match, and the later calls then fail.
				page1 = transform.parent.transform.Find ("Scroll View/Grid/HotoPlayList1");
				page2 = transform.parent.transform.Find ("Scroll View/Grid/HotoPlayList2");
				page3 = transform.parent.transform.Find ("Scroll View/Grid/HotoPlayList3");
				page4 = transform.parent.transform.Find ("Scroll View/Grid/HotoPlayList4");
				
				marker1.Find ("CircleIconOn").gameObject.SetActive (true);
				marker2.Find ("CircleIconOn").gameObject.SetActive (false);
				marker3.Find ("CircleIconOn").gameObject.SetActive (false);
				marker4.Find ("CircleIconOn").gameObject.SetActive (false);
		}
		
		private void changeActiveMarker ()
		{
				// If the centered object is none of the four pages, nothing changes and the
				// previous marker stays lit; centerOnChild must exist on the scroll view.
				if (uiScrollView.centerOnChild.centeredObject == page1.gameObject) {
						marker1.Find ("CircleIconOn").gameObject.SetActive (true);
						marker2.Find ("CircleIconOn").gameObject.SetActive (false);
						marker3.Find ("CircleIconOn").gameObject.SetActive (false);
						marker4.Find ("CircleIconOn").gameObject.SetActive (false);
				} else if (uiScrollView.centerOnChild.centeredObject == page2.gameObject) {
						marker1.Find ("CircleIconOn").gameObject.SetActive (false);
						marker2.Find ("CircleIconOn").gameObject.SetActive (true);
						marker3.Find ("CircleIconOn").gameObject.SetActive (false);
						marker4.Find ("CircleIconOn").gameObject.SetActive (false);
				} else if (uiScrollView.centerOnChild.centeredObject == page3.gameObject) {
						marker1.Find ("CircleIconOn").gameObject.SetActive (false);
						marker2.Find ("CircleIconOn").gameObject.SetActive (false);
						marker3.Find ("CircleIconOn").gameObject.SetActive (true);
						marker4.Find ("CircleIconOn").gameObject.SetActive (false);
				} else if (uiScrollView.centerOnChild.centeredObject == page4.gameObject) {
						marker1.Find ("CircleIconOn").gameObject.SetActive (false);
						marker2.Find ("CircleIconOn").gameObject.SetActive (false);
						marker3.Find ("CircleIconOn").gameObject.SetActive (false);
						marker4.Find ("CircleIconOn").gameObject.SetActive (true);
				}
		}
}
