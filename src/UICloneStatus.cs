/*
 * Fills one frame of the clone screen in one of three ways: cleared, as the player's own
 * application, or as a monster put up for recruitment. Each fill swaps emptyObject and setObject,
 * then sets the three monster panels, the labels and the buttons. The application fill falls back
 * to the cleared fill when there is no ID. Panels filled from server data go through SetCharacter,
 * so a missing monster clears its panel.
 */
using UnityEngine;

/// <summary>
/// クローン画面の枠
/// 枠 0: 自分の申請 (申請したモンスター、相手のモンスター、できるモンスター)
/// 枠 1～: 募集に出しているモンスターと申請の数
/// 空の枠は Btn_Empty、出している枠は Btn_Cancel / Btn_Apply / Btn_ShowFriend / Btn_Receive を出す
/// </summary>
public class UICloneStatus : MonoBehaviour
{
	// 空の時に出す物 (Btn_Empty)、使っている時に出す物
	public GameObject emptyObject;
	public GameObject setObject;

	public UIMonsterStatus character;
	public UIMonsterStatus target;
	public UIMonsterStatus result;

	public UILabel userName;
	public UILabel applyCount;
	public UILabel limitTime;

	public GameObject autoMark;
	public GameObject applyButton;
	public GameObject progressButton;
	public GameObject receiveButton;

	/// <summary>
	/// 空の枠
	/// </summary>
	public void SetCloneData()
	{
		// Only the visibility swap, the panels and the texts are reset; autoMark and the four
		// buttons keep the state the last fill left.
		emptyObject.SetActive(true);
		setObject.SetActive(false);
		character.Clear();
		target.Clear();
		result.Clear();
		userName.text = string.Empty;
		applyCount.text = string.Empty;
		limitTime.text = string.Empty;
	}

	/// <summary>
	/// 自分の申請 (crohn_id が空なら申請していない)
	/// </summary>
	public void SetCloneData(ApiCrohnTopResult.CrohnApply apply)
	{
		if (string.IsNullOrEmpty(apply.crohn_id))
		{
			SetCloneData();
			return;
		}
		emptyObject.SetActive(false);
		setObject.SetActive(true);
		SetCharacter(character, apply.from.character_infomation);
		SetCharacter(target, apply.to.character_infomation);
		SetCharacter(result, apply.result.character_infomation);
		// The name shown is the target user's, not the applicant's.
		userName.text = apply.to.user_name;
		applyCount.text = string.Empty;

		// 終了時刻が決まったら受け取れる
		bool end = !string.IsNullOrEmpty(apply.crohn_end_time);
		// Example: an empty crohn_end_time shows apply_limit_time with the progress button, while
		// any non-empty end time shows itself with the receive button.
		limitTime.text = end ? apply.crohn_end_time : apply.apply_limit_time;
		receiveButton.SetActive(end);
		progressButton.SetActive(!end);
		applyButton.SetActive(false);
		autoMark.SetActive(false);
	}

	/// <summary>
	/// 募集に出しているモンスター
	/// </summary>
	public void SetCloneData(ApiCrohnTopResult.CrohnSet set, MonsterCloneMain main)
	{
		emptyObject.SetActive(false);
		setObject.SetActive(true);
		// Every entry is checked: if several match, the last one wins, and if none matches, the
		// character panel keeps what it showed before.
		foreach (UICharacterData data in main.character_datas)
		{
			if (data.Character.PlayerCharacterID == set.user_char_id)
			{
				character.SetByCharData(data);
			}
		}
		target.Clear();
		result.Clear();
		userName.text = string.Empty;
		limitTime.text = string.Empty;
		applyCount.text = set.apply_count;
		// Only the exact string "1" shows the mark.
		autoMark.SetActive(set.auto_flg == "1");
		applyButton.SetActive(set.apply_list.Count > 0);
		progressButton.SetActive(false);
		receiveButton.SetActive(false);
	}

	void SetCharacter(UIMonsterStatus status, UICharacterData data)
	{
		if (data == null)
		{
			status.Clear();
			return;
		}
		status.SetByCharData(data);
	}
}
