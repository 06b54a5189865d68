using System.Collections.Generic;
using UnityEngine;

//========================================
/*! @brief ガチャ一覧のガチャのデータ */
//========================================
public class UIGachaData : UIData
{
	public string gacha_id = "0";           //!< ガチャID
	public string gacha_type = "0";         //!< ガチャ種別（1:マナガチャ）
	public string gacha_point = "0";        //!< 必要ガチャポイント
	public string gacha_price = "0";        //!< 価格
	public string title = string.Empty;     //!< タイトル
	public string detail = string.Empty;    //!< 詳細
	public string button_id = string.Empty; //!< ボタン画像ID
	public string image_id = string.Empty;  //!< 画像ID
	public Color image_color = Color.white; //!< 背景色
	public List<Recommend> recommend = new List<Recommend>();   //!< おすすめモンスター
	public List<Confirm> confirm = new List<Confirm>();         //!< 回数ごとの確認情報（0:1回 1:複数回）

	/// <summary>
	/// おすすめモンスター
	/// </summary>
	public class Recommend
	{
		public string gacha_asset_id1;          //!< 画像ID 1
		public string gacha_asset_id2;          //!< 画像ID 2
		public string disp_type;                //!< 表示形式
		public UICharacterData characterData;   //!< モンスターのデータ
	}

	/// <summary>
	/// ガチャを引く前の確認情報
	/// </summary>
	public class Confirm
	{
		public int before_gacha_point;
		public int after_gacha_point;
		public int gacha_price;
		public int gacha_count;
	}
}
