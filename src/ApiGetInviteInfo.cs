/*
 * Fetches the invite campaign and the player's own invite status. Request adds SetUrl and
 * SetResult to the inherited events and waits on ApiRequest. SetResult fills a new
 * ApiGetInviteInfoResult from the "campaign_invite" dictionary and the top-level invite fields,
 * using GetRewardValue for each reward entry, then publishes it in apiResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiGetInviteInfo : ApiController
{
	public ApiGetInviteInfoResult apiResult;

	public IEnumerator Request() {
		OnSetInformation	+= SetUrl;
		OnSetResult			+= SetResult;

		yield return StartCoroutine( ApiRequest() );
	}

	// SetUrl
	private void SetUrl()
	{
		api_type		= "invite/";
		api_name		= "getInfo";
		request_url		= "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	private void SetResult()
	{
		ApiGetInviteInfoResult		result		= new ApiGetInviteInfoResult();
		foreach (DictionaryEntry item in ResultData)
		{
			if( item.Value == null )
				continue;
			switch (item.Key.ToString())
			{
				// Values are written straight into result.campaign_invite and its reward lists, so
				// a new result must already hold them as non-null.
				case "campaign_invite":
					foreach (DictionaryEntry val in item.Value as IDictionary)
					{
						if( val.Value == null )
							continue;

						switch( val.Key.ToString() )
						{
							case "id":					result.campaign_invite.id				= val.Value.ToString();			break;
							case "name":				result.campaign_invite.name				= val.Value.ToString();			break;
							
							case "start_at":			result.campaign_invite.start_at			= val.Value.ToString();			break;
							case "end_at":				result.campaign_invite.end_at			= val.Value.ToString();			break;
							
							case "max_success_count":	result.campaign_invite.max_success_count= val.Value.ToString();			break;
							
							case "rewardList":
								// Each reward must be a dictionary. "rewardList" and
								// "input_rewardList" both go through GetRewardValue but fill
								// separate lists.
								foreach (IDictionary reward in val.Value as IList)
								{
									result.campaign_invite.reward_list.Add(GetRewardValue(reward));
								}
							break;
							case "input_rewardList":
								foreach (IDictionary reward in val.Value as IList)
								{
									result.campaign_invite.input_reward_list.Add(GetRewardValue(reward));
								}
							break;
						}
					}
				break;
				
				// These keys sit at the top level of ResultData, beside "campaign_invite".
				case "invite_code":				result.invite_code					= item.Value.ToString();				break;
				case "invite_success_sount":	result.invite_success_sount			= item.Value.ToString();				break;
				// invited_input is the only field parsed to an int here; non-integer text throws,
				// and apiResult is then not replaced.
				case "invited_input":			result.invited_input				= int.Parse(item.Value.ToString());		break;
			}
		}
		
		apiResult = result;
	}

	/// <summary>
	/// Builds one reward from a dictionary, ignoring unknown keys and null values. Any field the
	/// response omits stays at its default.
	/// </summary>
	private ApiGetInviteInfoResult.RewardList GetRewardValue(IDictionary _reward_list)
	{
		ApiGetInviteInfoResult.RewardList		reward_list			= new ApiGetInviteInfoResult.RewardList();

		foreach (DictionaryEntry item in _reward_list)
		{
			if (item.Value == null)
				continue;

			switch (item.Key.ToString())
			{
				case "id":							reward_list.id						= item.Value.ToString();	break;
				case "campaign_id":					reward_list.campaign_id				= item.Value.ToString();	break;
				case "reward_type":					reward_list.reward_type				= item.Value.ToString();	break;
				case "num":							reward_list.num						= item.Value.ToString();	break;
				case "every_num":					reward_list.every_num				= item.Value.ToString();	break;
				case "reward_id":					reward_list.reward_id				= item.Value.ToString();	break;
				// The nested "reward" dictionary reuses the keys "id" and "reward_id", but here
				// they fill reward_list.reward rather than the outer fields. So
				// {"id":"5","reward":{"id":"9"}} gives id "5" and reward.id "9".
				case "reward":
					foreach (DictionaryEntry val in item.Value as IDictionary)
					{
						if( val.Value == null )
							continue;
						switch( val.Key.ToString() )
						{
							case "id":										reward_list.reward.id	= val.Value.ToString();			break;
							case "reward_id":								reward_list.reward.reward_id	= val.Value.ToString();			break;
							case "object_category":							reward_list.reward.object_category	= val.Value.ToString();			break;
							case "object_id":								reward_list.reward.object_id	= val.Value.ToString();			break;
							case "count":									reward_list.reward.count	= val.Value.ToString();			break;
							case "char_id":									reward_list.reward.char_id	= val.Value.ToString();			break;
						}
					}
					break;
			}
		}

		return reward_list;
	}
}
