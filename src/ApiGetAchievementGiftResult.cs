/*
 * Holds gift entries, each with category, target id, count, character level, name and description
 * as strings. The data list is allocated empty on construction.
 */
using System.Collections.Generic;
using UnityEngine;

public class ApiGetAchievementGiftResult
{
    public List<Data> data;

    public ApiGetAchievementGiftResult()
    {
        data = new List<Data>();
    }

    public class Data
    {
        public string object_category;
        public string target_id;
        public string count;
        public string char_lv;
        public string name;
        public string description;
    }
}
