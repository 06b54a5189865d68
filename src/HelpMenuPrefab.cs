using UnityEngine;
using System.Collections;

/// <summary>
/// ヘルプのカテゴリ一覧の1行。ボタン (Btn_1) を押すと画面がこの id のカテゴリを開く
/// </summary>
public class HelpMenuPrefab : MonoBehaviour
{
	public string id;
	public UILabel label;
	public GameObject button;

	public void SetData(Hashtable data)
	{
		id = data["id"].ToString();
		label.text = data["name"].ToString();
		button.name = "Btn_1";
	}
}
