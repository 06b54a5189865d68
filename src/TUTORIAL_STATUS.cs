/// <summary>
/// チュートリアルの進行状態（GameManager.TutorialState）
/// （int で保持する値と比較・switch するため const int で定義）
/// </summary>
public static class TUTORIAL_STATUS
{
	public const int BASIC = 0;
	public const int CFT_ATTACK = 1;
	public const int FITTING_READY = 2;
	public const int CONFIRM_MENU = 3;
	public const int GACHA = 4;
	public const int NORMAL_QUEST = 5;
	public const int POINT_QUEST = 6;
	public const int SCENARIO = 7;	// XmlFiles/7_Scenario
	public const int COMPLETE = 999;
}
