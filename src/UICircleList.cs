/*
 * Lays items out along an arc, lets the user drag them, then eases the nearest item to the centre
 * and reports it. A float position tracks which item sits at the centre, and rate drives the slide
 * and fade for showing and hiding. Update advances whichever state is active and calls Layout
 * every frame. When showing finishes or a snap lands, the chosen item is marked and ChangeSnapItem
 * is sent to the scene's UIStateScene object. SnapTo and dragging work only while the list is
 * shown or snapping.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 円弧に並べた項目 (UICircleItem) を回して一つを選ぶ一覧 (ワールド・エリア・ステージ・クエスト・ガチャ)
/// 選んだ項目が変わると画面に ChangeSnapItem を送る
/// </summary>
public class UICircleList : MonoBehaviour
{
	// 項目を置く所
	public Transform itemRoot;

	// 戻るボタン (SetBackButton で名前と文字を変える)
	public GameObject backButton;
	public UILabel backLabel;

	// 円弧の半径と項目の間の角度
	public float radius = 600f;
	public float angleStep = 18f;

	// 出し入れの時間
	public float showTime = 0.3f;

	// 回す速さ (項目/秒)
	public float snapSpeed = 8f;

	[HideInInspector]
	public UICircleListState listState = UICircleListState.HIDE;

	/// <summary>指で回している間 true</summary>
	[HideInInspector]
	public bool onPressed;

	List<UICircleItem> items = new List<UICircleItem>();
	int selectedIndex;
	/// <summary>
	/// Fractional index of the item at angle 0; it equals selectedIndex when the list is at rest.
	/// </summary>
	float position;
	/// <summary>
	/// Runs from 0 when hidden to 1 when fully shown, and scales both the item offset and the
	/// alpha.
	/// </summary>
	float rate;
	GameObject controller;

	/// <summary>今選んでいる項目</summary>
	public UICircleItem selectedItem
	{
		get { return items.Count > 0 ? items[selectedIndex] : null; }
	}

	/// <summary>
	/// 項目を作り直す
	/// </summary>
	/// <param name="prefab">項目 (UICircleItem を持つ)</param>
	/// <param name="datas">データ</param>
	/// <param name="snap">最初に選ぶ番号</param>
	/// <param name="show">すぐに出すか</param>
	public void SetData(GameObject prefab, UIData[] datas, int snap, bool show)
	{
		foreach (UICircleItem item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();
		for (int i = 0; i < datas.Length; i++)
		{
			UICircleItem item = UIUtils.MakeChildCell(prefab, itemRoot).GetComponent<UICircleItem>();
			item.list = this;
			item.listId = i;
			item.SetData(datas[i]);
			items.Add(item);
		}
		// Keeps the index inside the item range, and at 0 for an empty list: snap 7 with 5 items
		// gives 4.
		selectedIndex = Mathf.Clamp(snap, 0, Mathf.Max(0, items.Count - 1));
		position = selectedIndex;
		rate = 0f;
		onPressed = false;
		// The list always starts hidden; show only starts the slide-in, which Update completes.
		listState = UICircleListState.HIDE;
		SetItemState(UICircleItemState.HIDE);
		Layout();
		if (show)
		{
			Show();
		}
	}

	public void SetBackButton(string button_name, string label_key)
	{
		backButton.name = button_name;
		backLabel.text = Localize.Get(label_key);
	}

	public void Show()
	{
		listState = UICircleListState.SHOWING;
		SetItemState(UICircleItemState.SHOWING);
	}

	public void Hide()
	{
		listState = UICircleListState.HIDING;
		onPressed = false;
		SetItemState(UICircleItemState.HIDING);
	}

	/// <summary>
	/// 項目を選ぶ (回して合わせる)
	/// </summary>
	public void SnapTo(int index)
	{
		if (listState != UICircleListState.SHOW && listState != UICircleListState.SNAP)
		{
			return;
		}
		// Out-of-range indexes are clamped to the nearest end, and the movement itself happens in
		// Update.
		selectedIndex = Mathf.Clamp(index, 0, items.Count - 1);
		listState = UICircleListState.SNAP;
		SetItemState(UICircleItemState.SNAP);
	}

	// NGUI: 一覧の当たり判定を押した・離した
	void OnPress(bool pressed)
	{
		if (listState != UICircleListState.SHOW && listState != UICircleListState.SNAP)
		{
			return;
		}
		onPressed = pressed;
		if (!pressed)
		{
			// On release, the nearest whole index becomes the target: position 2.6 snaps to 3.
			SnapTo(Mathf.RoundToInt(position));
		}
	}

	// NGUI: 一覧の当たり判定をドラッグした
	void OnDrag(Vector2 delta)
	{
		if (!onPressed || items.Count == 0)
		{
			return;
		}
		// step is the arc length between items: with the defaults, 600 × 18° in radians ≈ 188.5,
		// so dragging 188.5 units vertically moves one item.
		float step = radius * angleStep * Mathf.Deg2Rad;
		// The clamp lets a drag overshoot either end by less than half an item. With 5 items,
		// position stays within -0.4 to 4.4, so releasing still rounds to 0–4.
		position = Mathf.Clamp(position + delta.y / step, -0.4f, items.Count - 0.6f);
		listState = UICircleListState.SNAP;
	}

	void Update()
	{
		switch (listState)
		{
		case UICircleListState.SHOWING:
			// With showTime 0.3 and a 0.1 s frame, rate rises by a third each frame and reaches 1
			// on the third frame.
			rate = Mathf.Min(1f, rate + Time.deltaTime / showTime);
			if (rate >= 1f)
			{
				listState = UICircleListState.SHOW;
				SetItemState(UICircleItemState.SELECTED);
				SendSnap();
			}
			break;
		case UICircleListState.HIDING:
			rate = Mathf.Max(0f, rate - Time.deltaTime / showTime);
			if (rate <= 0f)
			{
				listState = UICircleListState.HIDE;
				SetItemState(UICircleItemState.HIDE);
			}
			break;
		case UICircleListState.SNAP:
			if (!onPressed)
			{
				// Moves at most snapSpeed items per second, so with the default 8 it moves 0.8
				// items in a 0.1 s frame.
				position = Mathf.MoveTowards(position, selectedIndex, snapSpeed * Time.deltaTime);
				if (Mathf.Approximately(position, selectedIndex))
				{
					// Sets position exactly to the target before the selection is reported.
					position = selectedIndex;
					listState = UICircleListState.SHOW;
					SetItemState(UICircleItemState.SELECTED);
					SendSnap();
				}
			}
			break;
		}
		Layout();
	}

	// 項目を円弧に並べる
	void Layout()
	{
		for (int i = 0; i < items.Count; i++)
		{
			float angle = (i - position) * angleStep;
			float rad = angle * Mathf.Deg2Rad;
			// The cos term puts the centre item at x = 0 and curves the others left; (1 − rate) ×
			// radius shifts every item right by up to radius while showing or hiding.
			float x = radius * (Mathf.Cos(rad) - 1f) + (1f - rate) * radius;
			items[i].transform.localPosition = new Vector3(x, -radius * Mathf.Sin(rad), 0f);
			UIWidget widget = items[i].GetComponent<UIWidget>();
			if (widget != null)
			{
				// Alpha falls off with angle and reaches 0 at 90°, which is 5 steps at 18°; it is
				// then multiplied by rate.
				widget.alpha = rate * Mathf.Clamp01(1f - Mathf.Abs(angle) / 90f);
			}
			// Items are deactivated only in HIDE, so while hiding they stay active until rate
			// reaches 0.
			items[i].gameObject.SetActive(listState != UICircleListState.HIDE);
		}
	}

	void SetItemState(UICircleItemState state)
	{
		for (int i = 0; i < items.Count; i++)
		{
			if (state == UICircleItemState.SELECTED)
			{
				// SELECTED marks only the chosen item and sets every other item to UNSELECTED; any
				// other state applies to all items.
				items[i].state = i == selectedIndex ? UICircleItemState.SELECTED : UICircleItemState.UNSELECTED;
			}
			else
			{
				items[i].state = state;
			}
		}
	}

	// 選んだ項目を画面に知らせる
	void SendSnap()
	{
		if (items.Count == 0)
		{
			return;
		}
		if (controller == null)
		{
			// Looks up the first UIStateScene once and caches its GameObject for later messages.
			controller = FindObjectOfType<UIStateScene>().gameObject;
		}
		// DontRequireReceiver means no error is raised if nothing handles ChangeSnapItem.
		controller.SendMessage("ChangeSnapItem", SendMessageOptions.DontRequireReceiver);
	}
}
