/*
 * Quest reward popup. It lists either first-completion or mission-completion bonuses from
 * QuestData in a fixed set of labels, and it can also show a recipe reward alone with an
 * animation. Only Btn_OK closes it; other buttons are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// クエスト結果の報酬ポップアップ（初回コンプリート／ミッションコンプリート、レシピ）
/// </summary>
public class MissionRewardPopup : UIPopup
{
	public enum CompleteBonusType
	{
		FIRST_COMPLETE,
		MISSION_COMPLETE
	}

	public UILabel[] reward_labels;
	public GameObject recipe;
	public UILabel recipe_label;
	public Animation recipe_animation;

	/// <summary>
	/// 報酬の一覧を表示する
	/// </summary>
	public void ShowData(CompleteBonusType _type)
	{
		List<CompleteBonus> bonus_list = CompleteBonusType.FIRST_COMPLETE == _type ? QuestData.firstComlete : QuestData.missionManager.completeBonus;
		for (int i = 0; i < reward_labels.Length; i++) {
			// Labels beyond the bonus count are hidden, and bonuses beyond the label count are not
			// shown. For example, 3 labels and 2 bonuses show "name xsum" twice and hide the third
			// label.
			reward_labels[i].gameObject.SetActive(i < bonus_list.Count);
			if (i < bonus_list.Count) {
				reward_labels[i].text = bonus_list[i].name + " x" + bonus_list[i].sum;
			}
		}
	}

	/// <summary>
	/// 報酬のレシピを設定する（"0" はなし）
	/// </summary>
	public void SetRecipeData(string _recipe_id)
	{
		// The recipe block is shown unless the ID is "0", and the label gets the raw ID either
		// way.
		recipe.SetActive("0" != _recipe_id);
		recipe_label.text = _recipe_id;
	}

	/// <summary>
	/// レシピだけを表示して演出する
	/// </summary>
	public void ShowOnlyRecipeAnimation()
	{
		foreach (UILabel label in reward_labels) {
			label.gameObject.SetActive(false);
		}
		// Activates the recipe even if SetRecipeData hid it for "0".
		recipe.SetActive(true);
		recipe_animation.Play();
	}

	void OnButtonL(GameObject btn)
	{
		if ("Btn_OK" == btn.name) {
			eventTarget.ClosePopup();
		}
	}
}
