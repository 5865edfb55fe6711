/*
 * Loads nine effect prefabs from Resources in Awake and spawns them on request through the shared
 * ObjectPool. Each Play method picks a prefab, takes a pooled instance at the given position and
 * parents it under the root scene object EffectContainer, or under the target for the blow-off
 * smoke. It may start the instance's ParticleSystem, then hands the instance back to the pool
 * after a fixed 1.2-second delay. Awake must run before any Play call, because the prefab fields
 * and the container are only filled there, and these loads replace any prefabs assigned in the
 * Inspector.
 */
using UnityEngine;

public class BattleEffectController : MonoBehaviour {

	//エフェクトのプレハブ
	public GameObject HitEffect01;
	public GameObject HitEffect02;
	public GameObject DamageEffect01;
	public GameObject DamageEffect02;
	public GameObject EnemyVanishEffect01;
	public GameObject EnemyVanishEffect02;
	public GameObject ItemGetEffect;
	public GameObject WarpZoneEffect;
	public GameObject EnemyBlowOffEffect;

	//エフェクトコンテナ
	private Transform effectContainer;

	public BattleEffectController () {
	
	}

	void Awake()
	{
		// The leading slash makes Find search only top-level scene objects, so the result does not
		// depend on where this component sits; if no such object exists the field stays null and
		// spawned effects end up at the scene root.
		effectContainer = this.transform.Find ("/EffectContainer");
		//エフェクトのプレハブを設定
		HitEffect01 = (GameObject)Resources.Load("TeamBresources/Prefab/Effect/30_eff_N_hit_base01");
		// The direct cast throws if the loaded asset is not a GameObject; a path that loads
		// nothing leaves null in the field.
		HitEffect02 = (GameObject)Resources.Load("TeamBresources/Prefab/Effect/30_eff_N_hit_base02");
		DamageEffect01 = (GameObject)Resources.Load("TeamBresources/Prefab/Effect/30_eff_N_dmage01");
		DamageEffect02 = (GameObject)Resources.Load("TeamBresources/Prefab/Effect/30_eff_N_dmage02");
		EnemyVanishEffect01 = (GameObject)Resources.Load("TeamBresources/Prefab/Effect/30_eff_N_enemybreak01");
		EnemyVanishEffect02 = (GameObject)Resources.Load("TeamBresources/Prefab/Effect/30_eff_N_enemybreak02");
		ItemGetEffect = (GameObject)Resources.Load("TeamBresources/Prefab/Effect/eff_item_get");
		WarpZoneEffect = (GameObject)Resources.Load ("TeamBresources/Prefab/Effect/UIEffect/WarpZoneEffect");
		//吹飛んだ時のスモーク
		EnemyBlowOffEffect = (GameObject)Resources.Load ("TeamBresources/Prefab/Effect/UIEffect/FuttobiSmoke");
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	//=====================================================
	//打撃ヒットエフェクト
	//=====================================================
	public void PlayHitEffect (int size,Vector3 position){
		GameObject hitObject;
		
		// Only size 1 selects the first variant; any other value, including 0 or negatives,
		// selects the second (size 2 gives HitEffect02).
		if (size == 1) {
			hitObject = HitEffect01;
		} else {
			hitObject = HitEffect02;
		}
		
		// The variable first holds the prefab and is then overwritten with the pooled instance
		// made from it.
		hitObject = ObjectPool.instance.GetGameObject(hitObject,position,Quaternion.identity);
		
		// パーティクル位置親をeffectContainerにする
		hitObject.transform.parent = effectContainer;
		
		// Play is called on every reuse; the instance needs a ParticleSystem on its root object or
		// this line throws.
		hitObject.GetComponent<ParticleSystem>().Play();
		
		// The 1.2-second release delay is fixed and does not depend on the particle system's own
		// duration.
		ObjectPool.instance.ReleaseGameObject(hitObject, 1.2f);	
	}
	//=====================================================
	//ダメージエフェクト
	//=====================================================
	public void PlayDamageEffect (int size,Vector3 position){
		GameObject damageObject;
		
		// Same size rule as the hit effect: 1 picks the first prefab, anything else the second.
		if (size == 1) {
			damageObject = DamageEffect01;
		} else {
			damageObject = DamageEffect02;
		}
		
		damageObject = ObjectPool.instance.GetGameObject(damageObject,position,Quaternion.identity);
		
		// パーティクル位置親をeffectContainerにする
		damageObject.transform.parent = effectContainer;
		
		damageObject.GetComponent<ParticleSystem>().Play();
		
		ObjectPool.instance.ReleaseGameObject(damageObject, 1.2f);
	}
	//=====================================================
	//死亡エフェクト
	//=====================================================
	public void PlayDeadEffect (int size,Vector3 position){
		GameObject deadObject;
		
		// Same size rule: 1 picks the first vanish prefab, anything else the second.
		if (size == 1) {
			deadObject = EnemyVanishEffect01;
		} else {
			deadObject = EnemyVanishEffect02;
		}
		
		deadObject = ObjectPool.instance.GetGameObject(deadObject,position,Quaternion.identity);
		
		// パーティクル位置親をeffectContainerにする
		deadObject.transform.parent = effectContainer;
		
		deadObject.GetComponent<ParticleSystem>().Play();
		
		ObjectPool.instance.ReleaseGameObject(deadObject, 1.2f);
	}
	//=====================================================
	//吹き飛びエフェクト
	//=====================================================
	public void PlayBlowEffect (GameObject target){
		GameObject effectObject;
		effectObject = ObjectPool.instance.GetGameObject (EnemyBlowOffEffect, target.transform.position, Quaternion.identity);
		// Parenting to the target makes the smoke follow it; no Play call is made here, unlike the
		// hit, damage and death effects.
		effectObject.transform.parent = target.transform;
		ObjectPool.instance.ReleaseGameObject(effectObject, 1.2f);
	}
	//=====================================================
	//アイテム取得
	//=====================================================
	public void PlayItemGetEffect (Vector3 position){
		GameObject obj;
		// As with the smoke, no Play call is made on this instance.
		obj = ObjectPool.instance.GetGameObject (ItemGetEffect, position, Quaternion.identity);
		obj.transform.parent = effectContainer;
		ObjectPool.instance.ReleaseGameObject (obj, 1.2f);
	}

	//クリア時エフェクト
	public void StageEndEffect (Vector3 position){
		GameObject obj;
		obj = ObjectPool.instance.GetGameObject (WarpZoneEffect, position, Quaternion.identity);
		obj.transform.parent = effectContainer;
		obj.GetComponent<ParticleSystem> ().Play ();
		// The warp sound is played together with the particles.
		AudioManager.Instance.WarpSE ();
		ObjectPool.instance.ReleaseGameObject (obj, 1.2f);
	}
}
