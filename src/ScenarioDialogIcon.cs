using UnityEngine;

/// <summary>
/// シナリオ・チュートリアルの吹き出しに出す話し手のアイコン
/// </summary>
public class ScenarioDialogIcon : MonoBehaviour
{
	public UITexture texture;

	public string characterId;
	public string speakType;

	/// <summary>
	/// 話し手のキャラクターのアイコンを表示する
	/// </summary>
	/// <param name="_character_id">キャラクターID</param>
	/// <param name="_speak_type">セリフ種別（"0" は吹き出しなし）</param>
	/// <param name="_owner">吹き出しを出したオブジェクト</param>
	public void SetIconID(string _character_id, string _speak_type, GameObject _owner)
	{
		characterId = _character_id;
		speakType = _speak_type;
		texture.mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle(AssetBundleManager.TYPE.MONSTER_ICON_ASSET, characterId);
	}
}
