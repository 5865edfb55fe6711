// Stand-in for the slot game (spins, matches, payouts), which the first commit does not hold: buttons
// under SlotReel/SlotGame let the player pick the reel's outcome, and it calls the entry points the
// first commit offers the slot game (TapEffect, HighlightLine, SkillList, MakerIcon, BetCostCoin).
// It decides nothing.
using System.Linq;
using UnityEngine;

public class SlotGameStandIn : MonoBehaviour
{
	/// <summary>The kinds by skill type, as SkillList's click handler names them (fire 0 … seven 7).</summary>
	static readonly string[] Kinds = { "fire", "water", "wind", "sword", "shield", "staff", "heart", "seven" };
	readonly int[] made = new int[Kinds.Length];
	HighlightLine line;

	/// <summary>SlotGame under the reel: a button a kind (that kind won), Bet (a new spin), Lane0–2 (a tap on that lane).</summary>
	public static void Build (GameObject reel)
	{
		var game = SceneKit.Obj ("SlotGame", reel);
		var standIn = game.Add<SlotGameStandIn> (s => s.line = reel.GetComponentInChildren<HighlightLine> ());
		for (int i = 0; i < Kinds.Length; i++) {
			int type = i;
			On (SceneKit.Button (Kinds [i], game), () => standIn.Won (type));
		}
		On (SceneKit.Button ("Bet", game), standIn.Bet);
		for (int i = 0; i < 3; i++) {
			int lane = i;
			On (SceneKit.Button ("Lane" + i, game), () => standIn.Tap (lane));
		}
	}

	static void On (GameObject button, EventDelegate.Callback call) { button.GetComponent<UIButton> ().onClick.Add (new EventDelegate (call)); }

	/// <summary>That kind won: its combo effect, the line through the reel's symbols, and its icon on
	/// the stack, or the failed frame when no slot is free (SetSkill needs one).</summary>
	void Won (int type)
	{
		TapEffect.Instance.PlayReelComboEffect (type);
		line.path = transform.parent.GetComponentsInChildren<SolreLix.SlotGame.SlotSymbol> ().Select (s => s.transform.position).ToArray ();
		line.DrawLines ();
		if (SkillList.Instance.GetEmptySlot ().Length == 0) {
			SkillList.Instance.PlayFrameAnimationFailed ();
		} else {
			SkillList.Instance.SetSkill (BattlePrefabs.SkillIcon (Kinds [type] + "_" + made [type]++), type);
		}
	}

	void Bet ()
	{
		Debug.Log ("BetCostCoin: " + CommonData.Instance.BetCostCoin ());
		MakerIcon.Instance.HiddenTapICon ();
		line.SetVisible (false);
	}

	void Tap (int lane)
	{
		MakerIcon.Instance.AppearTapIcon (lane);
		TapEffect.Instance.PlayReelTapEffect (lane);
	}
}
