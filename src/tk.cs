/// <summary>
/// 匿名型 new { bp } の代わり（FieldPartsManager のビーコン並べ替え用）
/// </summary>
public class tk<T>
{
	public T bp;

	public tk(T bp)
	{
		this.bp = bp;
	}
}
