/*
 * Login bonus popup. SetData shows the day count and a text list of the bonus schedule. Pressing
 * any button closes the popup and, if the result carries special bonuses, asks MyPageMain to show
 * them next.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// ログインボーナスのポップアップ (106)。閉じたとき特別ボーナスがあればそのポップアップを出す
/// </summary>
public class LoginBonusPopup : UIPopup
{
	public UILabel dayLabel;
	public UILabel itemsLabel;

	private ApiSetLoginDataResult result;

	public void SetData(ApiSetLoginDataResult _result)
	{
		result = _result;
		dayLabel.text = result.get_day;
		itemsLabel.text = ItemsText(result.items);
	}

	/// <summary>
	/// 日ごとのボーナスを一行ずつ (受け取り済みには ✓)
	/// </summary>
	public static string ItemsText(List<ApiSetLoginDataResult.ApiSetLoginDataResultItem> items)
	{
		StringBuilder text = new StringBuilder();
		foreach (ApiSetLoginDataResult.ApiSetLoginDataResultItem item in items)
		{
			text.Append(item.day);
			foreach (DropDetailData detail in item.item_data.details)
			{
				text.Append(" ").Append(detail.drop_object.object_name).Append(" x").Append(detail.drop_num);
			}
			// Each line is the day, then " name xN" for each reward, ending with " ✓" when
			// get_flag is 1. For example, day 3 with two rewards gives "3 A x1 B x2 ✓".
			text.Append(item.get_flag == 1 ? " ✓\n" : "\n");
		}
		return text.ToString().TrimEnd('\n');
	}

	void OnButtonL(GameObject btn)
	{
		// The popup closes first, so the special bonus popup opens after it rather than under it.
		eventTarget.ClosePopup();
		if (result != null && result.special.Count != 0)
		{
			(eventTarget as MyPageMain).ShowSpecialLogin(result);
		}
	}
}
