/*
 * Prepares an enemy's weapon and look. In Awake the weapon's capsule collider is cached and turned
 * off, and the body is turned 180 degrees. In Start a material is chosen for the first child
 * tagged Mesh.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {
  private GameObject root;
  public GameObject Weapon;
  public CapsuleCollider WeaponCollider;
  public Material[] materials;
  
  void Awake() {
    setWeapon(); 
    // Start in CharacterMoveController runs after this Awake and may turn an enemy with no preset
    // target to -90 instead.
    this.transform.eulerAngles = Vector3.up * 180;
  }

  void Start() {
    InitializeEnemyColor();
  }

  public void InitializeEnemyColor () {
    bool boss = false;
    // ENEMY_TYPE 4 marks a boss, which gets materials[COLOR]. Other enemies get
    // materials[ATTRIBUTE], but only when more than one material is set.
    if( GetComponent<CharacterStatusManager>().ENEMY_TYPE == 4) {
      boss = true;
      int color = GetComponent<CharacterStatusManager>().COLOR;
      foreach (Transform transformChild in transform) { 
        if(transformChild.gameObject.tag == "Mesh"){
        //子ゲームオブジェクトに対する処理
        SkinnedMeshRenderer renderer = transformChild.gameObject.GetComponent<SkinnedMeshRenderer>();
        renderer.material = materials[color];
        // This return leaves the whole method, so only the first Mesh child is recoloured and the
        // attribute material is never applied to a boss.
        return;
        }
      }
    }
    if (materials.Length > 1 && !boss) {
      materialChange();
    }
  }
  
  void Update() {
  }
  
  void setWeapon() {
    WeaponCollider = Weapon.GetComponent<CapsuleCollider>();
    // The weapon cannot hit until an attack animation handler turns its collider back on.
    WeaponCollider.enabled = false;
    Weapon.GetComponent<WeaponAttackTrigger>().characterActionController = GetComponent<CharacterActionController>();
  }

  void materialChange () {
    int attr = GetComponent<CharacterStatusManager>().ATTRIBUTE;
    foreach (Transform transformChild in transform) { 
      if(transformChild.gameObject.tag == "Mesh"){
        //子ゲームオブジェクトに対する処理
        SkinnedMeshRenderer renderer = transformChild.gameObject.GetComponent<SkinnedMeshRenderer>();
        renderer.material = materials[attr];
        return;
      }
    }
  }
}
