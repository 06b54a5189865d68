using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アセットバンドルの読み込み。
/// Download〜FromLocal: ダウンロード済み (端末のキャッシュ) のアセットバンドルを読み込んで保持し、終わったら OnFinishDownload〜 を呼ぶ。
/// 種別の番号は ASSET_TYPE。読み込んだものは GetDownloaded〜 で取り出す
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
	public static class TYPE
	{
		/// <summary>
		/// An alias, so code using either name reaches the same dictionary keys.
		/// </summary>
		public const int MONSTER_ICON_ASSET = ASSET_TYPE.ICON_CHARACTER_CIRCLE;
	}

	//! クエストの間だけ使う種別
	static readonly int[] QUEST_TYPES = { ASSET_TYPE.FIELD, ASSET_TYPE.ACTIVE_SKILL_EFFECT, ASSET_TYPE.ATTACK_HIT_EFFECT, ASSET_TYPE.DROP_EFFECT,
		ASSET_TYPE.FIELD_PARTS, ASSET_TYPE.FIELD_UNIQUE_PARTS, ASSET_TYPE.FIELD_GIMMICK_PARTS, ASSET_TYPE.TEXTURE_FIELD_PARTS };

	//! 画面 (UI) の画像の種別
	static readonly int[] UI_TYPES = { ASSET_TYPE.THUMBNAIL_ACCESSORY, ASSET_TYPE.THUMBNAIL_INGREDIENT, ASSET_TYPE.THUMBNAIL_RECIPE,
		ASSET_TYPE.TEXTURE_WORLD, ASSET_TYPE.TEXTURE_AREA, ASSET_TYPE.TEXTURE_AREA_MAP, ASSET_TYPE.TEXTURE_STAGE, ASSET_TYPE.TEXTURE_WORLD_LIST,
		ASSET_TYPE.TEXTURE_AREA_LIST, ASSET_TYPE.TEXTURE_QUEST, ASSET_TYPE.TEXTURE_GACHA, ASSET_TYPE.TEXTURE_TIPS };

	//! 読み込み済みのアセットバンドル (キー: 種別_ID)
	static Dictionary<string, AssetBundle> loadedAssetBundles = new Dictionary<string, AssetBundle>();

	#region delegates
	public delegate void DelegateOnFinishDownloadAccessoryAssetBundles();
	public delegate void DelegateOnFinishDownloadCharacterAssetBundles();
	public delegate void DelegateOnFinishDownloadEffectAssetBundles();
	public delegate void DelegateOnFinishDownloadItemAssetBundles();
	public delegate void DelegateOnFinishDownloadAreaAssetBundles();
	public delegate void DelegateOnFinishDownloadStageAssetBundles();
	public delegate void DelegateOnFinishDownloadFieldAssetBundles();
	public delegate void DelegateOnFinishDownloadActiveSkillEffectAssetBundles();
	public delegate void DelegateOnFinishDownloadDirectionBackgroundAssetBundles();
	public delegate void DelegateOnFinishDownloadDirectionEffectAssetBundles();
	public delegate void DelegateOnFinishDownloadAttackHitEffectAssetBundles();
	public delegate void DelegateOnFinishDownloadDropEffectAssetBundles();
	public delegate void DelegateOnFinishDownloadFieldPartsAssetBundles();
	public delegate void DelegateOnFinishDownloadFieldUniquePartsAssetBundles();
	public delegate void DelegateOnFinishDownloadFieldGimmickPartsAssetBundles();
	public delegate void DelegateOnFinishDownloadBackGroundMusicAssetBundles();
	public delegate void DelegateOnFinishDownloadSoundEffectAssetBundles();
	public delegate void DelegateOnFinishDownloadIconCharacterCircleAssetBundles();
	public delegate void DelegateOnFinishDownloadIconCharacterSquareAssetBundles();
	public delegate void DelegateOnFinishDownloadThumbnailAccessoryAssetBundles();
	public delegate void DelegateOnFinishDownloadThumbnailIngredientAssetBundles();
	public delegate void DelegateOnFinishDownloadTextureFieldPartsAssetBundles();
	public delegate void DelegateOnFinishDownloadIconCharacterScenarioAssetBundles();
	public delegate void DelegateOnFinishDownloadThumbnailRecipeAssetBundles();
	public delegate void DelegateOnFinishDownloadTextureWorldAssetBundles();
	public delegate void DelegateOnFinishDownloadTextureAreaAssetBundles();
	public delegate void DelegateOnFinishDownloadTextureAreaMapAssetBundles();
	public delegate void DelegateOnFinishDownloadTextureStageAssetBundles();
	public delegate void DelegateOnFinishDownloadTextureWorldListAssetBundles();
	public delegate void DelegateOnFinishDownloadTextureAreaListAssetBundles();
	public delegate void DelegateOnFinishDownloadTextureQuestAssetBundles();
	public delegate void DelegateOnFinishDownloadTextureGachaAssetBundles();
	public delegate void DelegateOnFinishDownloadTextureTipsAssetBundles();

	/// <summary>
	/// Each field holds the pending callback for one type. Assigning replaces it, += chains onto
	/// it, and FinishDownload empties it after taking it.
	/// </summary>
	public DelegateOnFinishDownloadAccessoryAssetBundles OnFinishDownloadAccessoryAssetBundles;
	public DelegateOnFinishDownloadCharacterAssetBundles OnFinishDownloadCharacterAssetBundles;
	public DelegateOnFinishDownloadEffectAssetBundles OnFinishDownloadEffectAssetBundles;
	public DelegateOnFinishDownloadItemAssetBundles OnFinishDownloadItemAssetBundles;
	public DelegateOnFinishDownloadAreaAssetBundles OnFinishDownloadAreaAssetBundles;
	public DelegateOnFinishDownloadStageAssetBundles OnFinishDownloadStageAssetBundles;
	public DelegateOnFinishDownloadFieldAssetBundles OnFinishDownloadFieldAssetBundles;
	public DelegateOnFinishDownloadActiveSkillEffectAssetBundles OnFinishDownloadActiveSkillEffectAssetBundles;
	public DelegateOnFinishDownloadDirectionBackgroundAssetBundles OnFinishDownloadDirectionBackgroundAssetBundles;
	public DelegateOnFinishDownloadDirectionEffectAssetBundles OnFinishDownloadDirectionEffectAssetBundles;
	public DelegateOnFinishDownloadAttackHitEffectAssetBundles OnFinishDownloadAttackHitEffectAssetBundles;
	public DelegateOnFinishDownloadDropEffectAssetBundles OnFinishDownloadDropEffectAssetBundles;
	public DelegateOnFinishDownloadFieldPartsAssetBundles OnFinishDownloadFieldPartsAssetBundles;
	public DelegateOnFinishDownloadFieldUniquePartsAssetBundles OnFinishDownloadFieldUniquePartsAssetBundles;
	public DelegateOnFinishDownloadFieldGimmickPartsAssetBundles OnFinishDownloadFieldGimmickPartsAssetBundles;
	public DelegateOnFinishDownloadBackGroundMusicAssetBundles OnFinishDownloadBackGroundMusicAssetBundles;
	public DelegateOnFinishDownloadSoundEffectAssetBundles OnFinishDownloadSoundEffectAssetBundles;
	public DelegateOnFinishDownloadIconCharacterCircleAssetBundles OnFinishDownloadIconCharacterCircleAssetBundles;
	public DelegateOnFinishDownloadIconCharacterSquareAssetBundles OnFinishDownloadIconCharacterSquareAssetBundles;
	public DelegateOnFinishDownloadThumbnailAccessoryAssetBundles OnFinishDownloadThumbnailAccessoryAssetBundles;
	public DelegateOnFinishDownloadThumbnailIngredientAssetBundles OnFinishDownloadThumbnailIngredientAssetBundles;
	public DelegateOnFinishDownloadTextureFieldPartsAssetBundles OnFinishDownloadTextureFieldPartsAssetBundles;
	public DelegateOnFinishDownloadIconCharacterScenarioAssetBundles OnFinishDownloadIconCharacterScenarioAssetBundles;
	public DelegateOnFinishDownloadThumbnailRecipeAssetBundles OnFinishDownloadThumbnailRecipeAssetBundles;
	public DelegateOnFinishDownloadTextureWorldAssetBundles OnFinishDownloadTextureWorldAssetBundles;
	public DelegateOnFinishDownloadTextureAreaAssetBundles OnFinishDownloadTextureAreaAssetBundles;
	public DelegateOnFinishDownloadTextureAreaMapAssetBundles OnFinishDownloadTextureAreaMapAssetBundles;
	public DelegateOnFinishDownloadTextureStageAssetBundles OnFinishDownloadTextureStageAssetBundles;
	public DelegateOnFinishDownloadTextureWorldListAssetBundles OnFinishDownloadTextureWorldListAssetBundles;
	public DelegateOnFinishDownloadTextureAreaListAssetBundles OnFinishDownloadTextureAreaListAssetBundles;
	public DelegateOnFinishDownloadTextureQuestAssetBundles OnFinishDownloadTextureQuestAssetBundles;
	public DelegateOnFinishDownloadTextureGachaAssetBundles OnFinishDownloadTextureGachaAssetBundles;
	public DelegateOnFinishDownloadTextureTipsAssetBundles OnFinishDownloadTextureTipsAssetBundles;
	#endregion

	#region load
	/// <summary>
	/// These literal type numbers feed the URL path, the version lookup, the dictionary key and the
	/// case in FinishDownload. The Clear methods compare keys with ASSET_TYPE constants, so a
	/// bundle loaded here is cleared by them only if its literal equals one of those constants.
	/// </summary>
	public void DownloadCharacterAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(1, ids)); }
	public void DownloadAreaAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(4, ids)); }
	public void DownloadFieldAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(6, ids)); }
	public void DownloadActiveSkillEffectAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(7, ids)); }
	public void DownloadDirectionBackgroundAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(8, ids)); }
	public void DownloadDirectionEffectAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(9, ids)); }
	public void DownloadAttackHitEffectAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(10, ids)); }
	public void DownloadDropEffectAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(11, ids)); }
	public void DownloadFieldPartsAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(12, ids)); }
	public void DownloadFieldUniquePartsAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(13, ids)); }
	public void DownloadFieldGimmickPartsAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(14, ids)); }
	public void DownloadBackGroundMusicAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(15, ids)); }
	public void DownloadSoundEffectAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(16, ids)); }
	public void DownloadIconCharacterCircleAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(17, ids)); }
	public void DownloadIconCharacterSquareAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(18, ids)); }
	public void DownloadThumbnailAccessoryAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(19, ids)); }
	public void DownloadThumbnailIngredientAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(20, ids)); }
	public void DownloadTextureFieldPartsAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(21, ids)); }
	public void DownloadIconCharacterScenarioAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(22, ids)); }
	public void DownloadTextureWorldAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(24, ids)); }
	public void DownloadTextureAreaAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(25, ids)); }
	public void DownloadTextureAreaMapAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(26, ids)); }
	public void DownloadTextureStageAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(27, ids)); }
	public void DownloadTextureWorldListAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(28, ids)); }
	public void DownloadTextureAreaListAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(29, ids)); }
	public void DownloadTextureQuestAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(30, ids)); }
	public void DownloadTextureGachaAssetBundlesFromLocal(List<string> ids) { StartCoroutine(LoadFromLocal(31, ids)); }

	private IEnumerator LoadFromLocal(int type, List<string> ids)
	{
		// If ids is empty, or every key is already loaded, the loop never yields. FinishDownload
		// then runs inside StartCoroutine, before the Download method returns, so the callback
		// must be set before the load is started.
		foreach (string id in ids)
		{
			if (loadedAssetBundles.ContainsKey(type + "_" + id))
			{
				continue;
			}
			// The version comes from the local table and defaults to 1, so a higher recorded
			// version makes the cache fetch that version.
			WWW www = WWW.LoadFromCacheOrDownload(AssetBundleUrl(type, id), LocalVersion(type, id));
			yield return www;
			// The key is checked again after the yield, because another coroutine for the same
			// type may have added it meanwhile and Add would throw on a duplicate. A failed
			// request is skipped quietly; FinishDownload still runs, and GetDownloadedAsset
			// returns null for that id.
			if (string.IsNullOrEmpty(www.error) && !loadedAssetBundles.ContainsKey(type + "_" + id))
			{
				loadedAssetBundles.Add(type + "_" + id, www.assetBundle);
			}
		}
		FinishDownload(type);
	}

	/// <summary>
	/// ダウンロード済みのバージョン (t_asset_version)
	/// </summary>
	static int LocalVersion(int type, string id)
	{
		ArrayList bind = new ArrayList();
		bind.Add(type);
		bind.Add(id);
		List<Hashtable> records = DBTransfer.dbManager.Select("SELECT asset_version FROM t_asset_version WHERE asset_type = ? AND asset_id = ?;", bind);
		// No row gives 1, and a row holding "3" gives 3; a non-numeric value makes int.Parse
		// throw.
		return records.Count == 0 ? 1 : int.Parse(records[0]["asset_version"].ToString());
	}

	/// <summary>
	/// アセットバンドルのURL (SystemSettingManager.download_asset_bundle_setting、未設定ならAPIのホスト)
	/// </summary>
	protected static string AssetBundleUrl(int type, string id)
	{
		SystemSettingData.ContentsDownloadAssetBundleSetting setting = SystemSettingManager.download_asset_bundle_setting;
		// When no asset URL is configured, the download setting is first initialized from the API
		// host.
		if (string.IsNullOrEmpty(setting.url))
		{
			SystemSettingManager.InitializeContentsDownloadAssetBundleSetting("http://" + SystemSettingManager.api_setting.url);
		}
		// The result is the base URL, the prefix, the type and id as path segments, and then the
		// token and environment as query pairs. For example, type 12 and id "abc" end in
		// 12/abc?token_key=token_id&env_key=env.
		return setting.url + Constants.ANDROID_PREFIX + type + "/" + id
			+ "?" + setting.token_key + "=" + setting.token_id + "&" + setting.env_key + "=" + setting.env;
	}

	/// <summary>
	/// 種別の OnFinishDownload〜 を呼ぶ (呼ぶ前に外すので、中で次を登録できる)
	/// </summary>
	protected void FinishDownload(int type)
	{
		// A type with no case here finishes without any callback.
		switch (type)
		{
			case 0: Call(ref OnFinishDownloadAccessoryAssetBundles); break;
			case 1: Call(ref OnFinishDownloadCharacterAssetBundles); break;
			case 2: Call(ref OnFinishDownloadEffectAssetBundles); break;
			case 3: Call(ref OnFinishDownloadItemAssetBundles); break;
			case 4: Call(ref OnFinishDownloadAreaAssetBundles); break;
			case 5: Call(ref OnFinishDownloadStageAssetBundles); break;
			case 6: Call(ref OnFinishDownloadFieldAssetBundles); break;
			case 7: Call(ref OnFinishDownloadActiveSkillEffectAssetBundles); break;
			case 8: Call(ref OnFinishDownloadDirectionBackgroundAssetBundles); break;
			case 9: Call(ref OnFinishDownloadDirectionEffectAssetBundles); break;
			case 10: Call(ref OnFinishDownloadAttackHitEffectAssetBundles); break;
			case 11: Call(ref OnFinishDownloadDropEffectAssetBundles); break;
			case 12: Call(ref OnFinishDownloadFieldPartsAssetBundles); break;
			case 13: Call(ref OnFinishDownloadFieldUniquePartsAssetBundles); break;
			case 14: Call(ref OnFinishDownloadFieldGimmickPartsAssetBundles); break;
			case 15: Call(ref OnFinishDownloadBackGroundMusicAssetBundles); break;
			case 16: Call(ref OnFinishDownloadSoundEffectAssetBundles); break;
			case 17: Call(ref OnFinishDownloadIconCharacterCircleAssetBundles); break;
			case 18: Call(ref OnFinishDownloadIconCharacterSquareAssetBundles); break;
			case 19: Call(ref OnFinishDownloadThumbnailAccessoryAssetBundles); break;
			case 20: Call(ref OnFinishDownloadThumbnailIngredientAssetBundles); break;
			case 21: Call(ref OnFinishDownloadTextureFieldPartsAssetBundles); break;
			case 22: Call(ref OnFinishDownloadIconCharacterScenarioAssetBundles); break;
			case 23: Call(ref OnFinishDownloadThumbnailRecipeAssetBundles); break;
			case 24: Call(ref OnFinishDownloadTextureWorldAssetBundles); break;
			case 25: Call(ref OnFinishDownloadTextureAreaAssetBundles); break;
			case 26: Call(ref OnFinishDownloadTextureAreaMapAssetBundles); break;
			case 27: Call(ref OnFinishDownloadTextureStageAssetBundles); break;
			case 28: Call(ref OnFinishDownloadTextureWorldListAssetBundles); break;
			case 29: Call(ref OnFinishDownloadTextureAreaListAssetBundles); break;
			case 30: Call(ref OnFinishDownloadTextureQuestAssetBundles); break;
			case 31: Call(ref OnFinishDownloadTextureGachaAssetBundles); break;
			case 32: Call(ref OnFinishDownloadTextureTipsAssetBundles); break;
		}
	}

	static void Call<T>(ref T callback) where T : System.Delegate
	{
		// The field is cleared before the call, so a callback that registers the next callback for
		// the same type is not wiped out. Exceptions from DynamicInvoke come wrapped in
		// TargetInvocationException.
		T call = callback;
		callback = null;
		if (call != null)
		{
			call.DynamicInvoke();
		}
	}
	#endregion

	#region loaded asset bundles
	public static T GetDownloadedAsset<T>(int type, string id) where T : Object
	{
		AssetBundle asset_bundle;
		// This is also the result for a bundle whose request failed.
		if (!loadedAssetBundles.TryGetValue(type + "_" + id, out asset_bundle))
		{
			return null;
		}
		// Inside each bundle the asset is looked up by the same id. A missing asset, or one of
		// another type, gives null.
		return asset_bundle.LoadAsset(id, typeof(T)) as T;
	}

	/// <summary>
	/// 読み込み済みのプレハブの複製（呼び出し側がシーンに置き、要らなくなれば Destroy する）
	/// </summary>
	public static GameObject GetDownloadedAssetBundle(int type, string id)
	{
		// If the bundle is not loaded, GetDownloadedAsset returns null and Instantiate throws, so
		// the bundle has to be loaded first.
		return Object.Instantiate(GetDownloadedAsset<GameObject>(type, id)) as GameObject;
	}

	public static Texture2D GetDownloadedTexture2dAssetBundle(int type, string id)
	{
		return GetDownloadedAsset<Texture2D>(type, id);
	}

	public static void ClearAllLoadedAssetBundles()
	{
		foreach (AssetBundle asset_bundle in loadedAssetBundles.Values)
		{
			// Unload(false) frees only the bundle data; assets already loaded or instantiated from
			// it stay alive.
			asset_bundle.Unload(false);
		}
		loadedAssetBundles.Clear();
	}

	public static void ClearQuestAssetBundles()
	{
		ClearAssetBundles(QUEST_TYPES);
	}

	public static void ClearUIAssetBundles()
	{
		ClearAssetBundles(UI_TYPES);
	}

	static void ClearAssetBundles(int[] types)
	{
		// The keys are copied because removing from a Dictionary while enumerating it throws.
		List<string> keys = new List<string>(loadedAssetBundles.Keys);
		foreach (string key in keys)
		{
			// For key "12_abc", IndexOf gives 2 and the prefix parses to 12. The entry is unloaded
			// and removed only if 12 is in the given type list.
			if (System.Array.IndexOf(types, int.Parse(key.Substring(0, key.IndexOf('_')))) >= 0)
			{
				loadedAssetBundles[key].Unload(false);
				loadedAssetBundles.Remove(key);
			}
		}
	}
	#endregion
}
