/// <summary>
/// 複数端末の登録種別（t_application_status.multi_device_register_type）
/// （int で保持する値と比較・switch するため const int で定義）
/// </summary>
public static class MULTI_DEVICE_REGISTER_TYPE
{
	public const int NONE = 0;	// 未登録
	public const int REGISTED = 1;	// 親端末として登録済み（2:子端末）
}
