/*
 * Adds an empty symbol subclass and a serializable id-and-sprite record.
 */
using UnityEngine;

namespace SolreLix.SlotGame
{
    public class SlotSymbol : SlotSymbolBase
    {
    }

    [System.Serializable]
    public class TSymbolData
    {
        public int iId;//サイコロのシンボルIDなどで使用
        public Sprite sprSprite;
    }
}
