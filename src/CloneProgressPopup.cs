/*
 * Fills the clone request popup from one CrohnApply. Each of the three monster slots is shown only
 * when its character info exists, and the user name comes from the to side. Button presses go
 * straight to the owning screen.
 */
using UnityEngine;

/// <summary>
/// 申請中のクローンの進み具合 (112)。申請元・相手・結果のモンスターと相手の名前、コメント、期限
/// </summary>
public class CloneProgressPopup : UIPopup
{
	public UIMonsterStatus fromStatus;
	public UIMonsterStatus toStatus;
	public UIMonsterStatus resultStatus;
	public UILabel userName;
	public UILabel comment;
	public UILabel limitTime;

	public void SetData(ApiCrohnTopResult.CrohnApply apply)
	{
		SetCharacter(fromStatus, apply.from);
		SetCharacter(toStatus, apply.to);
		SetCharacter(resultStatus, apply.result);
		userName.text = apply.to.user_name;
		comment.text = apply.comment;
		// The limit time is shown as received, with no formatting.
		limitTime.text = apply.apply_limit_time;
	}

	void SetCharacter(UIMonsterStatus monster_status, ApiCrohnTopResult.CharacterInfo info)
	{
		monster_status.gameObject.SetActive(info.character_infomation != null);
		if (info.character_infomation != null)
		{
			monster_status.SetByCharData(info.character_infomation);
		}
	}

	void OnButtonL(GameObject btn)
	{
		eventTarget.OnButtonL(btn);
	}
}
