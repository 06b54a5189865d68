/*
 * Positions a banner widget in a horizontal row by its list index, then downloads the banner image
 * from the configured image server and shows it on the attached texture.
 */
using UnityEngine;
using System.Collections;

public class BannerData : MonoBehaviour
{
    public ApiGetInfoContents.Result data;
    public UITexture ui_texture;

    public void Initialize(ApiGetInfoContents.Result _data)
    {
        Vector4 ui_texture_area = base.gameObject.GetComponent<UIWidget>().drawingDimensions;
        data = _data;
        // Each banner is offset by its widget width plus a 20-unit gap, so a 300-wide widget with
        // listId 2 lands at x = 2 * (300 + 20) = 640.
        base.transform.localPosition = new Vector3(_data.listId * (ui_texture_area.z - ui_texture_area.x + 20f), 0, 0);
        StartCoroutine(SetTexture(data.banner_image_path));
    }

    IEnumerator SetTexture (string _banner_image_path)
    {
        string _url = SystemSettingManager.download_image_setting.url + "img/" + _banner_image_path;
        using (WWW www = new WWW(_url)) {
            yield return www;
            if (www.error != null)
                yield break;
            Texture2D _asset_texture_data = (Texture2D)www.texture;
            ui_texture.mainTexture = _asset_texture_data;
        }
        
    }
}
