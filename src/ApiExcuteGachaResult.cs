/*
 * Holds the parsed output of one gacha draw: the drawn items, the effect settings and an updated
 * character. The constructor allocates all three, so parsers fill them in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ApiExcuteGachaResult
{
    public List<GachaItemData> gacha_result_list;
    public GachaEffect gacha_effect;
    public ApiCharacterBaseData updated_chars;

    public ApiExcuteGachaResult()
    {
        gacha_result_list = new List<GachaItemData>();
        gacha_effect = new GachaEffect();
        updated_chars = new ApiCharacterBaseData();
    }

    public class GachaItemData
    {
        public string object_category;
        public string object_id;
        public string rank;
        public string gacha_type;
        /// <summary>
        /// Public backing field for egg_rarity; writing it directly skips the setter's rule for
        /// "5".
        /// </summary>
        public string _egg_rarity;
        public bool is_new;

        public string egg_rarity
        {
            get
            {
                return _egg_rarity;
            }
            set
            {
                // Only the value "5" is randomized; every other value, null included, is stored as
                // given.
                if (value == "5")
                {
                    // Random.Range with int bounds returns 0 to 9 here, so only 0 and 1 pass. "5"
                    // is kept 2 times in 10 and becomes "4" otherwise.
                    if (UnityEngine.Random.Range(0, 10) < 2)
                    {
                        _egg_rarity = "5";
                    }
                    else
                    {
                        _egg_rarity = "4";
                    }
                }
                else
                {
                    _egg_rarity = value;
                }
            }
        }
    }

    public class GachaEffect
    {
        public string effect_id;
        public string object_id;
        public string background;
        public string wave1;
        public string wave2;
        public string wave3;
        public string water;
        public string comment;
    }
}
