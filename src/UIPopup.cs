/*
 * Base popup that opens and closes by playing its position and alpha tweens forward or in reverse.
 * SetTransform is called after creation; it parents the popup and fills empty tween arrays from
 * the object's own components. Closing counts finished alpha tweens before telling the manager
 * that the close animation ended.
 */
using UnityEngine;

public class UIPopup : MonoBehaviour 
{
	protected UIPopupManager popupManager;

	//閉じるトゥイーンの終了数カウント用
	int closeFlag = 0;

	//ポップアップ開閉用のトゥイーン
	public TweenPosition[] tps;
	public TweenAlpha[] tas;

	/// <summary>
	/// Looked up on every access, not cached.
	/// </summary>
	public LabelSet labelSet { get { return gameObject.GetComponent<LabelSet>(); } }

	// イベント対象（実際のポップアップを生成した画面のスクリプト）
	// ポップアップ内で行うことが限定されているので、これでやらことにする
	UIStateScene _eventTarget = null;
	public UIStateScene eventTarget
	{
		get
		{
			// Falls back to the first UIStateScene found when none was assigned.
			if (_eventTarget == null)
				_eventTarget = FindObjectOfType<UIStateScene>();
			return _eventTarget;
		}
		set
		{
			_eventTarget = value;
		}
	}

	/* ======== 公開メソッド =========  */
	
	//ポップアップ表示
	public void ShowPopup()
	{
		foreach(TweenPosition tp in tps)
		{
			tp.PlayForward();
		}
		
		foreach(TweenAlpha ta in tas)
		{
			ta.PlayForward();
		}
	}

	//ポップアップを閉じる
	public void ClosePopup()
	{
		foreach(TweenPosition tp in tps)
		{
			tp.PlayReverse();
		}
		
		foreach(TweenAlpha ta in tas)
		{
			ta.AddOnFinished(SetFlag);
			ta.PlayReverse();
		}
		
		// This direct call plus one per finished alpha tween are what SetFlag counts.
		SetFlag();
	}

	//生成時に呼んでもらいます
	public void SetTransform(UIPopupManager popup_manager, Transform parent)
	{
		popupManager = popup_manager;
		transform.parent = parent;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		SetTween();
	}
	
	//UnityEditorで設定するとエラー出るので
	void SetTween()
	{
		if(tps.Length == 0)
		{
			tps = new TweenPosition[1];
			tps[0] = gameObject.GetComponent<TweenPosition>();
		}
		
		if(tas.Length == 0)
		{
			tas = new TweenAlpha[1];
			tas[0] = gameObject.GetComponent<TweenAlpha>();
		}
	}

	//トゥイーン終了時に呼んでもらいます
	public void SetFlag()
	{
		closeFlag++;
		// Needs tas.Length + 1 calls: with 2 alpha tweens, the direct call and two finishes reach
		// 3, which exceeds 2.
		if (closeFlag > tas.Length)
		{
			closeFlag = 0;
			
			foreach (TweenAlpha tween in tas)
				tween.onFinished = null;
			
			//終り
			popupManager.EndCloseAnimation();
			// Also clears the global error-popup flag.
			ErrorManager.on_error_popup = false;
		}
	}
	
	public void OnButtonL(GameObject btn)
	{
		eventTarget.OnButtonL(btn);
	}
}
