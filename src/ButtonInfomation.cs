using UnityEngine;

/// <summary>
/// ボタンの情報。押されたとき controller (未設定なら現在の画面) に ButtonClick と OnButtonL を送る
/// </summary>
public class ButtonInfomation : MonoBehaviour
{
	public GameObject controller;

	public SE_TYPE audio_clip = SE_TYPE.BUTTON_BASIC;

	void OnClick()
	{
		GameObject target = controller != null ? controller : GameManager.CurrentUiStateScene.gameObject;
		target.SendMessage("ButtonClick", gameObject, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnButtonL", gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
