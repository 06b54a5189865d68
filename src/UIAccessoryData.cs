using System.Collections;
using UnityEngine;

/// <summary>
/// モンスター付加アイテム一覧クラス
/// </summary>
public class UIAccessoryData
{
	/// <summary>
	/// 元データ
	/// </summary>
	private Hashtable src_data = new Hashtable();

    /*
     * 追加アイテムパッシブスキルマスター
     */

    /// <summary>
    /// アイテムID
    /// </summary>
    public string AccessoryId = "0";

	/// <summary>
	/// 付加アイテム名
	/// </summary>
	public string Name = "0";

	/// <summary>
	/// 説明
	/// </summary>
	public string Description = "0";

	/// <summary>
	/// レアリティ
	/// </summary>
	public string Rarity = "0";

	/// <summary>
	/// パッシブスキルID
	/// </summary>
	public string PassiveSkillSetId = "0";

	/// <summary>
	/// 装備属性
	/// </summary>
	public string EquipElement = "0";

    /// <summary>
    /// 売却時の値
    /// </summary>
    public string SelVal = "0";

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public UIAccessoryData()
	{
	}

	//========================================
	// クラスメソッド
	//========================================
	/// <summary>
	/// Hashtableクラスのパラメータをセットする
	/// </summary>
	/// <param name="_data">付加アイテムデータのHashtable</param>
	public void SetData(Hashtable _data)
	{
		// Keeps the table by reference and reads every key from it. A missing key gives "0", even
		// for text fields such as the name.
		this.src_data = _data;
        this.AccessoryId = SetString("accessory_id");
		this.Name = SetString("accessory_name");
		this.Description = SetString("accessory_description");
		this.Rarity = SetString("accessory_rarity");
		this.PassiveSkillSetId = SetString("accessory_passive_skill_set_id");
		this.EquipElement = SetString("accessory_equip_element");
        this.SelVal = SetString("accessory_sell_val");
	}

    /// <summary>
    /// 中身をコピーして返す
    /// </summary>
    /// <returns></returns>
    public UIAccessoryData CopyThisData()
    {
        var newOne = new UIAccessoryData();

        // The source table is shared with the copy, not duplicated. Copying the string fields is
        // enough because strings are immutable.
        newOne.src_data = this.src_data;
       
        newOne.AccessoryId = this.AccessoryId;
        newOne.Name = this.Name;
        newOne.Description = this.Description;
        newOne.Rarity      = this.Rarity;
        newOne.PassiveSkillSetId = this.PassiveSkillSetId;
        newOne.EquipElement = this.EquipElement;
        newOne.SelVal = this.SelVal;

        return newOne;
    }



    //========================================
    // プライベートメソッド
    //========================================
	/// <summary>
	/// 元データから指定keyの文字列を取得
	/// </summary>
	/// <returns>引数で指定したKEYが存在したら値、無かったら"0"を返す</returns>
	/// <param name="_key">キー</param>
	private string SetString(string _key)
	{
		// Only presence is checked, so a key stored with a null value makes ToString throw
		// NullReferenceException.
		if (src_data.ContainsKey(_key) == true)
		{
			return src_data[_key].ToString();
		}

		return "0";
	}
}
