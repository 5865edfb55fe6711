using UnityEngine;

namespace SolreLix.SlotGame
{
	/// <summary>
	/// Base of a reel's symbol: what SlotReelBase moves.
	/// </summary>
	public class SlotSymbolBase : MonoBehaviour
	{
	}
}
