/// <summary>
/// 属性の巡り (1～5 の輪)
/// 基本の属性 A に A の一つ手前の属性を合わせると A の二つ先へ、
/// A の一つ先の属性を合わせると A の二つ手前へ進化する
/// </summary>
public static class Attribute
{
	public const int ATTRIBUTE_NUM = 5;

	/// <summary>step 先の属性</summary>
	public static int GetForwardAttribute(int attribute, int step)
	{
		return (attribute - 1 + step) % ATTRIBUTE_NUM + 1;
	}

	/// <summary>step 手前の属性</summary>
	public static int GetReverseAttribute(int attribute, int step)
	{
		return ((attribute - 1 - step) % ATTRIBUTE_NUM + ATTRIBUTE_NUM) % ATTRIBUTE_NUM + 1;
	}

	/// <summary>
	/// 基本と素材の属性から進化後の属性、進化できない組み合わせは -1
	/// </summary>
	public static int GetEvolutedAttribute(int base_attribute, int material_attribute)
	{
		if (material_attribute == GetReverseAttribute(base_attribute, 1))
		{
			return GetForwardAttribute(base_attribute, 2);
		}
		if (material_attribute == GetForwardAttribute(base_attribute, 1))
		{
			return GetReverseAttribute(base_attribute, 2);
		}
		return -1;
	}
}
