/*
 * Keeps a fixed ten-slot history of scene names, newest in the last slot, which Authorize updates
 * as each screen starts; it also maps scene names to screen numbers. Authorize reads and clears
 * backButton, so that flag must be set before the next scene loads for the move to count as going
 * back.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シーンの遷移履歴と遷移先を管理する
/// </summary>
public static class SceneController
{
	//! 遷移履歴 (末尾が現在のシーン、ローディングシーンは含めない)
	public static string[] sceneNames = new string[10];

	//! ローディングシーンの後に読み込むシーン
	public static string nextSceneName = string.Empty;

	//! 現在のステート番号
	public static int stateNum = 1;

	//! 戻るボタンでの遷移中
	public static bool backButton = false;

	public static AudioController audioController
	{
		get { return GameManager.staticManager.audioController; }
	}

	//! 画面番号 (文言キー sXXX_ の番号)
	static Dictionary<string, int> sceneNumbers = new Dictionary<string, int>()
	{
		{ "UserPolicy", 3 }, { "Title2", 101 }, { "MyPage", 201 },
		{ "GachaMenu", 301 }, { "GachaAni1", 302 }, { "GachaResult", 303 }, { "GachaAni2", 304 },
		{ "QuestMenu", 401 }, { "QuestWorldSelect", 402 }, { "QuestStageSelect", 403 }, { "QuestSupportSelect", 404 },
		{ "QuestPartySelect", 405 }, { "QuestEnter", 406 }, { "QuestScenario", 407 }, { "QuestMain", 408 },
		{ "QuestMultiStageSelect", 409 }, { "QuestRoomSelect", 410 }, { "QuestRoomInside", 411 },
		{ "MonsterMenu", 501 }, { "MonsterDeckMaking", 502 }, { "MonsterList", 503 }, { "MonsterElaboration", 504 },
		{ "MonsterElaborationAni", 505 }, { "MonsterEvolution", 506 }, { "MonsterEvolutionAni", 507 }, { "MonsterDetail", 508 },
		{ "MonsterClone", 509 }, { "MonsterAwaken", 510 }, { "AccessoryEquip", 511 }, { "AccessoryRecipe", 512 }, { "AccessoryMenu", 513 }, { "AccessoryCatalog", 514 }, { "AccessoryDetail", 515 },
		{ "FriendMenu", 601 }, { "FriendList", 602 }, { "FriendRequest", 603 }, { "FriendRequested", 604 },
		{ "PresentBox", 701 }, { "AchievementMenu", 801 },
		{ "OptionMenu", 901 }, { "UserProfile", 902 }, { "Setting", 903 }, { "MonsterDictionary", 904 },
		{ "MultiDevice", 905 }, { "HelpMenu", 906 }, { "Contract", 907 },
		{ "ShopMenu", 1001 }, { "ShopMana", 1002 }
	};

	/// <summary>
	/// 画面の起動時に呼ぶ。現在のシーンを遷移履歴に記録する
	/// </summary>
	public static void Authorize()
	{
		string scene_name = Application.loadedLevelName;
		// The loading scene never enters the history, and it leaves backButton set for the scene
		// that follows it.
		if (scene_name == "Loading")
		{
			return;
		}

		bool back = backButton;
		backButton = false;
		int last = sceneNames.Length - 1;
		// Reloading the current scene changes nothing.
		if (sceneNames[last] == scene_name)
		{
			return;
		}

		// Going back to A when the history ends A, B drops B by shifting every slot right and
		// emptying the first, so the history again ends with A.
		if (back && sceneNames[last - 1] == scene_name)
		{
			// 戻った: 末尾を取り除く
			System.Array.Copy(sceneNames, 0, sceneNames, 1, last);
			sceneNames[0] = null;
		}
		else
		{
			// Any other arrival shifts the slots left, dropping the oldest, and appends the scene:
			// a history ending A, B followed by C ends A, B, C.
			System.Array.Copy(sceneNames, 1, sceneNames, 0, last);
			sceneNames[last] = scene_name;
		}
	}

	/// <summary>
	/// シーンの画面番号。空文字なら現在のシーン。登録のないシーンは 999
	/// </summary>
	public static int GetSceneNumber(string _scene_name)
	{
		if (string.IsNullOrEmpty(_scene_name))
		{
			_scene_name = Application.loadedLevelName;
		}
		int number;
		// Unlisted names, Loading among them, give 999.
		return sceneNumbers.TryGetValue(_scene_name, out number) ? number : 999;
	}
}
