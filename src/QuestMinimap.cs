/*
 * Creates one mark for each character and each base at setup, plus marks added later through
 * PlusCharacter. Each mark is colored by its owner's index in the team ID array, and owners not
 * found there get 3. Each mark asks ToMapPosition every frame to turn its field position into a
 * point on the map.
 */
using UnityEngine;

/// <summary>
/// クエスト画面のミニマップ：キャラクターと拠点をマークで表示する
/// </summary>
public class QuestMinimap : MonoBehaviour
{
	public GameObject markPrefab;
	public UIWidget map;

	QuestManager quest_manager;
	FieldData field;
	string[] teamIds = new string[3];

	public void Initialize(QuestManager _quest_manager, string[] playerIds)
	{
		quest_manager = _quest_manager;
		field = QuestManager.fieldManager.fieldData;
		teamIds = playerIds;

		foreach (CharacterManager cm in quest_manager.characterManagerList) {
			PlusCharacter(cm);
		}

		foreach (BaseManager bm in quest_manager.baseManagerList) {
			QuestMinimapCharacter mark = UIUtils.MakeChildCell(markPrefab, transform).GetComponent<QuestMinimapCharacter>();
			// The default 3 stays for owners missing from teamIds. For example, with IDs
			// {"a","b","c"}, a base owned by "b" gets 1.
			int color = 3;
			for (int k = 0; k < teamIds.Length; ++k) {
				// Bases without a player manager keep the default color.
				if (null != bm.baseData.playerManager && bm.baseData.playerManager.playerData.PlayerID == teamIds[k]) {
					color = k;
				}
			}
			mark.SetBase(bm, color, this);
		}
	}

	/// <summary>
	/// キャラクターのマークを加える（進化で出てきたキャラクターも）
	/// </summary>
	public void PlusCharacter(CharacterManager cm)
	{
		QuestMinimapCharacter mark = UIUtils.MakeChildCell(markPrefab, transform).GetComponent<QuestMinimapCharacter>();
		int color = 3;
		for (int k = 0; k < teamIds.Length; ++k) {
			if (cm.playerManager.playerData.PlayerID == teamIds[k]) {
				color = k;
			}
		}
		mark.SetCharacter(cm, color, this);
	}

	/// <summary>
	/// フィールド上の位置をミニマップ上の位置にする（フィールドの中心が原点）
	/// </summary>
	public Vector3 ToMapPosition(Vector3 _world_position)
	{
		// x is scaled by the column count and z by the row count, and Max(1) prevents division by
		// zero. With 20 columns and a width of 200, x = 5 maps to 50. Clamping keeps off-field
		// positions on the edge of the map.
		float x = _world_position.x / Mathf.Max(1, field.col_count) * map.width;
		float y = _world_position.z / Mathf.Max(1, field.row_count) * map.height;
		return new Vector3(Mathf.Clamp(x, map.width * -0.5f, map.width * 0.5f), Mathf.Clamp(y, map.height * -0.5f, map.height * 0.5f), 0f);
	}
}
