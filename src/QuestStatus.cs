/*
 * Numbers the quest states as consecutive integers, from None at 0 to End at 8.
 */
namespace Pserver
{
	/// <summary>
	/// クエストステータス（QuestManager.GetQuestStatus の値）
	/// </summary>
	public enum QuestStatus
	{
		None		= 0,
		Standby		= 1,
		Ready		= 2,
		Start		= 3,
		Playing		= 4,
		Pause		= 5,
		Stop		= 6,
		Result		= 7,
		End			= 8
	}
}
