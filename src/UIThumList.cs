/*
 * Sets up and drives a paged thumbnail list. SetGridData configures the grid's cells, prepares
 * three page objects one page width apart, hands the data and target to the grid, loads page 1 and
 * links the sort and drag helpers back to this list. SetNewGridData later swaps only the data.
 * Both methods notify EmptyDataList when the data is empty. ShowList and HideList play the show
 * tween forward or back, while listFlag and canSort decide when reloading and sorting happen.
 */
using UnityEngine;

/// <summary>
/// ページをめくるサムネイルの一覧: 画面がデータ (UIData) を入れ、選ばれた物を受け取る
/// 表示は UIThumGrid、並べ替えは UIThumSort、ドラッグは UIThumDragEvent が受け持つ
/// </summary>
public class UIThumList : MonoBehaviour
{
	public UIThumGrid thumGrid;
	public UIThumSort thumSort;
	public UIThumDragEvent dragEvent;

	// ページ送りの矢印
	public GameObject leftArrow;
	public GameObject rightArrow;

	// 数の表示 (所持数/最大数)
	public GameObject pageNum;
	public UILabel numberLabel;
	public UILabel numberTitle;

	// データが無い時のメッセージ
	public UILabel message;

	public GameObject sortButton;

	// 一覧を出し入れするアニメーション
	public UITweener showAnimation;

	/// <summary>ページが変わった時に ChangePageNumber を受け取る物 (SetGridData の target)</summary>
	[HideInInspector]
	public GameObject controller;

	/// <summary>最後に表示したページ</summary>
	[HideInInspector]
	public int lastPageNum = 1;

	/// <summary>一覧が出ていて操作できるか</summary>
	[HideInInspector]
	public bool listFlag = false;

	/// <summary>並べ替えができるか (並べ替えのアニメーション中は false)</summary>
	[HideInInspector]
	public bool canSort = true;

	/// <summary>
	/// 数の表示
	/// </summary>
	/// <param name="type">0: モンスター所持数、1: アイテムの数 (title 付き)、2: デッキのコスト、4: 表示しない</param>
	public void SetListNumber(int type, int num, int max, string title)
	{
		numberTitle.text = title;
		// Only type 4 is handled differently; types 0, 1 and 2 all show num/max. The title is set
		// for every type.
		if (type == 4)
		{
			numberLabel.text = string.Empty;
			numberLabel.alpha = 0f;
			return;
		}
		numberLabel.alpha = 1f;
		numberLabel.text = num + "/" + max;
		// Example: num 105 with max 100 shows "105/100" in red, while 100/100 stays white.
		numberLabel.color = num > max ? Constants.LABEL_COLOR_RED : Constants.LABEL_COLOR_WHITE;
	}

	/// <summary>
	/// 矢印の位置 (画面の端からの位置)
	/// </summary>
	public void SetArrow(UIAnchor.Side left_side, UIAnchor.Side right_side, Vector3 left_position, Vector3 right_position)
	{
		SetArrowPosition(leftArrow, left_side, left_position);
		SetArrowPosition(rightArrow, right_side, right_position);
	}

	void SetArrowPosition(GameObject arrow, UIAnchor.Side side, Vector3 position)
	{
		UIAnchor anchor = arrow.GetComponent<UIAnchor>();
		// An anchor is added if missing, so the side can always be set.
		if (anchor == null)
		{
			anchor = arrow.AddComponent<UIAnchor>();
		}
		anchor.side = side;
		arrow.transform.localPosition = position;
	}

	public void SetPageNumPosition(Vector3 position)
	{
		thumGrid.pageNumber.transform.localPosition = position;
	}

	public void HideSortButton(bool hide)
	{
		sortButton.SetActive(!hide);
	}

	/// <summary>
	/// 一覧を作る
	/// </summary>
	/// <param name="prefab">サムネイル (UIThum を持つ)</param>
	/// <param name="datas">データ (listId が並び順)</param>
	/// <param name="target">選択を受け取る画面</param>
	/// <param name="width">1ページの横の数</param>
	/// <param name="height">1ページの縦の数</param>
	/// <param name="size_x">横の間隔</param>
	/// <param name="size_y">縦の間隔 (下へ負)</param>
	public void SetGridData(GameObject prefab, UIData[] datas, GameObject target, int width, int height, int size_x, int size_y)
	{
		controller = target;
		// Resets both gates, so a list rebuilt after a sort animation accepts sort buttons again.
		listFlag = false;
		canSort = true;

		thumGrid.thumPrefab = prefab;
		thumGrid.cellWidth = width;
		thumGrid.cellHeight = height;
		thumGrid.cellSize = new Vector2(size_x, size_y);
		// Example: width 4 and size_x 120 give a page width of 600, which places the three pages
		// at x -600, 0 and 600.
		thumGrid.pageSize = new Vector3(size_x * (width + 1), 0f, 0f);

		// ページは前・今・次の3枚
		if (thumGrid.pages == null || thumGrid.pages.Length != 3)
		{
			thumGrid.pages = new ThumPage[3];
		}
		for (int i = 0; i < thumGrid.pages.Length; i++)
		{
			if (thumGrid.pages[i] == null)
			{
				thumGrid.pages[i] = new ThumPage();
			}
			if (thumGrid.pages[i].page == null)
			{
				thumGrid.pages[i].page = new GameObject("Page " + i);
				thumGrid.pages[i].page.transform.parent = thumGrid.transform;
			}
			foreach (Transform child in thumGrid.pages[i].page.transform)
			{
				// Destroy takes effect at the end of the frame, so the old thumbnails still exist
				// while the new grid is set up below.
				Destroy(child.gameObject);
			}
			thumGrid.pages[i].page.transform.localPosition = thumGrid.pageSize * (i - 1);
			thumGrid.pages[i].page.transform.localScale = Vector3.one;
		}

		thumGrid.SetGrid();
		thumGrid.SetData(datas, target, this);
		thumGrid.SetPage(1);
		thumGrid.LoadAllData();

		thumSort.list = this;
		dragEvent.list = this;
		dragEvent.eventTarget = thumGrid;

		message.text = string.Empty;
		if (datas.Length == 0)
		{
			// With DontRequireReceiver, targets that do not handle EmptyDataList are not an error.
			target.SendMessage("EmptyDataList", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// データだけ入れ替える
	/// </summary>
	public void SetNewGridData(UIData[] datas)
	{
		thumGrid.SetNewData(datas);
		// While listFlag is true, the new data is stored without calling LoadAllData.
		if (!listFlag)
		{
			thumGrid.LoadAllData();
		}
		message.text = string.Empty;
		if (datas.Length == 0)
		{
			// controller comes from an earlier SetGridData, which must run first.
			controller.SendMessage("EmptyDataList", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// 一覧を出す
	/// </summary>
	public void ShowList(int page = 1)
	{
		if (showAnimation != null)
		{
			showAnimation.PlayForward();
		}
		// Page numbers below 1 are raised to 1.
		thumGrid.StartAppearAnimation(Mathf.Max(1, page));
	}

	/// <summary>
	/// 一覧をしまう
	/// </summary>
	public void HideList()
	{
		// listFlag is cleared before the tween starts, so SetNewGridData reloads at once while the
		// list is closing.
		listFlag = false;
		if (showAnimation != null)
		{
			showAnimation.PlayReverse();
		}
	}
}
