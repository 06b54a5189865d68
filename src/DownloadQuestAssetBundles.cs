/*
 * Downloads the asset bundles a quest needs as a fixed chain. Each step builds an id list,
 * subscribes the next step to the manager's finish event for its category, and starts that load.
 * The order is field, field-part textures, field parts, unique parts, gimmick parts, attack hit
 * effects, drop effects, sound effects, then BGM. The unique, gimmick and attack steps go straight
 * to the next step when their list is empty. The last step messages eventTarget and removes this
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DownloadQuestAssetBundles : MonoBehaviour
{
	/// <summary>
	/// Taken from GameManager at start; every step subscribes to and loads through this manager.
	/// </summary>
	private AssetBundleManager assetBundleManager;
	/// <summary>
	/// Receives the completion message at the end of the chain.
	/// </summary>
	private GameObject eventTarget;

	private QuestModel questModel = new QuestModel();

	/**
	 * @brief 必要なアセットバンドルのダウンロードを開始する
	 */
	public void StartDownloadAssetBundles(GameObject _eventTarget)
	{
		// UI bundles are cleared before any quest bundle is requested.
		AssetBundleManager.ClearUIAssetBundles();

		eventTarget = _eventTarget;
		assetBundleManager = GameManager.staticManager.assetBundleManager;

		// Only the first step runs here; every later step is started by the manager's finish
		// events.
		WaitDownloadFieldAssetBundles();
	}


	/**
	 * @brief フィールドのアセットバンドルダウンロードを行う
	 */
	private void WaitDownloadFieldAssetBundles()
	{
		List<string> fieldIdList = new List<string>();
		fieldIdList.Add(questModel.GetFieldModelID(GameManager.playerStatus.ActiveQuestNo));
		// Subscribing before the load starts means a finish event raised during the call still
		// reaches the next step.
		assetBundleManager.OnFinishDownloadFieldAssetBundles += WaitDownloadTextureFieldPartsAssetBundles;
		assetBundleManager.DownloadFieldAssetBundlesFromLocal(fieldIdList);
	}

	/**
	 * @brief フィールドパーツキャンバス画像のアセットバンドルダウンロードを行う
	 */
	private void WaitDownloadTextureFieldPartsAssetBundles()
	{
		List<string> fieldIdList = new List<string>();
		// Same field id as the first step, used here for the field-part canvas textures.
		fieldIdList.Add(questModel.GetFieldModelID(GameManager.playerStatus.ActiveQuestNo));
		assetBundleManager.OnFinishDownloadTextureFieldPartsAssetBundles += WaitDownloadFieldPartsAssetBundles;
		assetBundleManager.DownloadTextureFieldPartsAssetBundlesFromLocal(fieldIdList);
	}

	/**
	 * @brief フィールドパーツのアセットバンドルダウンロードを行う
	 */
	private void WaitDownloadFieldPartsAssetBundles()
	{
		// This list goes to the manager without an empty check, unlike the next three steps.
		List<string> fieldPartsIdList = questModel.GetFieldPartsIdList();
		assetBundleManager.OnFinishDownloadFieldPartsAssetBundles += WaitDownloadFieldUniquePartsAssetBundles;
		assetBundleManager.DownloadFieldPartsAssetBundlesFromLocal(fieldPartsIdList);
	}

	/**
	 * @brief フィールドユニークパーツのアセットバンドルダウンロードを行う
	 */
	private void WaitDownloadFieldUniquePartsAssetBundles()
	{
		List<Hashtable> fieldUniquePartsList = questModel.GetFieldUniquePartsList();

		List<string> targetIdList = new List<string>();
		// Target ids are deduplicated, so rows with ids A, B, A request A and B once. Each row
		// needs a "target_id" entry, or ToString throws on null.
		foreach (Hashtable hashData in fieldUniquePartsList)
		{
			string targetId = hashData["target_id"].ToString();
			if (!targetIdList.Contains(targetId))
			{
				targetIdList.Add(hashData["target_id"].ToString());
			}
		}

		// An empty list skips the load and calls the next step directly, so the chain keeps going
		// without a finish event.
		if (targetIdList != null && 0 < targetIdList.Count)
		{
			assetBundleManager.OnFinishDownloadFieldUniquePartsAssetBundles += WaitDownloadFieldGimmickPartsAssetBundles;
			assetBundleManager.DownloadFieldUniquePartsAssetBundlesFromLocal(targetIdList);
		}
		else
		{
			WaitDownloadFieldGimmickPartsAssetBundles();
		}
	}
	
	/**
	 * @brief フィールドギミックパーツのアセットバンドルダウンロードを行う
	 */
	private void WaitDownloadFieldGimmickPartsAssetBundles()
	{
		List<Hashtable> fieldGimmickPartsList = questModel.GetFieldGimmickPartsList();

		List<string> targetIdList = new List<string>();
		// Same deduplication as the unique parts step.
		foreach (Hashtable hashData in fieldGimmickPartsList)
		{
			string targetId = hashData["target_id"].ToString();
			if (!targetIdList.Contains(targetId))
			{
				targetIdList.Add(targetId);
			}
		}

		if (targetIdList != null && 0 < targetIdList.Count)
		{
			assetBundleManager.OnFinishDownloadFieldGimmickPartsAssetBundles += WaitDownloadAttackHitEffectAssetBundles;
			assetBundleManager.DownloadFieldGimmickPartsAssetBundlesFromLocal(targetIdList);
		}
		else
		{
			WaitDownloadAttackHitEffectAssetBundles();
		}
	}

	/**
	 * @brief 味方キャラクター攻撃エフェクトのアセットバンドルダウンロードを行う
	 */
	private void WaitDownloadAttackHitEffectAssetBundles()
	{
		List<string> allyAttackHitEffect = new List<string>();
		// The model's list replaces the new one; a null or empty result skips straight to drop
		// effects.
		allyAttackHitEffect = CharacterModel.GetCharacterAttackHitEffectIDs();
		if (allyAttackHitEffect != null && 0 < allyAttackHitEffect.Count)
		{
			assetBundleManager.OnFinishDownloadAttackHitEffectAssetBundles += WaitDownloadDropEffectAssetBundles;
			assetBundleManager.DownloadAttackHitEffectAssetBundlesFromLocal(allyAttackHitEffect);
		}
		else
		{
			WaitDownloadDropEffectAssetBundles();
		}
	}

	/**
	 * @brief ドロップ演出エフェクトのアセットバンドルダウンロードを行う
	 */
	private void WaitDownloadDropEffectAssetBundles()
	{
		List<string> effectDropIdList = new List<string>();
		AssetVersionModel assetVersionModel = new AssetVersionModel();
		// Requests every id that AssetVersionModel lists under asset type 11.
		effectDropIdList = assetVersionModel.GetAssetTypeIdAll(11);
		assetBundleManager.OnFinishDownloadDropEffectAssetBundles += WaitDownloadSoundEffectAssetBundles;
		assetBundleManager.DownloadDropEffectAssetBundlesFromLocal(effectDropIdList);
	}

	/**
	 * @brief SEのアセットバンドルダウンロードを行う
	 */
	private void WaitDownloadSoundEffectAssetBundles()
	{
		// A fixed set of 23 quest sound types, each turned into its clip id.
		List<string> SEIdList = new List<string>();
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_START));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_EVOLUTION_READY));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_EVOLUTION_START));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_BOSS));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_GET_GOLD));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_GET_ITEM));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_GET_MONSTER));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_GET_TREASUREBOX));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_WIN));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_LOSE));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_CHARACTER_INVOKE));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_CHARACTER_SELECT));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_LOCK_ON));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_ATTACK_WEAK));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_ATTACK_NORMAL));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_ATTACK_STRONG));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_BACK_ATTACK));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_CHARACTER_DEFEAT));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_TENSION_1));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_SKILL_CUT_IN));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_RESULT_MISSION));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_CHARACTER_GATHER));
		SEIdList.Add(AudioController.GetSEClipId(SE_TYPE.QUEST_CHARACTER_GATHER_BALLOON));

		assetBundleManager.OnFinishDownloadSoundEffectAssetBundles += WaitDownloadBackGroundMusicAssetBundles;
		assetBundleManager.DownloadSoundEffectAssetBundlesFromLocal(SEIdList);
	}

	/**
	 * @brief BGMのアセットバンドルダウンロードを行う
	 */
	private void WaitDownloadBackGroundMusicAssetBundles()
	{
		List<string> BGMIdList = new List<string>();
		// Four boss tracks, two single-player and two multiplayer.
		BGMIdList.Add(AudioController.GetBGMClipId(BGM_TYPE.QUEST_BOSS_SINGLE));
		BGMIdList.Add(AudioController.GetBGMClipId(BGM_TYPE.QUEST_BOSS_SINGLE2));
		BGMIdList.Add(AudioController.GetBGMClipId(BGM_TYPE.QUEST_BOSS_MULTI));
		BGMIdList.Add(AudioController.GetBGMClipId(BGM_TYPE.QUEST_BOSS_MULTI2));

		assetBundleManager.OnFinishDownloadBackGroundMusicAssetBundles += EndDownloadAssetBundles;
		assetBundleManager.DownloadBackGroundMusicAssetBundlesFromLocal(BGMIdList);
	}

	/**
	 * @brief ゲームに必要なアセットバンドルがすべてダウンロードされた時に実行
	 */
	private void EndDownloadAssetBundles()
	{
		// DontRequireReceiver avoids an error if the target has no handler; Destroy(this) removes
		// only this component, not its GameObject.
		eventTarget.SendMessage("EndAssetBundleDownLoad", SendMessageOptions.DontRequireReceiver);
		Destroy(this);
	}
}
