/// <summary>
/// 匿名型 new { fp } の代わり（FieldPartsManager のフィールドパーツ並べ替え用）
/// </summary>
public class tn<T>
{
	public T fp;

	public tn(T fp)
	{
		this.fp = fp;
	}
}
