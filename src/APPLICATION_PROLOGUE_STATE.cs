/// <summary>
/// プロローグ閲覧状態（t_application_status.confirm_prologue_status）
/// （int で保持する値と比較・switch するため const int で定義）
/// </summary>
public static class APPLICATION_PROLOGUE_STATE
{
	public const int TRUE = 1;	// 閲覧済み（0:未閲覧）
}
