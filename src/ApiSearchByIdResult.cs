/*
 * Holds a searched user's profile, extending UIProfileData with friend-relation flags, the
 * remaining request count and the user's active party. The constructor creates the ActiveParty up
 * front, so the parser in ApiSearchById can fill it directly. ActiveParty.SetDataByApiResult reads
 * a two-level dictionary. In it, party_id and cost_sum become fields, and every other key is taken
 * as one party member. Each member's section, position and character data go into a new PartyData
 * added to selected.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// API検索結果クラス
/// </summary>
public class ApiSearchByIdResult : UIProfileData
{
    /// <summary>
    /// The flag fields keep the server's values as strings such as "0" or "1" rather than bools, so
    /// callers compare text.
    /// </summary>
    public string is_friend;															//フレンド状態			0:フレンドじゃない		1:フレンド	
    public string is_request;															//リクエスト中フラグ	0:フレンドじゃない		1:リクエスト中							
    public string is_requested;															//申請された状態		0:フレンドじゃない		1:申請されている								
    public string can_request_cnt;														//残りフレンド申請可能件数
    public ActiveParty active_party;													//アクティブパーティー情報					

	//-------------------------------------------------------------------

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ApiSearchByIdResult()
	{
	    active_party = new ActiveParty();
	}

	//-------------------------------------------------------------------
	/// <summary>
	/// アクティブパーティー
	/// </summary>
    public class ActiveParty					
	{
	    public string party_id;														//クリア済みのストーリーパーティーID						
	    public string cost_sum;														//コストの合計値		
	    /// <summary>
	    /// selected is created with the instance and only ever appended to, so calling
	    /// SetDataByApiResult twice on one ActiveParty adds the members twice.
	    /// </summary>
	    public List<PartyData> selected = new List<PartyData>();					//編成済みのキャラクター情報のリスト

        public ActiveParty()
		{
		}
 
        public void SetDataByApiResult(IDictionary _item)
        {
			// The outer loop ignores its own keys and treats each value as a dictionary. Every
			// entry inside it is then sorted by key below.
			foreach (DictionaryEntry pair in _item)
			{
	            foreach (DictionaryEntry item in (IDictionary)pair.Value)
	            {
	                if (item.Value == null)
	                {
	                    continue;

	                }
	                switch (item.Key.ToString())
		            {
			            case "party_id":
			                {
			                    party_id = item.Value.ToString();
			                    break;
			                }
			            case "cost_sum":
			                {
			                    cost_sum = item.Value.ToString();
			                    break;
			                }
			            // Any key other than party_id and cost_sum counts as a member slot, and
			            // its value is read as a dictionary of section_id, position_id and char. A
			            // slot whose inner keys are all unknown still adds an empty PartyData.
			            default:
			                {
			                    var party_data = new PartyData();
			                	foreach (DictionaryEntry esp_data in item.Value as IDictionary)
			                    {
		                    	    if (esp_data.Value == null)
                                    {
                                        continue;
                                    }
                                    switch (esp_data.Key.ToString())
                                    {
                                        case "section_id":
                                            {
                                                party_data.section_id = esp_data.Value.ToString();
                                            	break;
                                        	}
                                         case "position_id":
                                            {
                                                party_data.position_id = esp_data.Value.ToString();
                                            	break;
                                        	}
                                        case "char":
                                            {
                                                // The character data is parsed by the
                                                // ApiCharacterBaseData that each new PartyData
                                                // creates for itself.
                                                party_data.info.SetDataByApiResult(esp_data.Value as IDictionary);
                                                break;
                                            }
                                 	}
                            	}
				                selected.Add (party_data);
                        		break;
                    		}
		            }
        		}
			}
        }
	}

	//-------------------------------------------------------------------
	/// <summary>
	/// パーティー情報
	/// </summary>
    public class PartyData					
	{
		public string section_id;												//フレンドが登録しているパーティーのセクションID	
	    public string position_id;												//フレンドが登録しているパーティーのポジションID
		/// <summary>
		/// info is created per instance, so the parser can fill it without a null check.
		/// </summary>
		public ApiCharacterBaseData info = new ApiCharacterBaseData();			//キャラクターの情報

        public PartyData()
		{
		}
	}
}
