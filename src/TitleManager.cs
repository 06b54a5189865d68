using UnityEngine;

/// <summary>
/// 画面上部の画面タイトル表示 (StaticManager の部品)
/// </summary>
public class TitleManager : MonoBehaviour
{
	public UILabel titleLabel;

	//! メニューの開閉に合わせてステータス表示を出し入れするトゥイーン
	public TweenPosition statusTween;

	/// <summary>
	/// 現在の画面のタイトルを表示する (文言キー TITLE_シーン名)
	/// </summary>
	public void SetTitle()
	{
		titleLabel.text = Localize.Get("TITLE_" + Application.loadedLevelName);
	}

	/// <summary>
	/// ステータスを常に表示している画面か
	/// </summary>
	public bool isStatusScene(string sceneName)
	{
		return sceneName == "MyPage" || sceneName == "ShopMenu" || sceneName == "ShopMana";
	}

	public void StatusAnimation(bool open)
	{
		if (open)
		{
			statusTween.PlayForward();
		}
		else
		{
			statusTween.PlayReverse();
		}
	}
}
