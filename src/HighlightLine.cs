/*
 * Draws a polyline through path with one two-point segment per child LineRenderer, which Start
 * collects and sets up; DrawLines needs path to hold one more point than there are renderers.
 */
using UnityEngine;

public class HighlightLine : MonoBehaviour
{
		public Vector3[] path;
		public LineRenderer[] lineRenderers;
		public int total = 5;

		void Start ()
		{
				lineRenderers = GetComponentsInChildren<LineRenderer> ();
				foreach (LineRenderer line in lineRenderers) {
						line.SetWidth (0.02f, 0.02f);
						line.SetVertexCount (2);
				}
		}

		public void DrawLines ()
		{
				for (int i = 0; i < lineRenderers.Length; i++) {
						LineRenderer line = lineRenderers [i];
						line.enabled = true;
						line.SetPosition (0, path [i]);
						// Renderer i spans path[i] to path[i+1], so neighbouring segments share an
						// endpoint.
						line.SetPosition (1, path [i + 1]);
				}
		}

		public void SetVisible (bool on)
		{
				foreach (LineRenderer line in lineRenderers) {
						line.enabled = on;
				}
		}

		// Update is called once per frame
		void Update ()
		{
		}


}
