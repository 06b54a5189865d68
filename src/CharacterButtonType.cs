/// <summary>
/// バトル画面のキャラクターボタンの並び（BattleUIMain.characterButtons の添字）
/// </summary>
public enum CharacterButtonType
{
	CHARACTER_1	= 0,
	CHARACTER_2	= 1,
	CHARACTER_3	= 2
}
