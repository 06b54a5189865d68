/*
 * Rebuilds the help category list on each SetData call. Old rows are destroyed, then one row per
 * record is created under grid, rowHeight apart going down. Every button press is forwarded to
 * eventTarget.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ヘルプのカテゴリ一覧のポップアップ (151)。ボタンは画面 (HelpMain) が処理する
/// </summary>
public class HelpMenuPopup : UIPopup
{
	public HelpMenuPrefab prefab;
	public Transform grid;
	public float rowHeight = 90f;

	private List<HelpMenuPrefab> rows = new List<HelpMenuPrefab>();

	public void SetData(List<Hashtable> datas)
	{
		foreach (HelpMenuPrefab row in rows)
		{
			Destroy(row.gameObject);
		}
		rows.Clear();

		for (int i = 0; i < datas.Count; i++)
		{
			HelpMenuPrefab row = UIUtils.MakeChildCell(prefab.gameObject, grid).GetComponent<HelpMenuPrefab>();
			// Row i sits at y = -rowHeight × i. With the default of 90, the third row (i = 2) is
			// at -180.
			row.transform.localPosition = new Vector3(0f, -rowHeight * i, 0f);
			row.SetData(datas[i]);
			rows.Add(row);
		}
	}

	void OnButtonL(GameObject btn)
	{
		eventTarget.OnButtonL(btn);
	}
}
