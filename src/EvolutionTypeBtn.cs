/// <summary>
/// 進化画面の素材ボタンの番号 (Btn_Material1 が 0)
/// </summary>
public enum EvolutionTypeBtn
{
	Down = 0,	// 下位進化
	Up = 1		// 上位進化
}
