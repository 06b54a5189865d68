/*
 * Downloads a batch of asset bundles of one type into the Unity cache and records each success as
 * a TransactionAssetVersion. Callers open the list with StartTransaction, run DownloadAssetBundles
 * as a coroutine for each type, then read the updated list back with EndTransaction.
 * download_count is set from outside as the overall total, and downloaded_count carries over
 * between calls, so progress covers the whole run rather than one type. On the first failed
 * request, the coroutine sets the error flag, shows the error popup and stops without calling
 * FinishDownload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 初回・更新時のアセットバンドルのダウンロード (FirstDownload シーン)。
/// ダウンロードして端末にキャッシュし、t_asset_version に書き込むレコード (トランザクション) を更新する
/// </summary>
public class DownloadManager : AssetBundleManager
{
	//! ダウンロードする総数
	public int download_count;
	public UILabel progress_percent;
	public UIProgressBar progress_bar_all;

	private int downloaded_count;
	private List<TransactionAssetVersion> transaction_asset_bundle_list;

	public void StartTransaction(List<TransactionAssetVersion> _transaction_asset_bundle_list)
	{
		// A null list becomes an empty one so SetTransaction can always Find and Add. Resetting
		// downloaded_count restarts progress for the new batch.
		transaction_asset_bundle_list = _transaction_asset_bundle_list ?? new List<TransactionAssetVersion>();
		downloaded_count = 0;
	}

	public List<TransactionAssetVersion> EndTransaction()
	{
		return transaction_asset_bundle_list;
	}

	/// <summary>
	/// 種別のアセットバンドル (ID → バージョン) をまとめてダウンロードし、終わったら OnFinishDownload〜 を呼ぶ
	/// </summary>
	public IEnumerator DownloadAssetBundles(int type, Dictionary<string, int> asset_bundles)
	{
		// Every request is started before any is awaited, so the downloads proceed together and
		// are then checked in order.
		Dictionary<string, WWW> requests = new Dictionary<string, WWW>();
		foreach (KeyValuePair<string, int> asset_bundle in asset_bundles)
		{
			requests.Add(asset_bundle.Key, WWW.LoadFromCacheOrDownload(AssetBundleUrl(type, asset_bundle.Key), asset_bundle.Value));
		}

		foreach (KeyValuePair<string, WWW> request in requests)
		{
			yield return request.Value;
			if (!string.IsNullOrEmpty(request.Value.error))
			{
				Debug.Log("asset bundle download error : " + request.Value.url + " " + request.Value.error);
				GameManager.contentsDownloadErrorFlag = true;
				GameManager.CurrentUiStateScene.ContentsDownloadErrorPopup();
				yield break;
			}
			// Unload(false) frees the bundle's data while keeping the objects already loaded from
			// it; the cached file is not affected.
			request.Value.assetBundle.Unload(false);
			SetTransaction(type, request.Key, asset_bundles[request.Key]);

			downloaded_count++;
			// Progress is capped at 1, and a download_count of 0 shows as full. For example, 3 of
			// 8 gives 0.375, which displays as "37".
			float progress = download_count == 0 ? 1f : Mathf.Min(1f, (float)downloaded_count / download_count);
			progress_bar_all.value = progress;
			progress_percent.text = ((int)(progress * 100)).ToString();
		}

		FinishDownload(type);
	}

	private void SetTransaction(int type, string id, int version)
	{
		// An entry with the same type text and ID is updated in place rather than added twice. In
		// either case it gets the new version and assetStatus 1.
		TransactionAssetVersion transaction = transaction_asset_bundle_list.Find(t => t.assetType == type.ToString() && t.assetId == id);
		if (transaction == null)
		{
			transaction = new TransactionAssetVersion();
			transaction.assetType = type.ToString();
			transaction.assetId = id;
			transaction_asset_bundle_list.Add(transaction);
		}
		transaction.assetVersion = version.ToString();
		transaction.assetStatus = 1;
	}
}
