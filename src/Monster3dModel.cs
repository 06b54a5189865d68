using UnityEngine;

/// <summary>
/// UIの中に出すモンスターの3Dモデル
/// </summary>
public class Monster3dModel : MonoBehaviour
{
	/// <summary>今出しているモデル</summary>
	[HideInInspector]
	public GameObject model;

	/// <summary>今出しているモデルのキャラマスターID</summary>
	[HideInInspector]
	public string monster = string.Empty;

	public string id
	{
		get { return monster; }
		set
		{
			if (value == monster)
			{
				return;
			}
			Clear();
			if (string.IsNullOrEmpty(value) || value == "000000000")
			{
				return;
			}
			monster = value;
			model = CharacterModel.GetSimpleCharacterModel(value);
			model.name = value;
			model.transform.parent = transform;
			model.transform.localPosition = Vector3.zero;
			model.transform.localRotation = Quaternion.identity;
			model.transform.localScale = Vector3.one;
			SetLayer(model.transform, gameObject.layer);
			Animation animation = model.GetComponent<Animation>();
			if (animation != null)
			{
				animation.Play("idle");
			}
		}
	}

	public void Clear()
	{
		if (model != null)
		{
			Destroy(model);
		}
		model = null;
		monster = string.Empty;
	}

	void SetLayer(Transform target, int layer)
	{
		target.gameObject.layer = layer;
		foreach (Transform child in target)
		{
			SetLayer(child, layer);
		}
	}
}
