/*
 * Calls the base class's exe once every frame from Update.
 */
using UnityEngine;

namespace SolreLix.SlotGame {
	public class SlotReel : SlotReelBase {

        /// <summary>
        ///  更新.
        /// </summary>
        void Update () {
			exe();
		}
	}
}
