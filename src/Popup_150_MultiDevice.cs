/*
 * On Awake, renames the buttons after their fields so the scene can switch on btn.name, and hides
 * all six elements, leaving the scene to show the ones that apply. Each click is passed unchanged
 * to the scene.
 */
using UnityEngine;

/// <summary>
/// マルチデバイス設定のポップアップ (150)。状態に応じて画面がボタンや説明を表示する。
/// ボタンは画面 (MultiDeviceMain) が処理する
/// </summary>
public class Popup_150_MultiDevice : UIPopup
{
	public GameObject Btn_Apply;
	public GameObject Btn_DissolveAll;
	public GameObject Btn_DissolveThis;
	public GameObject Img_Info_Android;
	public GameObject LL_Message_Android;
	public GameObject LL_Warning_Android;

	void Awake()
	{
		Btn_Apply.name = "Btn_Apply";
		Btn_DissolveAll.name = "Btn_DissolveAll";
		Btn_DissolveThis.name = "Btn_DissolveThis";
		foreach (GameObject go in new GameObject[] { Btn_Apply, Btn_DissolveAll, Btn_DissolveThis, Img_Info_Android, LL_Message_Android, LL_Warning_Android })
		{
			go.SetActive(false);
		}
	}

	void OnButtonL(GameObject btn)
	{
		eventTarget.OnButtonL(btn);
	}
}
