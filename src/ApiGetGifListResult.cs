/*
 * Holds one page of the gift list: counts, the page number, inventory counts and the gift items.
 * ApiGetGiftList fills it and maps response keys onto fields with different names, such as "cnt"
 * to par_present and "gift_id" to id_gift.
 */
using UnityEngine;
using System.Collections.Generic;

public class ApiGetGifListResult {
	/// <summary>
	/// Filled from the response's "cnt" value.
	/// </summary>
	public int	par_present;

	public int	par_page;
	public List<ApiGetGifListResultItem> list_item;
	public string	item_box_count;
	public string	character_cnt;

	public ApiGetGifListResult()
	{
		// list_item starts empty, so a response without "gift_list" leaves an empty list rather
		// than null.
		list_item	= new List<ApiGetGifListResultItem>();
	}

	public class ApiGetGifListResultItem: UIData
	{
		public string	 id;
		public string	 id_userFrom;
		public string	 id_gift;
		public string	 name_gift;
		public string	 text_gift;
		public string	 type_gift;
		/// <summary>
		/// Filled from the response key "sum".
		/// </summary>
		public string	 num_gift;
		public string	 time_limit;
	
		#region プレゼントアイテム
		public string	 user_id;						// プレイヤーID
		public string	 gift_type;						// ギフト種別
		public string	 receive_flag;					// 受取ステータス
		public string	 message;						// 送付メッセージ
		public string	 target_id;						// 対象ID
		#endregion

		#region プレゼントキャラクター

		public string	char_lv;							// 付与Lv値
		public string	hp_addition;						// 付与HP値
		public string	atk_addition;						// 付与攻撃値
		public string	skill_lv;							// 付与スキルLv値

		#endregion

		public string	crohn_flg;							// クローン生成フラグ
		public string	crohn_lv_limit_over;				// 上限突破値
		public string	crohn_src_cnt;						// クローン生成回数

		public string created_at;						// プレゼント付与日時
		public string updated_at;						// プレゼント受取日時

		/// <summary>
		/// Copies each field declared in this class into a new item. Fields declared in UIData are
		/// not assigned here and keep whatever construction gives them.
		/// </summary>
		public ApiGetGifListResultItem CopyThisData() {
			return new ApiGetGifListResultItem {
				id						= id,
				id_userFrom				= id_userFrom,
				id_gift					= id_gift,
				name_gift				= name_gift,
				text_gift				= text_gift,
				type_gift				= type_gift,
				num_gift				= num_gift,
				time_limit				= time_limit,
				user_id					= user_id,
				gift_type				= gift_type,
				receive_flag			= receive_flag,
				message					= message,
				target_id				= target_id,
				char_lv					= char_lv,
				hp_addition				= hp_addition,
				atk_addition			= atk_addition,
				skill_lv				= skill_lv,
				crohn_flg				= crohn_flg,
				crohn_lv_limit_over		= crohn_lv_limit_over,
				crohn_src_cnt			= crohn_src_cnt,
				created_at				= created_at,
				updated_at				= updated_at
			};
		}
	}
}
