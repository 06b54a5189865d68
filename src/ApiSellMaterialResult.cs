/*
 * Data holders for a material sale reply: sold entries with before and after counts, the price
 * sum, and flattened rows of updated material counts, all kept as strings. The constructor creates
 * both lists so the parser can append directly.
 */
using System.Collections.Generic;

public class ApiSellMaterialResult
{
    public class SellData
    {
        public string before_item_count = null;
        public string after_item_count = null;
        public string material_id = null;
    }

    public class UpdatedItem
    {
        public string object_category = null;
        public string material_id = null;
        public string material_count = null;
    }

    public List<SellData>    sell_data = null;
    public string            sell_price_sum = null;
    public List<UpdatedItem> updated_item = null;

    public ApiSellMaterialResult()
    {
        sell_data = new List<SellData>();
        updated_item = new List<UpdatedItem>();
    }
}
