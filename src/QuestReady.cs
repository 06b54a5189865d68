/*
 * Serializable groups of inspector references for the quest start screen, the pause screen and
 * each player's character rows. PlayerCharacter.SetData fills one icon from a CharacterManager,
 * and Clear hides it by zeroing the alpha.
 */
using UnityEngine;

/// <summary>スタート画面・ポーズ画面の情報</summary>
[System.Serializable]
public class StartUI
{
	public UIQuestStatus		quest_info;
	public GameObject			start_button;
	public UIPanel[]			first_uis;
	public UIPanel				fade;
}

[System.Serializable]
public class PauseUI
{
	public UIQuestStatus		quest_info;
	public GameObject			pause_button;
	public LabelSet				quest_drop;
	public SwitchObjects		pause_ui_type;
	public PlayerCharacters		member1;
	public PlayerCharacters		member2;
	public GameObject			mission_button;
}

[System.Serializable]
public class PlayerCharacters
{
	public GameObject			background;
	public UILabel				userName;
	public SwitchObjects		isOnline;
	public PlayerCharacter[]	characters;
}

[System.Serializable]
public class PlayerCharacter
{
	public UITexture	texture;
	public UILabel		hp_label;
	public UISlider		hp_slider;
	public SwitchObjects is_evoluted;

	public void SetData(CharacterManager cm)
	{	
		// Restores full alpha, because Clear sets it to 0.
		texture.alpha = 1f;
		texture.mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle(AssetBundleManager.TYPE.MONSTER_ICON_ASSET, cm.characterData.CharacterID);
		hp_label.text = cm.characterData.CurrentHP.ToString();
		// The float division gives a fill ratio, for example 30/120 = 0.25. A zero CurrentMaxHP
		// gives Infinity or NaN here rather than an exception.
		hp_slider.value = (float)cm.characterData.CurrentHP/(float)cm.characterData.CurrentMaxHP;
		// The icon is white only when all three flags are true; if any one is false it is gray.
		if (cm.characterData.InvokeFlag && cm.characterData.SubsistenceFlag && cm.characterData.ActiveFlag) {
			texture.color = Color.white;	//ミッションを達成している
		} else {
			texture.color = Color.gray;		//ミッションを達成していない
		}
		//進化済みの表示
		is_evoluted.i_flag = cm.characterData.EvolutionElapsedTime > 0f ? 0 : 1;

	}

	public void Clear()
	{
		texture.alpha = 0f;
	}
}
