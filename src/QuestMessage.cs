/*
 * Holds the quest, character and effect status constants, and shows quest messages one at a time
 * on a single label for MESSAGE_TIME seconds each. GetMessages fills in the character's master
 * name and a player name before queuing the localized text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// クエスト中のメッセージ表示と、クエストの定数
/// </summary>
public class QuestMessage : MonoBehaviour
{
	#region CONSTANT
	/// <summary>API 通信エラー時にリトライを出す</summary>
	public const int CONNECT_RETRY = 1;

	/// <summary>進化に必要なテンションのカラム名</summary>
	public const string DATABASE_KEY_CHARACTER_EVOLUTE_TENSION = "character_evolute_tension";

	/// <summary>メッセージの表示時間</summary>
	private const float MESSAGE_TIME = 2.0f;

	/// <summary>クエストステータス（QuestData.QuestStatus の値）</summary>
	public static class QuestStatus
	{
		public const int NONE		= 0;
		public const int STANDBY	= 1;
		public const int READY		= 2;
		public const int START		= 3;
		/// <summary>
		/// Quest statuses and character statuses use different numbers: PLAY is 4 here but 5 in
		/// CHARACTER, so the two sets must not be mixed.
		/// </summary>
		public const int PLAY		= 4;
		public const int PAUSE		= 5;
		public const int STOP		= 6;
		public const int RESULT		= 7;
		public const int END		= 8;

		/// <summary>キャラクターステータス（CharacterData.CharacterStatus の値）</summary>
		public static class CHARACTER
		{
			public const int NONE		= 0;
			public const int WAIT		= 2;
			public const int READY		= 3;
			public const int START		= 4;
			public const int PLAY		= 5;
			public const int PAUSE		= 6;
			public const int STOP		= 7;
			public const int RESULT		= 8;
			public const int END		= 9;
		}

		/// <summary>エフェクトのステータス（EffectAnimationManager.SetStatus の値）</summary>
		public static class EFFECT_ANIMX
		{
			public const int START	= 1;
			public const int PLAY	= 2;
			public const int PUSE	= 3;
			public const int STOP	= 4;
			public const int END	= 5;
		}
	}

	/// <summary>フロアの出現種別（QuestData.QuestFloor.floorType の値）</summary>
	public static class ActivationCondition
	{
		public const int FLOOR_ENEMY		= 1;
		public const int FLOOR_TEAM			= 2;
		public const int FLOOR_ENEMY_TOWER	= 4;
		public const int FLOOR_ENEMY_BASE	= 5;
	}

	/// <summary>クエスト中のメッセージ種別</summary>
	public enum DYNAMIC_MESSAGE_TYPE
	{
		ENEMY_APPEAR,
		SUB_APPEAR,
		DEFEAT_TEAM,
		DEFEAT_ENEMY,
		PLAYER_LEAVE,
		REQUEST_EVOLUTION
	}
	#endregion

	public UILabel message_label;

	private Queue<string> messages = new Queue<string>();
	private bool showing;

	/// <summary>
	/// メッセージを表示する（キャラクター名とプレイヤー名を埋め込む）
	/// </summary>
	public void GetMessages(DYNAMIC_MESSAGE_TYPE _type, string _character_id, string _player_name = "")
	{
		string character_name = string.Empty;
		if (!string.IsNullOrEmpty(_character_id)) {
			// A character ID with no master row leaves the name empty.
			List<Hashtable> rows = DBTransfer.dbManager.Select("SELECT character_name FROM m_character WHERE character_id = '" + _character_id + "';");
			if (0 < rows.Count) {
				character_name = rows[0]["character_name"].ToString();
			}
		}
		// The key is the enum name in lower case. For example, ENEMY_APPEAR becomes
		// "quest_message_enemy_appear", with the character name and player name as arguments.
		AddMessage(Localize.Get("quest_message_" + _type.ToString().ToLower(), new string[]{ character_name, _player_name }));
	}

	/// <summary>
	/// チュートリアル用のメッセージを表示する
	/// </summary>
	public void GetMessagesTutorial(DYNAMIC_MESSAGE_TYPE _type)
	{
		AddMessage(Localize.Get("tutorial_quest_message_" + _type.ToString().ToLower()));
	}

	private void AddMessage(string _message)
	{
		messages.Enqueue(_message);
		// Only one display coroutine runs at a time. While it runs, new messages are only queued.
		if (!showing) {
			StartCoroutine(ShowMessages());
		}
	}

	private IEnumerator ShowMessages()
	{
		showing = true;
		// The queue is checked again after each wait, so messages added during display are shown
		// in turn.
		while (0 < messages.Count) {
			message_label.text = messages.Dequeue();
			message_label.gameObject.SetActive(true);
			yield return new WaitForSeconds(MESSAGE_TIME);
		}
		// The label is hidden only after the queue is empty.
		message_label.gameObject.SetActive(false);
		showing = false;
	}
}
