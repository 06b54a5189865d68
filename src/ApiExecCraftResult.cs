/*
 * Holds the parsed craft reply: the total gold as a string, one before/after count record per
 * source item in src_info, and a player block. The constructor allocates src_info and player, so
 * neither is null after construction.
 */
using UnityEngine;
using System.Collections.Generic;

public class ApiExecCraftResult {
    public string gold_sum;
    public List<CraftInfomation> src_info;
    public PlayerData player;

    public ApiExecCraftResult() {
        src_info = new List<CraftInfomation>();
        player = new PlayerData();
    }

	public class CraftInfomation {
		public string before_item_count;
		public string after_item_count;
		public string object_category;
		public string id;
	}

    public class PlayerData {
        public string next_lv_exp;
        public string lv_exp;
        public string tutorial_frag;
    }
}
