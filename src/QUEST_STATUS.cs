/// <summary>
/// クエストステータス（QuestData.QuestStatus の値、QuestMessage.QuestStatus と同じ並び）
/// テンション・進化・スキルの演出中はクエストを一時停止（PAUSE）している
/// </summary>
public static class QUEST_STATUS
{
	public const int PLAY			= 4;	// バトル中
	public const int TENSION		= 5;	// テンション演出による一時停止
	public const int EVOLUTION		= 5;	// 進化確認による一時停止
	public const int BATTLE_EVENT	= 5;	// スキル発動による一時停止
	public const int QUEST_RESULT	= 7;	// リザルト
	public const int END			= 8;	// 終了
}
