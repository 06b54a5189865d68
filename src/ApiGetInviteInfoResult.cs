/// <summary>
/// Holds invite details in plain public fields: a nested campaign with two lists of reward entries,
/// each entry carrying one reward item. Counts, ids and times are kept as strings; only
/// invited_input is an int.
/// </summary>
public class ApiGetInviteInfoResult
{
    /// <summary>
    /// Set here so a newly created result already has a campaign object rather than null.
    /// </summary>
    public ApiGetInviteInfoResult.CampaignInvite campaign_invite = new ApiGetInviteInfoResult.CampaignInvite();
    public string invite_code;
    public string invite_success_sount;
    public int invited_input;
    public class RewardList
    {
        public string id;
        public string campaign_id;
        public string reward_type;
        public string num;
        public string every_num;
        public string reward_id;
        /// <summary>
        /// Each entry starts with an empty Reward object.
        /// </summary>
        public RewardList.Reward reward = new RewardList.Reward();
        public class Reward
        {
            public string id;
            public string reward_id;
            public string object_category;
            public string object_id;
            public string count;
            public string char_id;
        }
    }
    public class CampaignInvite
    {
        public string id;
        public string name;
        public string start_at;
        public string end_at;
        public string max_success_count;
        /// <summary>
        /// Both lists start empty, not null.
        /// </summary>
        public System.Collections.Generic.List<ApiGetInviteInfoResult.RewardList> reward_list = new System.Collections.Generic.List<ApiGetInviteInfoResult.RewardList>();
        public System.Collections.Generic.List<ApiGetInviteInfoResult.RewardList> input_reward_list = new System.Collections.Generic.List<ApiGetInviteInfoResult.RewardList>();
    }
}
