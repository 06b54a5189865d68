/// <summary>
/// パッシブスキルによる初期ステータス上昇率
/// </summary>
public class CharacterStatusUp
{
	public float hp = 1.0f;
	public float atk = 1.0f;
}
