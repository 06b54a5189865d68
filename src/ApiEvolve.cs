/*
 * Sends the evolve request for a base character and a material character. SetPostData has to fill
 * request_data first; Request then subscribes SetUrl and SetResult to the controller events and
 * runs ApiRequest.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiEvolve : ApiController
{
    public ApiEvolveResult apiResult;
    public Hashtable EvolvedCharacterInformation;
    public UICharacterBaseData uiCharacterData = new UICharacterBaseData();

    public IEnumerator Request()
    {
        OnSetInformation += this.SetUrl;
        OnSetResult += this.SetResult;

        yield return StartCoroutine(ApiRequest());
    }

    void SetUrl()
    {
        api_type = "char/";
        api_name = "evolve";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    public void SetPostData(string _base_user_character_id, string _material_user_character_id)
    {
        // Order matters: the base id goes first and the material id second, so base "101" and
        // material "205" post ids ["101", "205"].
        List<string> ids = new List<string>();
        ids.Add(_base_user_character_id);
        ids.Add(_material_user_character_id);

        Hashtable _body = new Hashtable();
        _body.Add("ids", ids);
        request_data = ApiDataSerializer(_body);
    }

    void SetResult()
    {

    }

}
