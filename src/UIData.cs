/*
 * Holds the list state that every thumbnail data type shares: its position in the list, its block
 * reasons, its selection order, its brightness and a hide flag. Subclasses add the content.
 */
using System.Collections.Generic;

//========================================
/*! @brief サムネイル一覧などに表示するデータの基底クラス */
//========================================
public class UIData
{
	public int listId;                                  //!< 一覧での番号
	public List<int> blockData = new List<int>();       //!< 選択できない理由（空なら選択可）
	public int selectData = -1;                         //!< 選択順（-1:未選択）
	public float gray = 1f;                             //!< 表示の明るさ（0:未取得 0.5:取得済み 1:通常）
	public bool hide;                                   //!< 一覧で非表示にする
}
