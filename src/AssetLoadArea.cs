/*
 * Builds a quest area map screen. The area prefab is moved under this transform, its lower
 * background gets a downloaded texture, and a QuestStage is created for each child whose name
 * contains "Stage_". Dot-line objects are then attached to the stages with matching ids, each
 * stage loads its data, and the stages are either all shown or animated up to the newest stage
 * before "quest_stage" is saved.
 */
using UnityEngine;

public class AssetLoadArea : MonoBehaviour
{
	public GameObject stage_template;
	public GameObject dot_template;

	QuestStage[] stages;

	public void LoadAreaMaps(GameObject area, UIData[] datas)
	{
		int stage_num = 0;

		UIUtils.MoveChildCell(area, transform);
		area.SetActive(true);

		// This count sizes the stages array, so it has to use the same name test as the creation
		// pass below.
		int count = 0;
		foreach (Transform child in area.transform)
		{
			if (child.name.Contains("Stage_"))
			{
				++count;
			}
		}
		stages = new QuestStage[count];

		foreach (Transform child in area.transform)
		{
			if (child.name == "Base_Background")
			{
				UITexture ui_texture = child.FindChild("Bg_Lower").gameObject.AddComponent<UITexture>();
				ui_texture.mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle(26, GameManager.playerStatus.ActiveAreaNo);
				ui_texture.SetDimensions(930, 560);
			}
		}

		foreach (Transform child in area.transform)
		{
			if (child.name.Contains("Stage_"))
			{
				GameObject go = UIUtils.MakeChildCell(stage_template, child);
				// The stage id is the child name without "Stage_", so "Stage_12" gives "12";
				// listId is the order among those children.
				string stage_id = child.name.Replace("Stage_", string.Empty);
				stages[stage_num] = go.gameObject.GetComponent<QuestStage>();
				stages[stage_num].stageId = stage_id;
				stages[stage_num].stage = go;
				stages[stage_num].listId = stage_num;
				++stage_num;
			}
		}

		foreach (Transform child in area.transform)
		{
			if (child.name.Contains("DotLineTo"))
			{
				GameObject go = UIUtils.MakeChildCell(dot_template, child);
				go.transform.localRotation = Quaternion.Euler(Vector3.zero);
				// "DotLineTo12" gives "12", and the dot is attached to every stage whose id is
				// "12".
				string stage_id = child.name.Replace("DotLineTo", string.Empty);

				foreach (var stage in stages)
				{
					if (stage.stageId == stage_id)
					{
						stage.dot = go;
					}
				}
			}
		}

		// datas.Length serves as a "no new stage" marker. The first new stage takes its listId,
		// and later ones keep the maximum: with 5 datas and new stages at listIds 2 and 3, the
		// result is 3.
		int maxNewStageId = datas.Length;

		foreach (var data in datas)
		{
			UIStageData stage_data = data as UIStageData;

			
			foreach(var stage in stages){
				
				if (stage.stageId == stage_data.stageId)
				{
					stage.LoadStage(stage_data);
				}
			}

			if (stage_data.isNew && maxNewStageId == datas.Length)
			{
				maxNewStageId = stage_data.listId;
			}
			else if (stage_data.isNew)
			{
				maxNewStageId = Mathf.Max(maxNewStageId, stage_data.listId);
			}
		}

		// Area "0" shows every stage directly; other areas animate relative to maxNewStageId.
		if (GameManager.playerStatus.ActiveAreaNo == "0") {
			foreach(var st in stages){
				st.ShowStage();
			}
		}
		else {
			foreach(var st in stages){
				st.SetStageAnimation(maxNewStageId);
			}
		}

		// With no new stage, the scene is told at once that the appear animation has ended.
		if (maxNewStageId == datas.Length)
		{
			GameManager.CurrentUiStateScene.SendMessage("EndAppearAnimation");
		}

		DBTransfer.Save("quest_stage");
	}
}
