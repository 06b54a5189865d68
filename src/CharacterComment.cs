/*
 * Shows a text bubble over a character for two seconds: GetCharacterCommentObject reuses or
 * creates the bubble child, and ReloadData fills it with the character's name and restarts the
 * hide timer.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// キャラクター頭上のコメント吹き出し
/// </summary>
public class CharacterComment : MonoBehaviour
{
	public UILabel label;

	/// <summary>表示時間</summary>
	private const float COMMENT_TIME = 2.0f;

	/// <summary>
	/// キャラクターのコメントオブジェクト（なければ作る）
	/// </summary>
	public static GameObject GetCharacterCommentObject(CharacterManager _character_manager)
	{
		string name = Constants.CHARACTER_OPTION_CHARACTER_COMMENT;
		Transform comment = _character_manager.transform.Find(name);
		if (null != comment) {
			return comment.gameObject;
		}
		GameObject go = (GameObject)Instantiate(Resources.Load(Constants.CHARACTER_OPTIONS_PATH + name + "/Prefabs/" + name));
		go.transform.parent = _character_manager.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		// Renaming strips the Clone suffix so the Find above matches on the next call.
		go.name = name;
		return go;
	}

	/// <summary>
	/// キャラクターのコメントを表示する
	/// </summary>
	public void ReloadData(CharacterManager _character_manager)
	{
		label.text = _character_manager.characterData.CharacterName;
		gameObject.SetActive(true);
		// Stopping the previous timer gives each new call the full two seconds; the object is
		// activated first because a coroutine cannot start on an inactive object.
		StopAllCoroutines();
		StartCoroutine(Hide());
	}

	private IEnumerator Hide()
	{
		yield return new WaitForSeconds(COMMENT_TIME);
		gameObject.SetActive(false);
	}
}
