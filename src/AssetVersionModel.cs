/*
 * Reads asset version rows from the local database: m_asset_version holds the master list and
 * t_asset_version the device state, where asset_status 0 marks not downloaded and 1 downloaded.
 * Queries return either raw Hashtable rows or rows wrapped one per record in
 * TransactionAssetVersion through ToObjectList.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アセットバンドルのバージョン情報を扱うモデル
/// m_asset_version：サーバのマスター　t_asset_version：端末にダウンロードした状態
/// </summary>
public class AssetVersionModel
{
	/// <summary> 指定種別のアセットIDの一覧（マスター） </summary>
	public List<string> GetAssetTypeIdAll (int _asset_type)
	{
		// The asset type is bound to the ? placeholder through this argument list instead of being
		// concatenated into the SQL.
		ArrayList argvs = new ArrayList ();
		argvs.Add (_asset_type);
		List<string> id_list = new List<string> ();
		foreach (Hashtable record in DBTransfer.dbManager.Select ("SELECT asset_id FROM m_asset_version WHERE asset_type = ?;", argvs)) {
			id_list.Add (record ["asset_id"].ToString ());
		}
		return id_list;
	}

	/// <summary> マスターの全アセット </summary>
	public List<TransactionAssetVersion> GetMasterAssetVersionInformationObjectAll ()
	{
		return ToObjectList (DBTransfer.dbManager.Select ("SELECT asset_type, asset_id, asset_version FROM m_asset_version;"));
	}

	/// <summary> 端末の全アセット </summary>
	public List<TransactionAssetVersion> GetTransactionAssetVersionInformationObjectAll ()
	{
		return ToObjectList (DBTransfer.dbManager.Select ("SELECT asset_type, asset_id, asset_version, asset_status FROM t_asset_version;"));
	}

	/// <summary> 端末でダウンロードが終わっていないアセット </summary>
	public List<Hashtable> GetTransactionAssetVersionInformationNotDownloaded ()
	{
		return DBTransfer.dbManager.Select ("SELECT asset_type, asset_id, asset_version FROM t_asset_version WHERE asset_status = 0;");
	}

	/// <summary> 端末でダウンロード済みのアセット数 </summary>
	public int GetTransactionAssetVersionDownloadedCount ()
	{
		// Counts by fetching every matching row and taking the size of the list.
		return DBTransfer.dbManager.Select ("SELECT asset_id FROM t_asset_version WHERE asset_status = 1;").Count;
	}

	List<TransactionAssetVersion> ToObjectList (List<Hashtable> _records)
	{
		List<TransactionAssetVersion> list = new List<TransactionAssetVersion> ();
		// Each record becomes one TransactionAssetVersion in row order; an empty result gives an
		// empty list.
		foreach (Hashtable record in _records) {
			list.Add (new TransactionAssetVersion (record));
		}
		return list;
	}
}
