/*
 * Requests the area list for one world and reshapes each returned area into a Hashtable, renaming
 * big_map_id to world_id and small_map_id to area_id. The finished list replaces AreaList only
 * after every area has been copied.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetAreaList : ApiController
{
    public List<Hashtable> AreaList;

    string arg_name_world_id = "big_map_id";

    public IEnumerator Request()
    {
        OnSetInformation += this.SetUrl;
        OnSetResult += this.SetResult;
        yield return StartCoroutine(ApiRequest());
    }

    void SetUrl()
    {
        api_type = "quest/";
        api_name = "getSmallMapList";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    /// <summary>
    /// POSTデータのセット
    /// </summary>
    /// <param name="_world_id"></param>
    public void SetPostData(string _world_id)
    {
        // An empty id returns without touching request_data, so any earlier body stays in place; a
        // null id passes this check.
        if (string.Empty == _world_id)
        {
            return;
        }

        Hashtable _body = new Hashtable();
        _body.Add(arg_name_world_id, _world_id);
        request_data = ApiDataSerializer(_body);
    }

    void SetResult()
    {
        List<Hashtable> _areaList = new List<Hashtable>();

        // The response must hold a smallMapList list. Keys with null values are left out of each
        // area's table.
        foreach (IDictionary _data in (IList)ResultData["smallMapList"])
        {
            Hashtable _dataTable = new Hashtable();
            foreach (DictionaryEntry _response in _data)
            {
                if (null == _response.Value)
                {
                    continue;
                }

                // For example, {big_map_id: 1, small_map_id: 4, name: "x"} becomes {world_id: 1,
                // area_id: 4, name: "x"}. Hashtable.Add throws on a duplicate key, so an area that
                // also carries a world_id or area_id key fails.
                switch (_response.Key.ToString())
                {
                    case "big_map_id":
                        _dataTable.Add("world_id", _response.Value);
                        break;

                    case "small_map_id":
                        _dataTable.Add("area_id", _response.Value);
                        break;

                    default:
                        _dataTable.Add(_response.Key, _response.Value);
                        break;
                }
            }
            _areaList.Add(_dataTable);
        }

        AreaList = _areaList;
    }
}
