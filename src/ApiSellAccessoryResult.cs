/*
 * Plain data holders for an accessory sale reply: sold entries, the price sum, the removal flag,
 * the user's remaining accessories with their effects, and the per-category updated item counts.
 * Every value is kept as the string received. The constructor and field initializers create all
 * lists and nested objects, so the parser can append without null checks.
 */
using System.Collections.Generic;

public class ApiSellAccessoryResult
{
    public class SellData
    {
        public string before_item_count = null;
        public string after_item_count = null;
        public string accessory_id = null;
    }

    public class PlayerData
    {
        public string next_lv_exp = null;
        public string lv_exp = null;
        public string tutorial_frag = null;
    }

    public class PlayerAccessory
    {
        public string equipped = null;
        public string num = null;
        public UIAccessoryData data = new UIAccessoryData();
        public List<Effect> effect = new List<Effect>();
    }

    public class Effect
    {
        public string passive_effect_id = null;
        public string effect_type = null;
        public string condition_type = null;
        public string condition_attribute = null;
        public string condition_bad_status = null;
        public string condition_reserve = null;

        public string target_type = null;
        public string target_status = null;
        public string target_bad_status = null;
        public string on_stage_flg = null;
        public string live_eneble_flg = null;

        public string rate = null;
        public string effect_val = null;
        public string effect_val_reserve1 = null;
        public string effect_val_reserve2 = null;
    }

    public class UpdatedItem
    {
        public string category_sum = null;
        public List<Data> list = new List<Data>();
    }

    public class Data
    {
        public string object_category = null;
        public List<Accessory> accessory = new List<Accessory>();
    }

    public class Accessory
    {
        public string id = null;
        public string count = null;
    }

    /// <summary>
    /// sell_data and player_accessory start as null here and are created by the constructor below.
    /// </summary>
    public List<SellData> sell_data = null;
    public string sell_price_sum = null;
    public string char_equip_removed_flg = null;
    public PlayerData player = new PlayerData();
    public List<PlayerAccessory> player_accessory = null;
    public UpdatedItem updated_item = new UpdatedItem();

    public ApiSellAccessoryResult()
    {
        sell_data = new List<SellData>();
        player_accessory = new List<PlayerAccessory>();
    }
}
