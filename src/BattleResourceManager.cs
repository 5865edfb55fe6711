/*
 * Loads the player prefab and five enemy prefabs from Resources. In Awake it copies each enemy
 * prefab's CharacterStatusManager stats into fourteen dictionaries keyed by enemy type 0–4.
 * InitializeEnemyStatus then writes one type's stored values into a given CharacterStatusManager,
 * so a status receives the stats of that type's prefab. Awake must have run before
 * InitializeEnemyStatus is called, because every table is null until then. A type outside 0–4
 * falls back to type 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleResourceManager : MonoBehaviour {

	/// <summary>
	/// Awake assigns these from Resources, replacing any value set in the Inspector. Enemy01
	/// through Enemy05 supply keys 0 through 4 of every table below.
	/// </summary>
	public GameObject Player;
	public GameObject Enemy01;
	public GameObject Enemy02;
	public GameObject Enemy03;
	public GameObject Enemy04;
	public GameObject Enemy05;

	/// <summary>
	/// Each table maps enemy type 0–4 to one stat read from that type's prefab. The setters are
	/// private, so only Awake fills them.
	/// </summary>
	public Dictionary<int, int> DefaultHP { get; private set; }
	public Dictionary<int, int> DefaultAttack { get; private set; }
	public Dictionary<int, int> DefaultDefence { get; private set; }
	public Dictionary<int, int> DefaultCritical { get; private set; }
	public Dictionary<int, int> DefaultAttackDropCoin { get; private set; }
	public Dictionary<int, int> DefaultAttribute { get; private set; }
	public Dictionary<int, int> DefaultEnemyType { get; private set; }
	public Dictionary<int, int> DefaultLV { get; private set; }
	public Dictionary<int, int> DefaultDropCoin { get; private set; }
	public Dictionary<int, int> DefaultDropItem { get; private set; }
	/// <summary>
	/// The attack and defence buff tables hold floats, matching the float fields they are copied
	/// from and back into. The critical buff table holds ints.
	/// </summary>
	public Dictionary<int, float> DefaultAttackBuff { get; private set; }
	public Dictionary<int, float> DefaultDeffenceBuff { get; private set; }
	public Dictionary<int, int> DefaultCriticalBuff { get; private set; }
    public Dictionary<int, int> DefaultColor { get; private set; }

	/// <summary>
	/// Resources.Load returns null for a path that does not resolve, and the GetComponent calls
	/// below would then throw, so every enemy path must exist. Every enemy prefab also needs a
	/// CharacterStatusManager.
	/// </summary>
	void Awake () {

		Player = (GameObject)Resources.Load ("TeamBresources/Prefab/Player/PlayerCharacter");
		Enemy01 = (GameObject)Resources.Load ("TeamBresources/Prefab/Enemy/30_mod_en00_000");
		Enemy02 = (GameObject)Resources.Load ("TeamBresources/Prefab/Enemy/30_mod_en01_000");
		Enemy03 = (GameObject)Resources.Load ("TeamBresources/Prefab/Enemy/30_mod_en02_000");
		Enemy04 = (GameObject)Resources.Load ("TeamBresources/Prefab/Enemy/30_mod_en03_000");
		Enemy05 = (GameObject)Resources.Load ("TeamBresources/Prefab/Enemy/30_mod_en04_000");

		// Dictionary.Add throws on a repeated key. Each table is created fresh just before its
		// five Adds, so keys 0–4 each appear once.
		DefaultHP = new Dictionary<int, int>();
		DefaultHP.Add(0, Enemy01.GetComponent<CharacterStatusManager>().HP);
		DefaultHP.Add(1, Enemy02.GetComponent<CharacterStatusManager>().HP);
		DefaultHP.Add(2, Enemy03.GetComponent<CharacterStatusManager>().HP);
		DefaultHP.Add(3, Enemy04.GetComponent<CharacterStatusManager>().HP);
		DefaultHP.Add(4, Enemy05.GetComponent<CharacterStatusManager>().HP);

		// The tables share one pattern: key n always holds Enemy0(n+1)'s value, so the tables stay
		// aligned by type.
		DefaultAttack = new Dictionary<int, int>();
		DefaultAttack.Add(0, Enemy01.GetComponent<CharacterStatusManager>().ATTACK);
		DefaultAttack.Add(1, Enemy02.GetComponent<CharacterStatusManager>().ATTACK);
		DefaultAttack.Add(2, Enemy03.GetComponent<CharacterStatusManager>().ATTACK);
		DefaultAttack.Add(3, Enemy04.GetComponent<CharacterStatusManager>().ATTACK);
		DefaultAttack.Add(4, Enemy05.GetComponent<CharacterStatusManager>().ATTACK);

		DefaultDefence = new Dictionary<int, int>();
		DefaultDefence.Add(0, Enemy01.GetComponent<CharacterStatusManager>().DEFENCE);
		DefaultDefence.Add(1, Enemy02.GetComponent<CharacterStatusManager>().DEFENCE);
		DefaultDefence.Add(2, Enemy03.GetComponent<CharacterStatusManager>().DEFENCE);
		DefaultDefence.Add(3, Enemy04.GetComponent<CharacterStatusManager>().DEFENCE);
		DefaultDefence.Add(4, Enemy05.GetComponent<CharacterStatusManager>().DEFENCE);

		// CRITICAL is read on the attacker side as a percent chance out of 100, together with
		// CRITICAL_BUFF.
		DefaultCritical = new Dictionary<int, int>();
		DefaultCritical.Add(0, Enemy01.GetComponent<CharacterStatusManager>().CRITICAL);
		DefaultCritical.Add(1, Enemy02.GetComponent<CharacterStatusManager>().CRITICAL);
		DefaultCritical.Add(2, Enemy03.GetComponent<CharacterStatusManager>().CRITICAL);
		DefaultCritical.Add(3, Enemy04.GetComponent<CharacterStatusManager>().CRITICAL);
		DefaultCritical.Add(4, Enemy05.GetComponent<CharacterStatusManager>().CRITICAL);

		// This table is filled separately from the DROP_COIN table further down, and the two are
		// copied back to separate fields.
		DefaultAttackDropCoin = new Dictionary<int, int>();
		DefaultAttackDropCoin.Add(0, Enemy01.GetComponent<CharacterStatusManager>().ATTACK_DROP_COIN);
		DefaultAttackDropCoin.Add(1, Enemy02.GetComponent<CharacterStatusManager>().ATTACK_DROP_COIN);
		DefaultAttackDropCoin.Add(2, Enemy03.GetComponent<CharacterStatusManager>().ATTACK_DROP_COIN);
		DefaultAttackDropCoin.Add(3, Enemy04.GetComponent<CharacterStatusManager>().ATTACK_DROP_COIN);
		DefaultAttackDropCoin.Add(4, Enemy05.GetComponent<CharacterStatusManager>().ATTACK_DROP_COIN);

		// ATTRIBUTE is what skill damage compares against, so a prefab's attribute decides which
		// skill element deals double damage to that type.
		DefaultAttribute = new Dictionary<int, int>();
		DefaultAttribute.Add(0, Enemy01.GetComponent<CharacterStatusManager>().ATTRIBUTE);
		DefaultAttribute.Add(1, Enemy02.GetComponent<CharacterStatusManager>().ATTRIBUTE);
		DefaultAttribute.Add(2, Enemy03.GetComponent<CharacterStatusManager>().ATTRIBUTE);
		DefaultAttribute.Add(3, Enemy04.GetComponent<CharacterStatusManager>().ATTRIBUTE);
		DefaultAttribute.Add(4, Enemy05.GetComponent<CharacterStatusManager>().ATTRIBUTE);

		// ENEMY_TYPE is copied exactly as stored on the prefab. The key here is the load order 0–4
		// and need not equal that stored value.
		DefaultEnemyType = new Dictionary<int, int>();
		DefaultEnemyType.Add(0, Enemy01.GetComponent<CharacterStatusManager>().ENEMY_TYPE);
		DefaultEnemyType.Add(1, Enemy02.GetComponent<CharacterStatusManager>().ENEMY_TYPE);
		DefaultEnemyType.Add(2, Enemy03.GetComponent<CharacterStatusManager>().ENEMY_TYPE);
		DefaultEnemyType.Add(3, Enemy04.GetComponent<CharacterStatusManager>().ENEMY_TYPE);
		DefaultEnemyType.Add(4, Enemy05.GetComponent<CharacterStatusManager>().ENEMY_TYPE);

		DefaultLV = new Dictionary<int, int>();
		DefaultLV.Add(0, Enemy01.GetComponent<CharacterStatusManager>().LV);
		DefaultLV.Add(1, Enemy02.GetComponent<CharacterStatusManager>().LV);
		DefaultLV.Add(2, Enemy03.GetComponent<CharacterStatusManager>().LV);
		DefaultLV.Add(3, Enemy04.GetComponent<CharacterStatusManager>().LV);
		DefaultLV.Add(4, Enemy05.GetComponent<CharacterStatusManager>().LV);

		// Stat values are snapshotted once in Awake, so later edits to the prefab's component do
		// not reach these tables until Awake runs again.
		DefaultDropCoin = new Dictionary<int, int>();
		DefaultDropCoin.Add(0, Enemy01.GetComponent<CharacterStatusManager>().DROP_COIN);
		DefaultDropCoin.Add(1, Enemy02.GetComponent<CharacterStatusManager>().DROP_COIN);
		DefaultDropCoin.Add(2, Enemy03.GetComponent<CharacterStatusManager>().DROP_COIN);
		DefaultDropCoin.Add(3, Enemy04.GetComponent<CharacterStatusManager>().DROP_COIN);
		DefaultDropCoin.Add(4, Enemy05.GetComponent<CharacterStatusManager>().DROP_COIN);

		DefaultDropItem = new Dictionary<int, int>();
		DefaultDropItem.Add(0, Enemy01.GetComponent<CharacterStatusManager>().DROP_ITEM);
		DefaultDropItem.Add(1, Enemy02.GetComponent<CharacterStatusManager>().DROP_ITEM);
		DefaultDropItem.Add(2, Enemy03.GetComponent<CharacterStatusManager>().DROP_ITEM);
		DefaultDropItem.Add(3, Enemy04.GetComponent<CharacterStatusManager>().DROP_ITEM);
		DefaultDropItem.Add(4, Enemy05.GetComponent<CharacterStatusManager>().DROP_ITEM);

		// These buffs multiply attack and defence in damage math, so a prefab value of 1 leaves
		// those stats unchanged.
		DefaultAttackBuff = new Dictionary<int, float>();
		DefaultAttackBuff.Add(0, Enemy01.GetComponent<CharacterStatusManager>().ATTACK_BUFF);
		DefaultAttackBuff.Add(1, Enemy02.GetComponent<CharacterStatusManager>().ATTACK_BUFF);
		DefaultAttackBuff.Add(2, Enemy03.GetComponent<CharacterStatusManager>().ATTACK_BUFF);
		DefaultAttackBuff.Add(3, Enemy04.GetComponent<CharacterStatusManager>().ATTACK_BUFF);
		DefaultAttackBuff.Add(4, Enemy05.GetComponent<CharacterStatusManager>().ATTACK_BUFF);

		DefaultDeffenceBuff = new Dictionary<int, float>();
		DefaultDeffenceBuff.Add(0, Enemy01.GetComponent<CharacterStatusManager>().DEFENCE_BUFF);
		DefaultDeffenceBuff.Add(1, Enemy02.GetComponent<CharacterStatusManager>().DEFENCE_BUFF);
		DefaultDeffenceBuff.Add(2, Enemy03.GetComponent<CharacterStatusManager>().DEFENCE_BUFF);
		DefaultDeffenceBuff.Add(3, Enemy04.GetComponent<CharacterStatusManager>().DEFENCE_BUFF);
		DefaultDeffenceBuff.Add(4, Enemy05.GetComponent<CharacterStatusManager>().DEFENCE_BUFF);

		// CRITICAL_BUFF is added to CRITICAL rather than multiplied, which is why it stays an int.
		DefaultCriticalBuff = new Dictionary<int, int>();
		DefaultCriticalBuff.Add(0, Enemy01.GetComponent<CharacterStatusManager>().CRITICAL_BUFF);
		DefaultCriticalBuff.Add(1, Enemy02.GetComponent<CharacterStatusManager>().CRITICAL_BUFF);
		DefaultCriticalBuff.Add(2, Enemy03.GetComponent<CharacterStatusManager>().CRITICAL_BUFF);
		DefaultCriticalBuff.Add(3, Enemy04.GetComponent<CharacterStatusManager>().CRITICAL_BUFF);
		DefaultCriticalBuff.Add(4, Enemy05.GetComponent<CharacterStatusManager>().CRITICAL_BUFF);

        // COLOR completes the set of fourteen stats, and InitializeEnemyStatus copies it back like
        // the others.
        DefaultColor = new Dictionary<int, int>();
        DefaultColor.Add(0, Enemy01.GetComponent<CharacterStatusManager>().COLOR);
        DefaultColor.Add(1, Enemy02.GetComponent<CharacterStatusManager>().COLOR);
        DefaultColor.Add(2, Enemy03.GetComponent<CharacterStatusManager>().COLOR);
        DefaultColor.Add(3, Enemy04.GetComponent<CharacterStatusManager>().COLOR);
        DefaultColor.Add(4, Enemy05.GetComponent<CharacterStatusManager>().COLOR);


    }

	/// <summary>
	/// Overwrites all fourteen stat fields of status in place with the stored values for type.
	/// status must not be null. For example, type 2 receives the values read from Enemy03's prefab.
	/// HP is reset as well, so calling this on a damaged enemy restores it to full.
	/// </summary>
	public void InitializeEnemyStatus(int type, CharacterStatusManager status) {
		switch (type) {
		// Each case reads the same key from every table, and cases differ only in that key, so
		// adding a new stat means adding a line to all six branches.
		case 0: 
			status.HP = DefaultHP [0];
			status.ATTACK = DefaultAttack [0];
			status.DEFENCE = DefaultDefence [0];
			status.CRITICAL = DefaultCritical [0];
			status.ATTACK_DROP_COIN = DefaultAttackDropCoin [0];
			status.ATTRIBUTE = DefaultAttribute [0];
			status.ENEMY_TYPE = DefaultEnemyType [0];
			status.LV = DefaultLV [0];
			status.DROP_COIN = DefaultDropCoin [0];
			status.DROP_ITEM = DefaultDropItem [0];
			// The buffs are copied as floats and CRITICAL_BUFF as an int, matching the table
			// types.
			status.ATTACK_BUFF = DefaultAttackBuff [0];
			status.DEFENCE_BUFF = DefaultDeffenceBuff [0];
			status.CRITICAL_BUFF = DefaultCriticalBuff [0];
            status.COLOR = DefaultColor[0];

                break;
		// Type 1 takes every value from Enemy02's prefab.
		case 1: 
			status.HP = DefaultHP [1];
			status.ATTACK = DefaultAttack [1];
			status.DEFENCE = DefaultDefence [1];
			status.CRITICAL = DefaultCritical [1];
			status.ATTACK_DROP_COIN = DefaultAttackDropCoin [1];
			status.ATTRIBUTE = DefaultAttribute [1];
			status.ENEMY_TYPE = DefaultEnemyType [1];
			status.LV = DefaultLV [1];
			status.DROP_COIN = DefaultDropCoin [1];
			status.DROP_ITEM = DefaultDropItem [1];
			status.ATTACK_BUFF = DefaultAttackBuff [1];
			status.DEFENCE_BUFF = DefaultDeffenceBuff [1];
			status.CRITICAL_BUFF = DefaultCriticalBuff [1];
            status.COLOR = DefaultColor[1];

                break;
		// Type 2 takes every value from Enemy03's prefab.
		case 2: 
			status.HP = DefaultHP [2];
			status.ATTACK = DefaultAttack [2];
			status.DEFENCE = DefaultDefence [2];
			status.CRITICAL = DefaultCritical [2];
			status.ATTACK_DROP_COIN = DefaultAttackDropCoin [2];
			status.ATTRIBUTE = DefaultAttribute [2];
			status.ENEMY_TYPE = DefaultEnemyType [2];
			status.LV = DefaultLV [2];
			status.DROP_COIN = DefaultDropCoin [2];
			status.DROP_ITEM = DefaultDropItem [2];
			status.ATTACK_BUFF = DefaultAttackBuff [2];
			status.DEFENCE_BUFF = DefaultDeffenceBuff [2];
			status.CRITICAL_BUFF = DefaultCriticalBuff [2];
            status.COLOR = DefaultColor[2];

                break;
		// Type 3 takes every value from Enemy04's prefab.
		case 3: 
			status.HP = DefaultHP [3];
			status.ATTACK = DefaultAttack [3];
			status.DEFENCE = DefaultDefence [3];
			status.CRITICAL = DefaultCritical [3];
			status.ATTACK_DROP_COIN = DefaultAttackDropCoin [3];
			status.ATTRIBUTE = DefaultAttribute [3];
			status.ENEMY_TYPE = DefaultEnemyType [3];
			status.LV = DefaultLV [3];
			status.DROP_COIN = DefaultDropCoin [3];
			status.DROP_ITEM = DefaultDropItem [3];
			status.ATTACK_BUFF = DefaultAttackBuff [3];
			status.DEFENCE_BUFF = DefaultDeffenceBuff [3];
			status.CRITICAL_BUFF = DefaultCriticalBuff [3];
            status.COLOR = DefaultColor[3];
        

                break;
		// Type 4 takes every value from Enemy05's prefab.
		case 4: 
			status.HP = DefaultHP [4];
			status.ATTACK = DefaultAttack [4];
			status.DEFENCE = DefaultDefence [4];
			status.CRITICAL = DefaultCritical [4];
			status.ATTACK_DROP_COIN = DefaultAttackDropCoin [4];
			status.ATTRIBUTE = DefaultAttribute [4];
			status.ENEMY_TYPE = DefaultEnemyType [4];
			status.LV = DefaultLV [4];
			status.DROP_COIN = DefaultDropCoin [4];
			status.DROP_ITEM = DefaultDropItem [4];
			status.ATTACK_BUFF = DefaultAttackBuff [4];
			status.DEFENCE_BUFF = DefaultDeffenceBuff [4];
			status.CRITICAL_BUFF = DefaultCriticalBuff [4];
            status.COLOR = DefaultColor[4];


                break;
		// Any other type, such as -1 or 5, receives type 0's values rather than raising
		// KeyNotFoundException.
		default:
			status.HP = DefaultHP [0];
			status.ATTACK = DefaultAttack [0];
			status.DEFENCE = DefaultDefence [0];
			status.CRITICAL = DefaultCritical [0];
			status.ATTACK_DROP_COIN = DefaultAttackDropCoin [0];
			status.ATTRIBUTE = DefaultAttribute [0];
			status.ENEMY_TYPE = DefaultEnemyType [0];
			status.LV = DefaultLV [0];
			status.DROP_COIN = DefaultDropCoin [0];
			status.DROP_ITEM = DefaultDropItem [0];
			status.ATTACK_BUFF = DefaultAttackBuff [0];
			status.DEFENCE_BUFF = DefaultDeffenceBuff [0];
			status.CRITICAL_BUFF = DefaultCriticalBuff [0];
            status.COLOR = DefaultColor[0];

                break;
		}
	}
}
