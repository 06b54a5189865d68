/*
 * Models the parsed achievement list: total entries with task, goal and progress, and daily
 * entries with task and goal. Field initializers allocate each nested object, so parsers call
 * SetDataByApiResult on them in place. Task and Goal read optional keys through CheckIsData, which
 * returns an empty string for a missing or null value. Goal's core keys and every DropDetail key
 * are read directly and must be present.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ApiGetAchievementListResult
{
    public List<Total> total;
    public List<Daily> daily;

    public ApiGetAchievementListResult()
    {
        total = new List<Total>();
        daily = new List<Daily>();
    }

    public class Total
    {
        /// <summary>
        /// Comes from the key of the total dictionary, not from the task's own sort_order.
        /// </summary>
        public int sort_order;
        public string task_id;
        public string state;
        public string task_order;
        public Task task = new Task();
        public Goal goal = new Goal();
        public Progress progress = new Progress();
    }

    public class Daily
    {
        public string id;
        public string date;
        public string state;
        public string task_id;
        public Goal goal = new Goal();
        public Task task = new Task();
    }

    public class Task
    {
        public string type;
        public string title;
        public string detail;
        public int sort_order;

        public void SetDataByApiResult(IDictionary _item)
        {
            type = CheckIsData(_item, "type");
            title = CheckIsData(_item, "title");
            detail = CheckIsData(_item, "detail");
            // TryParse leaves sort_order at 0 when the key is absent or not an integer, as with ""
            // or "x".
            int.TryParse(CheckIsData(_item, "sort_order"), out sort_order);
        }

        string CheckIsData(IDictionary _data, string _key)
        {
            if (_data.Contains(_key) && _data[_key] != null)
            {
                return _data[_key].ToString();
            }
            return string.Empty;
        }
    }

    public class Goal
    {
        public string val;
        public string title;
        public string detail;
        public string drop_set_id;
        public string gamecenter_achievement_id;
        public string googleplay_achievement_id;
        public List<DropDetail> drop_detail = new List<DropDetail>();

        public void SetDataByApiResult(IDictionary _item)
        {
            // These four keys and drop_detail are required; a missing or null one throws on
            // ToString or during the list loop.
            val = _item["val"].ToString();
            title = _item["title"].ToString();
            detail = _item["detail"].ToString();
            drop_set_id = _item["drop_set_id"].ToString();

            // Entries are appended, so calling SetDataByApiResult twice on one Goal doubles
            // drop_detail.
            foreach (IDictionary data in (IList)_item["drop_detail"])
            {
                DropDetail dropDetail = new DropDetail();
                dropDetail.SetDataApiResult(data);
                drop_detail.Add(dropDetail);
            }
            gamecenter_achievement_id = CheckIsData(_item, "gamecenter_achievement_id");
            googleplay_achievement_id = CheckIsData(_item, "googleplay_achievement_id");
        }

        string CheckIsData(IDictionary _data, string _key)
        {
            if (_data.Contains(_key) && _data[_key] != null)
            {
                return _data[_key].ToString();
            }
            return string.Empty;
        }
    }

    public class DropDetail
    {
        public string name;
        public string description;
        public string object_category;
        public string target_id;
        public string char_lv;
        public string disp_rare_flg;
        public string sum;
        public void SetDataApiResult(IDictionary _item)
        {
            name = _item["name"].ToString();
            description = _item["description"].ToString();
            object_category = _item["object_category"].ToString();
            target_id = _item["target_id"].ToString();
            char_lv = _item["char_lv"].ToString();
            disp_rare_flg = _item["disp_rare_flg"].ToString();
            sum = _item["sum"].ToString();
            // An empty name falls back to a localized label keyed by category, so object_category
            // "3" looks up "Object_Type_3".
            if(name == string.Empty)
            {
                name = Localize.Get("Object_Type_"+ object_category);
            }
            
        }
    }

    public class Progress
    {
        public string base_id;
        public string val;
    }
}
