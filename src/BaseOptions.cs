/*
 * Builds and drives the overlay objects attached to a base: a lock-on mark, a damage label
 * template, an HP display, a mark sprite and an empty effect anchor. Initialize must run first,
 * because it stores the BaseManager and instantiates each prefab from Resources as a child of the
 * base's GameObject. The other methods then toggle or use those children. Each damage number is
 * spawned as a fresh copy of the label object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BaseOptions
{
  public BaseManager        baseManager;
  public BaseData           baseData;

  public GameObject         go_base_lock_on_mark;
	public GameObject         go_base_damage_label;
  public GameObject         go_base_hp;
  public GameObject         go_effect_base;
  public GameObject         go_base_mark;

  public void Initialize(BaseManager _base_manager)
  {
      baseManager = _base_manager;
      baseData    = baseManager.baseData;

      // 処理するパーツを取得する
      List<string> base_options_list  = new List<string>() {
                                          "BaseLockOnMark",
                                          "BaseDamageLabel",
                                          "BaseHp",
                                          "BaseMark"
                                        };

      SetEffectBase();
      // The name list fixes the creation order, and a name with no matching case falls to default
      // and creates nothing.
      foreach (string base_option_name in base_options_list)
      {
          switch (base_option_name)
          {
              case "BaseLockOnMark":
                  go_base_lock_on_mark  = InitializeEachOption(base_option_name);
                  break;
								case "BaseDamageLabel":
										go_base_damage_label  = InitializeEachOption(base_option_name);
										break;
              case "BaseHp":
                  go_base_hp            = InitializeEachOption(base_option_name);
                  break;
              case "BaseMark":
                  go_base_mark          = InitializeEachOption(base_option_name);
                  break;
              default:
                  break;
          }
      }
   }

  /// <summary>
  /// 各Optionの初期化
  /// </summary>
  private GameObject InitializeEachOption(string _option_name)
  {
      // The prefab path repeats the name, so BaseHp loads
      // Contents/Models/Base/Options/BaseHp/Prefabs/BaseHp.
      var _go_base_option = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Contents/Models/Base/Options/" + _option_name + "/Prefabs/" + _option_name));
      Vector3 scale       = _go_base_option.transform.localScale;
      // Local position and rotation are read before reparenting because assigning transform.parent
      // keeps the world pose. Restoring them afterwards turns the prefab's own offset into an
      // offset relative to the base.
      Vector3 position    = _go_base_option.transform.localPosition;
      Quaternion rotation = _go_base_option.transform.localRotation;
      _go_base_option.transform.parent = baseManager.gameObject.transform;
      _go_base_option.transform.localPosition = position;
      _go_base_option.transform.localRotation = rotation;
      // Scale is set to one instead of the saved value, so the prefab root's scale is replaced.
      _go_base_option.transform.localScale    = Vector3.one;
      _go_base_option.name                    = _option_name;

      return _go_base_option;
  }

	// エフェクト基点の作成
	public void SetEffectBase()
	{
		go_effect_base = new GameObject();
		go_effect_base.transform.parent     = baseManager.gameObject.transform;
		go_effect_base.transform.localPosition = Vector3.zero;
		go_effect_base.name                    = "EffectBase";
	}

  // ロックオンマークをOnにする
  public void LockOnMarkOn()
  {
      // SetActive is called only when the state would change, and a null mark makes this a no-op.
      if (null != go_base_lock_on_mark && ! go_base_lock_on_mark.activeSelf)
      {
        go_base_lock_on_mark.SetActive(true);
      }
  }

    // ロックオンマークをOffにする
  public void LockOnMarkOff()
  {
        if (null != go_base_lock_on_mark && go_base_lock_on_mark.activeSelf)
        {
          go_base_lock_on_mark.SetActive(false);
        }
  }

	// BaseにMarkを設定する
	public void BaseMarkOn(int _sprite_num)
	{
		// Requires Initialize to have created go_base_mark with a CharacterMark component on it.
		var characterMark = go_base_mark.GetComponent<CharacterMark>();
		characterMark.Set(_sprite_num);
	}

  // 全てのOptionを消す
  public void Off()
  {
        // Only the lock-on mark is hidden here; the HP, mark and damage label objects are left as
        // they are.
        if (null != go_base_lock_on_mark)
        {
          go_base_lock_on_mark.SetActive(false);
        }
  }

	// ダメージ数値を出す
	public void SetDamageNumber(int _damage, bool critical, Vector3 _start, Vector3 _end)
	{
			// Each call clones the damage label object under the base and sets its number and
			// path. Its scale is halved only after those steps.
			DamageLabel _damage_label = UIUtils.MakeChildCell(go_base_damage_label, baseManager.transform).GetComponent<DamageLabel>();
			_damage_label.SetDamageNumber(_damage, critical);
			_damage_label.MoveDamageLabel(_start, _end);
			_damage_label.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
	}
}
