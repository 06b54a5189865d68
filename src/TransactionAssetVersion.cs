/*
 * Carries one asset version record between a database row and its fields: the constructor reads a
 * Hashtable and GetHashtable writes the fields into a new one.
 */
using System.Collections;

/// <summary>
/// アセットバンドルのバージョン情報（m_asset_version / t_asset_version の1レコード）
/// </summary>
public class TransactionAssetVersion
{
	public string assetType;
	public string assetId;
	public string assetVersion;
	//! ダウンロード状態（0:未ダウンロード 1:ダウンロード済み）
	public int assetStatus;

	public TransactionAssetVersion ()
	{
	}

	public TransactionAssetVersion (Hashtable _record)
	{
		assetType = _record ["asset_type"].ToString ();
		assetId = _record ["asset_id"].ToString ();
		assetVersion = _record ["asset_version"].ToString ();
		// A missing or null asset_status counts as 0; a value that is present must parse as an int
		// or this throws.
		assetStatus = _record.ContainsKey ("asset_status") && _record ["asset_status"] != null ? int.Parse (_record ["asset_status"].ToString ()) : 0;
	}

	/// <summary> t_asset_version に書き込むレコード </summary>
	public Hashtable GetHashtable ()
	{
		Hashtable record = new Hashtable ();
		record ["asset_type"] = assetType;
		record ["asset_id"] = assetId;
		record ["asset_version"] = assetVersion;
		// The status goes in as an int, while the other three values are strings.
		record ["asset_status"] = assetStatus;
		return record;
	}
}
