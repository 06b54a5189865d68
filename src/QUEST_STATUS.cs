/// <summary>
/// クエストステータス（QuestData.QuestStatus の値、QuestMessage.QuestStatus と同じ並び）
/// </summary>
public static class QUEST_STATUS
{
	public const int PLAY			= 4;	// バトル中
	public const int QUEST_RESULT	= 7;	// リザルト
	public const int TENSION		= 9;	// テンション演出中
	public const int EVOLUTION		= 10;	// 進化演出中
}
