/*
 * Holds a character's numbers. The movers, drops and enemy colouring read HP, DROP_COIN,
 * DROP_ITEM, ENEMY_TYPE, COLOR and ATTRIBUTE.
 */
using UnityEngine;

public class CharacterStatusManager : MonoBehaviour {
  public int HP;
  public int MAX_HP;
  public int ATTACK;
  public int DEFENCE;
  public int CRITICAL;
  public int ATTACK_DROP_COIN;
  public int ATTRIBUTE;
  public int LV = 1;
  public int ENEMY_TYPE;
  public int DROP_COIN;
  public int DROP_ITEM;
  public float ATTACK_BUFF;
  public float DEFENCE_BUFF;
  public int CRITICAL_BUFF;
  public int COLOR;
  public bool BOSS;
}
