/*
 * Cycles through a chosen set of overlapping TweenAlpha items: Show builds blinkList, a single
 * entry stays lit, and several entries are faded in and out in turn by BlinkLoop, which calls
 * Blink and waits for each tween's duration. Hide stops the loop and resets everything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 重なった札 (tas) のうち blinkList の番号の物を順に点滅させる
/// </summary>
public class BlinkObjects : MonoBehaviour
{
	public TweenAlpha[] tas;
	public List<int> blinkList = new List<int>();

	int index;

	/// <summary>
	/// 今の番号の札を出す (show) か消して次の番号へ進む
	/// </summary>
	/// <returns>かかる時間</returns>
	public float Blink(bool show)
	{
		if (blinkList.Count == 0)
		{
			return 0f;
		}
		// index wraps back to the start once every entry has been hidden.
		if (index >= blinkList.Count)
		{
			index = 0;
		}
		TweenAlpha ta = tas[blinkList[index]];
		ta.gameObject.SetActive(true);
		if (show)
		{
			ta.PlayForward();
		}
		else
		{
			ta.PlayReverse();
			index++;
		}
		return ta.duration;
	}

	/// <summary>
	/// 札を出す: 一つならそのまま、複数なら順に点滅
	/// </summary>
	public void Show(List<int> list)
	{
		Hide();
		foreach (int no in list)
		{
			// Out-of-range and duplicate numbers are dropped.
			if (no >= 0 && no < tas.Length && !blinkList.Contains(no))
			{
				blinkList.Add(no);
			}
		}
		if (blinkList.Count == 1)
		{
			tas[blinkList[0]].gameObject.SetActive(true);
			tas[blinkList[0]].GetComponent<UIWidget>().alpha = 1f;
		}
		else if (blinkList.Count > 1 && gameObject.activeInHierarchy)
		{
			StartCoroutine(BlinkLoop());
		}
	}

	public void Hide()
	{
		StopAllCoroutines();
		blinkList.Clear();
		index = 0;
		foreach (TweenAlpha ta in tas)
		{
			ta.GetComponent<UIWidget>().alpha = 0f;
			ta.gameObject.SetActive(false);
		}
	}

	IEnumerator BlinkLoop()
	{
		while (blinkList.Count > 1)
		{
			// Each item stays shown for at least half a second, even when its tween is shorter.
			yield return new WaitForSeconds(Mathf.Max(Blink(true), 0.5f));
			yield return new WaitForSeconds(Blink(false));
		}
	}
}
