/*
 * Fills a fixed set of mission rows. SetMission first hides and empties every row through
 * ResetMissionRank, then shows one row per mission in list order: its background, star and name.
 * Both clear marks light only for missions whose player_history is "1". An empty list shows a
 * localized no-mission message instead.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class QuestMissionStar
{
	public UIWidget[] background;

	public UISprite[] clears1;

	public UISprite[] clears2;

	public UISprite[] stars;

	public UILabel[] descripstions;

	public ObjectImage[] bonusImage;

	public Label[] bonusDescription;

	public Label noMission;

	public void SetMission(List<MissionBaseData> _mission_data)
	{
		ResetMissionRank ();

		// index ties mission i to row i. Each array is bounds-checked on its own because they may
		// differ in length, and missions past a row array's length are skipped.
		int index = 0;
		foreach (MissionBaseData mission in _mission_data) {
			if (background.Length > index) {
				background [index].alpha = 1f;
			}
			if (stars.Length > index) {
				stars [index].alpha = 1f;
			}
			if (descripstions.Length > index) {
				descripstions [index].text = mission.name;
			}
			if (mission.player_history == "1") {
				if (clears1.Length > index) {
					clears1 [index].alpha = 1f;
				}
				if (clears2.Length > index) {
					clears2 [index].alpha = 1f;
				}
			}
			index++;
		}

		if (_mission_data.Count == 0) {
			noMission.text = Localize.Get ("s403_s3_msg_nomissionbonus");
		} else {
			noMission.text = string.Empty;
		}
	}

	public void ResetMissionRank()
	{
		foreach (UISprite sprite in background) {
			sprite.alpha = 0f;
		}
		foreach (UISprite star in stars) {
			star.alpha = 0f;
		}
		foreach (UISprite clear in clears1) {
			clear.alpha = 0f;
		}
		foreach (UISprite clear in clears2) {
			clear.alpha = 0f;
		}
		foreach (UISprite sprite in background) {
			sprite.alpha = 0f;
		}
		foreach (UILabel description in descripstions) {
			description.text = string.Empty;
		}
		foreach (ObjectImage image in bonusImage) {
			image.Clear ();
		}
		foreach (Label description in bonusDescription) {
			description.text = string.Empty;
		}
	}
}
