/*
 * Handles yes and no without the popup manager: yes raises OnYes first, then both buttons call
 * Hide, which raises OnHide and destroys the popup object.
 */
using UnityEngine;

/// <summary>
/// ポップアップマネージャーを通さずに出す はい・いいえ の確認ポップアップ
/// </summary>
public class ConfirmPopup : MonoBehaviour
{
	public event System.Action OnYes;
	public event System.Action OnHide;

	protected virtual void Awake()
	{
	}

	void OnButtonL(GameObject btn)
	{
		if (btn.name == "Btn_Yes" && OnYes != null)
		{
			OnYes();
		}
		if (btn.name == "Btn_Yes" || btn.name == "Btn_No")
		{
			Hide();
		}
	}

	public void Hide()
	{
		if (OnHide != null)
		{
			OnHide();
		}
		Destroy(gameObject);
	}
}
