/*
 * Holds a default-name API result: a count, a page number and the names.
 */
using System.Collections.Generic;

/// <summary>
/// デフォルト名取得APIの結果
/// </summary>
public class ApiGetDefNameResult
{
	public int cnt;
	public int page;
	public List<string> list = new List<string> ();
}
