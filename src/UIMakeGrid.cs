/*
 * Creates grid cells placed at a fixed step vector apart.
 */
using UnityEngine;


public class UIMakeGrid : MonoBehaviour
{

	public UIMakeGrid()
	{
	}
	
	/* ======== 정적메서드 =========  */

	public static GameObject MakeGridCell(GameObject prefab, Transform grid, Vector3 cell, int cellNum)
	{
		GameObject button = UIUtils.MakeChildCell(prefab, grid);
		button.name = prefab.name + " " + cellNum;
		// Cell 3 with step (0,-100,0) lands at (0,-300,0).
		button.transform.localPosition = Vector3.zero + cell * cellNum;
		return button;
	}
}
