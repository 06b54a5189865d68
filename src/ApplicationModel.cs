/*
 * Reads and writes the one-row application status table and the one-row application setting table
 * through a DBManager. Getters select the first row by id; setters update the column in every row
 * and then persist the table through DBTransfer.Save, but only when save_flag is set. The
 * parameterless constructor works on DBTransfer.dbManager and saves. The other constructor works
 * on the manager it is given and never saves. Status values are stored as strings and parsed back,
 * and anything unreadable becomes 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アプリケーションの設定（t_application_setting）と状態（t_application_status）を扱うモデル
/// </summary>
public class ApplicationModel
{
	DBManager db_manager;
	//! メモリ上DBを使う場合は変更をストレージ上DBにも保存する
	bool save_flag;

	public ApplicationModel ()
	{
		db_manager = DBTransfer.dbManager;
		save_flag = true;
	}

	public ApplicationModel (DBManager _db_manager)
	{
		db_manager = _db_manager;
		save_flag = false;
	}

	void Save (string _table_name)
	{
		if (save_flag) {
			DBTransfer.Save (_table_name);
		}
	}

	#region t_application_status

	/// <summary> アプリケーション状態の初期レコードを作成する </summary>
	public void InitializeApplicationStatus ()
	{
		// Clearing first leaves exactly one row, with id 1. Calling this again replaces that row
		// and generates a new GUID.
		db_manager.ClearTable ("t_application_status");
		Hashtable record = new Hashtable ();
		record ["id"] = 1;
		record ["table_version"] = string.Empty;
		record ["universally_unique_identifier"] = Guid.NewGuid ().ToString ();
		record ["game_start_status"] = "0";
		record ["multi_device_register_type"] = "0";
		record ["confirm_user_policy_status"] = "0";
		record ["confirm_prologue_status"] = "0";
		record ["application_utc_time_stamp"] = Utils.CurrentUnixTime ().ToString ();
		record ["master_data_last_updated_at"] = "0000/00/00 00:00:00";
		db_manager.Insert ("t_application_status", record);
		Save ("t_application_status");
	}

	/// <summary> アプリケーション状態のレコード </summary>
	public Hashtable ApplicationStatus ()
	{
		List<Hashtable> records = db_manager.Select ("SELECT * FROM t_application_status ORDER BY id LIMIT 1;");
		// With no row this returns an empty Hashtable, so GetStatus yields an empty string and
		// GetStatusInt yields 0.
		return records.Count > 0 ? records [0] : new Hashtable ();
	}

	/// <summary> アプリケーション状態のレコードを書き換える </summary>
	public void SetApplicationStatus (Hashtable _application_status, bool _save_flag = false)
	{
		// Replaces the whole row. By default nothing is persisted; persisting needs both
		// _save_flag and the instance's save_flag.
		db_manager.ClearTable ("t_application_status");
		db_manager.Insert ("t_application_status", _application_status);
		if (_save_flag) {
			Save ("t_application_status");
		}
	}

	string GetStatus (string _column)
	{
		// A missing column or a null value becomes string.Empty rather than throwing.
		object value = ApplicationStatus () [_column];
		return value == null ? string.Empty : value.ToString ();
	}

	int GetStatusInt (string _column)
	{
		int value;
		// For example, "1" gives 1, while "abc" or a missing row gives 0.
		return int.TryParse (GetStatus (_column), out value) ? value : 0;
	}

	void SetStatus (string _column, object _value, bool _save_flag = true)
	{
		ArrayList argvs = new ArrayList ();
		argvs.Add (_value);
		// _column is inserted as text and only the value is bound, so callers pass the fixed
		// column names used in this class.
		db_manager.Update ("UPDATE t_application_status SET " + _column + " = ?;", argvs);
		if (_save_flag) {
			Save ("t_application_status");
		}
	}

	public string GetTableVersion ()
	{
		return GetStatus ("table_version");
	}

	public void UpdateTableVersion (string _table_version)
	{
		SetStatus ("table_version", _table_version);
	}

	public string GetUniversallyUniqueIdentifier ()
	{
		return GetStatus ("universally_unique_identifier");
	}

	/// <summary> マスターデータの最終更新日時（サーバの master_update_time） </summary>
	public string GetClientMasterUpdatedAt ()
	{
		// Reads the same column as GetMasterDataLastUpdatedAt.
		return GetStatus ("master_data_last_updated_at");
	}

	/// <summary> マスターデータの最終更新日時を設定する（保存はマスター取得後にまとめて行う） </summary>
	public void SetClientMasterUpdatedAt (string _updated_at)
	{
		SetStatus ("master_data_last_updated_at", _updated_at, false);
	}

	public string GetMasterDataLastUpdatedAt ()
	{
		return GetStatus ("master_data_last_updated_at");
	}

	/// <summary> 利用規約の同意状態（0:未同意 1:同意済み） </summary>
	public int GetConfirmUserPolicy ()
	{
		return GetStatusInt ("confirm_user_policy_status");
	}

	public void SetConfirmUserPolicy ()
	{
		SetStatus ("confirm_user_policy_status", "1");
	}

	/// <summary> ゲーム開始状態（APPLICATION_GAMESTART_STATUS） </summary>
	public int GetGameStartStatus ()
	{
		return GetStatusInt ("game_start_status");
	}

	public void SetGameStartStatus (int _game_start_status)
	{
		SetStatus ("game_start_status", _game_start_status.ToString ());
	}

	/// <summary> プロローグ閲覧状態（APPLICATION_PROLOGUE_STATE） </summary>
	public int GetPrologueState ()
	{
		return GetStatusInt ("confirm_prologue_status");
	}

	public void SetPrologueState ()
	{
		SetStatus ("confirm_prologue_status", APPLICATION_PROLOGUE_STATE.TRUE.ToString ());
	}

	/// <summary> 複数端末の登録種別（0:未登録 1:親端末 2:子端末） </summary>
	public int GetMultiDeviceRegisterType ()
	{
		return GetStatusInt ("multi_device_register_type");
	}

	public void SetMultiDeviceRegisterTYPE (int _register_type)
	{
		SetStatus ("multi_device_register_type", _register_type.ToString ());
		// Also copies the value to GameManager, so the in-memory register type matches the stored
		// one.
		GameManager.MultiDeviceRegisterType = _register_type;
	}

	/// <summary> 複数端末の登録を解除する </summary>
	public void ResetMultiDeviceSetting ()
	{
		SetMultiDeviceRegisterTYPE (MULTI_DEVICE_REGISTER_TYPE.NONE);
	}

	#endregion

	#region t_application_setting

	/// <summary> アプリケーション設定の初期レコードを作成する（BGM 0.5、SE 0.8、プッシュ通知 1） </summary>
	public void InitializeApplicationSetting ()
	{
		db_manager.ClearTable ("t_application_setting");
		Hashtable record = new Hashtable ();
		record ["id"] = 1;
		record ["bgm_setting"] = "0.5";
		record ["se_setting"] = "0.8";
		record ["push_setting"] = "1";
		db_manager.Insert ("t_application_setting", record);
		Save ("t_application_setting");
	}

	/// <summary> bgm_setting / se_setting / push_setting </summary>
	public Hashtable GetApplicationSetting ()
	{
		List<Hashtable> records = db_manager.Select ("SELECT bgm_setting, se_setting, push_setting FROM t_application_setting ORDER BY id LIMIT 1;");
		// Expects a row to exist, so InitializeApplicationSetting must have run first. Unlike
		// ApplicationStatus, an empty table has no fallback here and indexing throws.
		return records [0];
	}

	void SetSetting (string _column, string _value)
	{
		ArrayList argvs = new ArrayList ();
		argvs.Add (_value);
		db_manager.Update ("UPDATE t_application_setting SET " + _column + " = ?;", argvs);
		// Every setting change is persisted at once (subject to save_flag); SetStatus instead lets
		// the caller defer persisting.
		Save ("t_application_setting");
	}

	public void SetBgmVolume (float _volume)
	{
		// InvariantCulture keeps a dot as the decimal mark, so 0.5f is stored as "0.5" whatever
		// the device locale is.
		SetSetting ("bgm_setting", _volume.ToString (System.Globalization.CultureInfo.InvariantCulture));
	}

	public void SetSeVolume (float _volume)
	{
		SetSetting ("se_setting", _volume.ToString (System.Globalization.CultureInfo.InvariantCulture));
	}

	public void SetPushSetting (int _push_setting)
	{
		SetSetting ("push_setting", _push_setting.ToString ());
	}

	#endregion
}
