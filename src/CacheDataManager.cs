/*
 * Clears cached game data so that it is fetched again. It resets the master data timestamp,
 * empties the asset version table in memory and in storage, and unloads asset bundles. By default
 * it then returns to the title scene.
 */
using UnityEngine;
using System.Collections;

public class CacheDataManager : MonoBehaviour
{
    public CacheDataManager()
    {
    }

    public void Clear(bool load_level_flag = true)
    {
        ApplicationModel _application_model = new ApplicationModel();
        Hashtable _application_status_data = _application_model.ApplicationStatus();
        // マスターデータの最終取得日時をクリア
        _application_status_data["master_data_last_updated_at"] = "0000/00/00 00:00:00";
        _application_model.SetApplicationStatus(_application_status_data, true);
        // アセット情報をクリア
        DBTransfer.dbManager.ClearTable("t_asset_version");
        // Writes the now empty table to the storage database so the clearing persists.
        DBTransfer.Save("t_asset_version");
        // ダウンロード済みアセットをクリア
        AssetBundleManager.ClearAllLoadedAssetBundles();
        if (load_level_flag == true) {
            GameManager.CurrentUiStateScene.GotoScene("Title2", true); 
        }
    }
}
