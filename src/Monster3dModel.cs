/*
 * Shows one character's 3D model inside UI. Setting id clears the current model, subscribes
 * MakeModel to assetBundleManager's finish event and asks it to load the character's bundle from
 * local storage. MakeModel unsubscribes, builds the model under the manager's transform with an
 * identity local transform, copies the manager's layer to the whole hierarchy and starts the idle
 * animation. Clear also unsubscribes, so setting a new id before loading finishes leaves no stale
 * handler behind.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UIの中に出すモンスターの3Dモデル
/// モデルのアセットバンドルを assetBundleManager で読み込み、その下にモデルを作る
/// </summary>
public class Monster3dModel : MonoBehaviour
{
	/// <summary>モデルを置く所 (アセットバンドルの読み込みも受け持つ)</summary>
	public AssetBundleManager assetBundleManager;

	/// <summary>今出しているモデル (読み込み中は null)</summary>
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
			// Setting the same id again does nothing, so the model is not rebuilt.
			if (value == monster)
			{
				return;
			}
			Clear();
			// Empty, "0" and "000000000" only clear the model and leave monster empty.
			if (string.IsNullOrEmpty(value) || value == "0" || value == "000000000")
			{
				return;
			}
			monster = value;
			assetBundleManager.OnFinishDownloadCharacterAssetBundles += MakeModel;
			assetBundleManager.DownloadCharacterAssetBundlesFromLocal(new List<string> { value });
		}
	}

	void MakeModel()
	{
		assetBundleManager.OnFinishDownloadCharacterAssetBundles -= MakeModel;
		// Skips building when monster was cleared meanwhile or a model already exists, so a
		// repeated event makes no second copy.
		if (string.IsNullOrEmpty(monster) || model != null)
		{
			return;
		}
		model = CharacterModel.GetSimpleCharacterModel(monster);
		model.name = monster;
		model.transform.parent = assetBundleManager.transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
		model.transform.localScale = Vector3.one;
		// Applied recursively so every child renders on the same layer as the manager.
		SetLayer(model.transform, assetBundleManager.gameObject.layer);
		Animation animation = model.GetComponent<Animation>();
		if (animation != null)
		{
			animation.Play("idle");
		}
	}

	public void Clear()
	{
		assetBundleManager.OnFinishDownloadCharacterAssetBundles -= MakeModel;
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
