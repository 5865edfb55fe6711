/*
 * Keeps up to six skill icons in fixed UI slots, groups them by skill type and fires them when
 * tapped. New skills enter through SetSkill, which places the object in a slot and records it for
 * its type. It then rebuilds the per-type lists and repacks the icons so that same-type skills sit
 * together from slot 0. One second later it replays rank animations based on how many icons share
 * a type. Tapping calls OnclickedSkillButon, which picks a type from the object's name prefix,
 * spends either one icon or the whole type group, notifies the battle controller and repacks.
 * Start must run before any of these, because it builds the slot array and the dictionaries.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SkillList : MonoBehaviour
{
    /// <summary>
	/// スキルのリスト
	/// </summary>
	private Dictionary<int,Skill> categoryList;
    /// <summary>
	/// インスタンス
	/// </summary>
	static SkillList _instance;
    /// <summary>
	/// インスタンス
	/// </summary>
	public static SkillList Instance {
		get {
			return _instance;
		}
	}
	/// <summary>
	/// プロパティビルド対象(order:1)
	/// </summary>
	void Awake() {
		/// scriptコンポーネントアタッチ時に処理を開始
		if (!_instance) {
			// Only the first instance to wake becomes Instance; later instances leave it
			// unchanged.
			_instance = this;
		}
	}

    /// <summary>
    /// Slot配列
    /// </summary>
    private Slot[] slotArray;
    /// <summary>
    /// フレームアニメーション用Animator
    /// </summary>
    private Animator frameAnimater;
    /// <summary>
    /// カテゴリー毎の表示情報
    /// </summary>
    private Dictionary<int, List<GameObject>> categoryDicListObj;
    /// <summary>
    /// バトルコントローラー
    /// </summary>
    private BattleController battleController;

    void Start() {
        // Array position matches the name suffix, so slotArray[i] is the slot named skill_i and
        // its idx is i. GetEmptySlot and insertSlotOffhand rely on idx being usable as an array
        // index.
        slotArray = new Slot[6];
        slotArray[0] = GameObject.Find("skill_0").GetComponent<Slot>();
        slotArray[1] = GameObject.Find("skill_1").GetComponent<Slot>();
        slotArray[2] = GameObject.Find("skill_2").GetComponent<Slot>();
        slotArray[3] = GameObject.Find("skill_3").GetComponent<Slot>();
        slotArray[4] = GameObject.Find("skill_4").GetComponent<Slot>();
        slotArray[5] = GameObject.Find("skill_5").GetComponent<Slot>();

		categoryList = new Dictionary<int,Skill>();
        categoryDicListObj = new Dictionary<int, List<GameObject>>();

        // BattleController is optional, and every call into it below is guarded by a null check,
        // so without /Root skills only change the UI.
        if (GameObject.Find("/Root") != null) {
            battleController = GameObject.Find("/Root").GetComponent<BattleController>();
        }

        frameAnimater = GetComponent<Animator>();
    }

    /// <summary>
    /// 空きのスロットIndexを配列で返す
    /// </summary>
    /// <returns>空きのスロットIndex配列</returns>
    public int[] GetEmptySlot() {
        // Collects idx of unset slots in array order, so the first entry is the lowest free slot;
        // the result is empty when all six are set.
        List<int> emptyList = new List<int>();

        foreach (var slot in slotArray) {
            if (!slot.isSet) {
                emptyList.Add(slot.idx);
            }
        }

        return emptyList.ToArray();
    }

    /// <summary>
    /// スキルをスロットに挿入(index省略時は番号の小さい空きスロットに挿入)
    /// </summary>
	/// <param name="addSkillObj">挿入するオブジェクト</param>
	/// <param name="skillType">Skill種類</param>
	/// <param name="index">挿入するスロットのindex(省略時は-1)</param>
    void insertSlotOffhand(GameObject addSkillObj, int skillType, int index = -1) {
        // With index omitted this needs at least one free slot, because it takes emptySlot[0].
        int[] emptySlot = GetEmptySlot();
        if (index == -1) {
            index = emptySlot[0];
        }
            
        addSkillObj.transform.parent = slotArray[index].gameObject.transform;
        addSkillObj.transform.localPosition = new Vector3(0, 0, 0);
        addSkillObj.transform.localScale = new Vector3(1, 1, 1);

        // The slot is marked occupied before innerSort runs, because adjustomentCategoryDic skips
        // slots whose type is -1.
        slotArray[index].SetSkillType(skillType);

		var skill = addSkillObj.GetComponent<Skill>();
		skill.SetSkillType(skillType);
		// categoryList holds one Skill per type, so a later skill of the same type replaces the
		// earlier entry; adjustomentCategoryDic seeds a new type's list from it.
		categoryList[skillType] = skill;
    }

	/// <summary>
	/// 引数に渡されたスキルをスタックに追加
	/// </summary>
	/// <param name="addSkillObj">Add skill object.</param>
	/// <param name="skillType">Skill type.</param>
	public void SetSkill(GameObject addSkillObj, int skillType) {

        // While the post-use lock runs, the new icon starts greyed and unclickable;
        // timerSkillBlock re-queries children when the lock ends, so this icon is re-enabled as
        // well.
        if( usedSkill ) {
            UIButton button = addSkillObj.GetComponent<UIButton>();
            button.enabled = false;
            button.defaultColor = new Color( 0.5f, 0.5f, 0.5f);
        }
		// The slot must hold the object and its type before innerSort rebuilds the lists and
		// repacks.
		insertSlotOffhand(addSkillObj, skillType);
		innerSort();

        PlayFrameAnimationGet();

        TutorialUIPanel.Instance.TutorialSkillMaskAppear();
		

	}

    public void PlayFrameAnimationGet() {
        frameAnimater.Play("GetSkillFrame");
    }

    public void PlayFrameAnimationFailed() {
        frameAnimater.Play("FailedSkillFrame");
    }

    /// <summary>
    /// スロットの埋まっている数を返す
    /// </summary>
    /// <returns>スロットの埋まっている数</returns>
    private int slotArraySetCount() {
        int setCnt = 0;
        foreach (var slot in slotArray) {
            if (slot.isSet) {
                setCnt++;
            }
        }
        return setCnt;
    }

    /// <summary>
    /// 1秒間待機
    /// </summary>
    /// <returns>The dup skill action.</returns>
    /// <param name="categoryDicListObj">Category dic list object.</param>
    IEnumerator CheckDupSkillAction(Dictionary<int, List<GameObject>> categoryDicListObj) {
        // The delay lets placement finish first. For each slot whose type has a list, every object
        // in that list gets the trigger for the list size, from Skill1st for 1 up to Skill6th for
        // 6, and from 3 upward its GrowIcon child is also shown. Example: three fire icons each
        // get Skill3rd and show GrowIcon.
        yield return new WaitForSeconds(1);
        foreach (var i in slotArray) {
            if (categoryDicListObj.ContainsKey(i.GetSkillType())) {
                var goListByCategory = categoryDicListObj[i.GetSkillType()];
                foreach (var objs in goListByCategory) {
                    if (goListByCategory.Count == 1) {
                        objs.GetComponent<Animator>().SetTrigger("Skill1st");
                    } else if (goListByCategory.Count == 2) {
                        objs.GetComponent<Animator>().SetTrigger("Skill2nd");
                    } else if (goListByCategory.Count == 3) {
                        objs.GetComponent<Animator>().SetTrigger("Skill3rd");
                        if (objs.FindDeep("GrowIcon", true) != null) {
                            objs.FindDeep("GrowIcon", true).SetActive(true);
                        }
                    } else if (goListByCategory.Count == 4) {
                        objs.GetComponent<Animator>().SetTrigger("Skill4th");
                        if (objs.FindDeep("GrowIcon", true) != null) {
                            objs.FindDeep("GrowIcon", true).SetActive(true);
                        }
                    } else if (goListByCategory.Count == 5) {
                        objs.GetComponent<Animator>().SetTrigger("Skill5th");
                        if (objs.FindDeep("GrowIcon", true) != null) {
                            objs.FindDeep("GrowIcon", true).SetActive(true);
                        }
                    } else if (goListByCategory.Count == 6) {
                        objs.GetComponent<Animator>().SetTrigger("Skill6th");
                        if (objs.FindDeep("GrowIcon", true) != null) {
                            objs.FindDeep("GrowIcon", true).SetActive(true);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 中にあるSortを実行
    /// </summary>
    void innerSort() {
        // The lists are updated first so sortSkillList lays out the new icon; the rank animation
        // then runs a second later on the final layout.
        adjustomentCategoryDic();
        sortSkillList();
		StartCoroutine("CheckDupSkillAction", categoryDicListObj);
    }

    /// <summary>
    /// カテゴリー別Skillリストを必要に応じて内容書き換え
    /// </summary>
    void adjustomentCategoryDic() {
        // For each occupied slot, adds the slot's child Skill object to its type list if no member
        // has the same name, or creates the list for a new type. Membership is judged by
        // GameObject name, so two objects sharing a name count once.
        foreach (var i in slotArray) {
            var searchSkill = i.gameObject.GetComponentInChildren<Skill>();
            if (i.GetSkillType() == -1) {
                continue;
            }

            // For an existing type, the loop adds the slot's skill at most once, and every member
            // then immediately gets the trigger for the new count, as in CheckDupSkillAction.
            if (categoryDicListObj.ContainsKey(i.GetSkillType())) {
                var goListByCategory = categoryDicListObj[i.GetSkillType()];
                var findList = new List<GameObject>();
                var words = new List<string>();
                foreach (var go in goListByCategory) {
                    words.Add(go.name);
                }
                foreach (var go in goListByCategory) {
                    // If a member or the slot lacks a Skill, the exception lands in the catch and
                    // that member is passed over.
                    try {
                        if (go.GetComponent<Skill>().GetSkillType() == i.GetSkillType() && !words.Contains(searchSkill.gameObject.name)) {
                            findList.Add(searchSkill.gameObject);
                            break;
                        }
                    } catch (Exception) {
                    }

                }
                foreach (var go in findList) {
                    goListByCategory.Add(go);
                    foreach (var objs in goListByCategory) {
                        if (goListByCategory.Count == 1) {
                            objs.GetComponent<Animator>().SetTrigger("Skill1st");
                        } else if (goListByCategory.Count == 2) {
                            objs.GetComponent<Animator>().SetTrigger("Skill2nd");
                        } else if (goListByCategory.Count == 3) {
                            objs.GetComponent<Animator>().SetTrigger("Skill3rd");
                            if (objs.FindDeep("GrowIcon", true) != null) {
                                objs.FindDeep("GrowIcon", true).SetActive(true);
                            }
                        } else if (goListByCategory.Count == 4) {
                            objs.GetComponent<Animator>().SetTrigger("Skill4th");
                            if (objs.FindDeep("GrowIcon", true) != null) {
                                objs.FindDeep("GrowIcon", true).SetActive(true);
                            }
                        } else if (goListByCategory.Count == 5) {
                            objs.GetComponent<Animator>().SetTrigger("Skill5th");
                            if (objs.FindDeep("GrowIcon", true) != null) {
                                objs.FindDeep("GrowIcon", true).SetActive(true);
                            }
                        } else if (goListByCategory.Count == 6) {
                            objs.GetComponent<Animator>().SetTrigger("Skill6th");
                            if (objs.FindDeep("GrowIcon", true) != null) {
                                objs.FindDeep("GrowIcon", true).SetActive(true);
                            }
                        }
                    }
                }
                categoryDicListObj[i.GetSkillType()] = goListByCategory;
            } else {
                // For a new type, the list is built from categoryList, which holds at most one
                // Skill per key, so it starts with at most one object: the last one inserted for
                // that type.
                var goListByCategory = new List<GameObject>();
                foreach (var obj in categoryList) {
                    if (obj.Key == i.GetSkillType()) {
                        goListByCategory.Add(obj.Value.gameObject);
                    }
                }
                categoryDicListObj[i.GetSkillType()] = goListByCategory;
            }
            
        }
    }

	/// <summary>
    /// スキルボタンを押した時のイベント
	/// </summary>
	public void OnclickedSkillButon(GameObject obj) {

        // ＨＰ０の状態でスキルを押下管理（暫定対応）
        if( SlotMachine.Instance.CharaStatusMng.HP <= 0 ) {
            // When HP is zero or below the tap does nothing, not even the sound.
            return;
        }

        // スキルを使用した
        AudioManager.Instance.SkillSE();
        
        // Objects named GAfire and GAWind get an extra call in debug mode with types 0 and 2 and a
        // count of 1; the prefix checks below still run.
        if(CommonData.Instance.isDebug && battleController != null){
            if(obj.name ==  "GAfire"){
                battleController.CallSkill(0, 1);
            } else if(obj.name == "GAWind"){
                battleController.CallSkill(2, 1);
            }
       }
        
		// 炎
		if (obj.name.StartsWith("fire_")) {
			// The name prefix selects the type. fire_ 0, water_ 1, wind_ 2 and seven_ 7 spend one
			// icon, while heart_ 6, sword_ 3, shield_ 4 and staff_ 5 spend every icon of that
			// type. Names with none of these prefixes only play the sound.
			singleSkillPlay(0, obj);
			// 水
		} else if (obj.name.StartsWith("water_")) {
			singleSkillPlay(1, obj);
			// 風
		} else if (obj.name.StartsWith("wind_")) {
			singleSkillPlay(2, obj);
			// 回復
		} else if (obj.name.StartsWith("heart_")) {

            // スキル：回復スキルを使用した
            AudioManager.Instance.HealingSE();

			maltiSkillPlay(6);
            //スキルガチャ
        } else if (obj.name.StartsWith("seven_")) {
            singleSkillPlay(7, obj);
            // 剣
        } else if (obj.name.StartsWith("sword_")) {

            // スキル：パッシブスキルを使用した
            AudioManager.Instance.PassiveSkillSE();

            maltiSkillPlay(3);
			// 盾
		} else if (obj.name.StartsWith("shield_")) {

            // スキル：パッシブスキルを使用した
            AudioManager.Instance.PassiveSkillSE();

            maltiSkillPlay(4);
			// 杖
		} else if (obj.name.StartsWith("staff_")) {

            // スキル：パッシブスキルを使用した
            AudioManager.Instance.PassiveSkillSE();

            maltiSkillPlay(5);
		}

        // Replays the rank animations after the counts have changed.
        StartCoroutine("CheckDupSkillAction", categoryDicListObj);
	}

    /// <summary>
    /// True while timerSkillBlock's wait runs; SetSkill reads it so that new icons arrive already
    /// disabled.
    /// </summary>
    public bool usedSkill { get; private set; }

    IEnumerator timerSkillBlock(int skillCategory) {
       

        // Passing true includes inactive children, so hidden icons are locked too; only skills
        // with a UIButton are touched.
        var skills = gameObject.GetComponentsInChildren<Skill>(true);
        foreach ( var s in skills ) {
            if( s.GetComponent<UIButton>() != null ) {
                s.GetComponent<UIButton>().enabled = false;
                s.GetComponent<UIButton>().defaultColor = new Color( 0.5f, 0.5f,0.5f);
                s.GetComponent<BoxCollider>().enabled = false;
            }
        }

        // Lock time by type: 0 gives 4 s, 1 gives 2.5 s, 2 gives 3 s, 7 gives 0 s and any other
        // type 5 s. Only singleSkillPlay starts this, with 0, 1, 2 or 7.
        var waitTime = 5f;
        switch ( skillCategory ) {
            case 0: waitTime = 4f; break;
            case 1: waitTime = 2.5f; break;
            case 2: waitTime = 3f; break;
            // スキルガチャの場合は待機0.0秒に。
            case 7: waitTime = 0f; break;
                default: break;
        }

        usedSkill = true;

        yield return new WaitForSeconds(waitTime);

        usedSkill = false;
        
        // The children are re-queried so that icons added during the wait are unlocked too.
        skills = gameObject.GetComponentsInChildren<Skill>(true);
        foreach( var s in skills ) {
            if( s.GetComponent<UIButton>() != null ) {
                s.GetComponent<BoxCollider>().enabled = true;
                s.GetComponent<UIButton>().enabled = true;
                s.GetComponent<UIButton>().defaultColor = new Color( 1f,1f,1f);
            }
        }
    }

    /// <summary>
	/// 単体スキルを発動する
	/// </summary>
	/// <param name="skillCategory">Skill category.</param>
	/// <param name="obj">Object.</param>
	private void singleSkillPlay(int skillCategory, GameObject obj) {
        // Only a type that has a list fires; otherwise the layout is still refreshed and the lock
        // still starts.
        if (categoryDicListObj.ContainsKey(skillCategory)) {
            var box = categoryDicListObj[skillCategory];

            TapEffect.Instance.PlaySkillTapEffect( obj );

			if (battleController != null) {
				// Single-use skills always report a count of 1.
				battleController.CallSkill(skillCategory, 1);
			}
			Boolean sf = false;
			// Every member sharing the tapped object's name is destroyed. The list then drops the
			// tapped object itself, and an emptied list removes the type so that sortSkillList
			// leaves no gap.
			foreach (var i in box) {
				if (i.name == obj.name) {
					Destroy(i);
					sf = true;
				}
			}
			if (sf) {
				box.Remove(obj);
			}
            if (box.Count == 0) {
                categoryDicListObj.Remove(skillCategory);
            } else {
                categoryDicListObj[skillCategory] = box;
            }

		}

		StartCoroutine("CheckDupSkillAction", categoryDicListObj);
		sortSkillList();

        StartCoroutine( timerSkillBlock( skillCategory ) );
	}

	/// <summary>
	/// カテゴリー内の全スキルをまとめて発動する
	/// </summary>
	/// <param name="skillCategory">Skill category.</param>
	private void maltiSkillPlay(int skillCategory) {
        if (categoryDicListObj.ContainsKey(skillCategory)) {
            var box = categoryDicListObj[skillCategory];
			if (battleController != null) {
                // The whole group fires at once with the list size as the count; for example,
                // three sword icons call CallSkill(3, 3).
                battleController.CallSkill(skillCategory, box.Count);
			}
			foreach (var obj in box) {
				Destroy(obj);
			}
			categoryDicListObj.Remove(skillCategory);
		}
		// Slots still typed for this category are cleared as well. Destroy is deferred to the end
		// of the frame, so each icon is first moved 1000 units along x to vanish at once, and its
		// slot is unset so the repack treats it as free.
		foreach (var slot in slotArray) {
			if (skillCategory == slot.GetSkillType()) {
				var skill = slot.gameObject.GetComponentInChildren<Skill>();
				if (skill != null) {
                    var pos = skill.gameObject.transform.position;
                    skill.gameObject.transform.position = new Vector3(pos.x + 1000, pos.y, pos.z);
					Destroy(skill.gameObject);
					slot.UnSet();
				}
			}
		}

		// Group skills start no timerSkillBlock, so the buttons stay usable. innerSort rebuilds
		// the lists from the repacked slots, repacks again and queues the rank animation.
		sortSkillList();
        innerSort();
	}

	/// <summary>
	/// スキルをソートしてスロットへ挿入
	/// </summary>
	private void sortSkillList() {
		// The first step detaches every icon and unsets its slot, so all six slots start empty.
		foreach (var slot in slotArray) {
			var skill = slot.gameObject.GetComponentInChildren<Skill>();
			if (skill != null) {
				skill.gameObject.transform.parent.GetComponent<Slot>().UnSet();
				skill.gameObject.transform.parent = null;
			}
		}

        // The second step flattens the type lists in dictionary enumeration order, so the icons of
        // one type are consecutive. Example: two fire icons and one water icon get indices 0, 1
        // and 2, and slots 3 to 5 stay unset; indices past 5 get no slot.
        int idx = 0;
        Dictionary<int, GameObject> newObjList = new Dictionary<int, GameObject>();
        foreach (var pair in categoryDicListObj) {
            foreach (var obj in pair.Value) {
                newObjList[idx] = obj;
                idx++;
			}
		}
        // Types are set on all target slots before any icon is reparented.
        for( int i = 0; i < slotArray.Length; i++ ) {
            if( newObjList.ContainsKey( i )) {
                slotArray[i].SetSkillType( newObjList[i].GetComponent<Skill>().GetSkillType() );
            }
        }

        for( int i = 0; i < slotArray.Length; i++ ) {
            if( newObjList.ContainsKey( i )) {
                newObjList[i].transform.parent = slotArray[i].gameObject.transform;
                newObjList[i].transform.localPosition = new Vector3(0, 0, 0);
                // localPosition is zeroed and the slot's world position is then copied, which
                // places the icon on the slot.
                newObjList[i].transform.position = slotArray[i].gameObject.transform.position;
            }
        }
	}
}
