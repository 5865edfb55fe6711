using UnityEngine;

namespace SolreLix.SlotGame
{
	/// <summary>
	/// A reel: each exe() moves its symbols down by one frame's distance, and a symbol that passes
	/// the bottom wraps to the top.
	/// </summary>
	public class SlotReelBase : MonoBehaviour
	{
		public float speed = 10f;
		public float symbolHeight = 1f;

		protected void exe ()
		{
			SlotSymbolBase[] symbols = GetComponentsInChildren<SlotSymbolBase> ();
			float height = symbolHeight * symbols.Length;
			foreach (SlotSymbolBase symbol in symbols) {
				Vector3 p = symbol.transform.localPosition;
				p.y -= speed * Time.deltaTime;
				if (p.y < -height / 2) {
					p.y += height;
				}
				symbol.transform.localPosition = p;
			}
		}
	}
}
