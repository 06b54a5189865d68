/*
 * Requests party data for one or more players. Every party slot is flattened into a row of ids and
 * every slotted character into a character record, and these are written to the deck tables chosen
 * by party_case. Request attaches SetUrl and SetResult and runs the base ApiRequest coroutine with
 * the given error response type. SetResult fills DeckLists and CharacterList and then calls
 * InsertDB, which reads party_case at that moment, so SetCase must be called before the response
 * is handled. SetResult also updates GameManager.playerStatus.ActiveDeckNo.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ApiGetUserParty : ApiController
{
	/// <summary>
	/// Holds one list per top-level entry of the response, each with one Hashtable of ids per party
	/// slot.
	/// </summary>
	public List<List<Hashtable>> DeckLists;
	// パーティに所属するキャラ情報
	public List<Hashtable> CharacterList;

	/// <summary>
	/// Selects the tables InsertDB writes: 1 for t_player_deck, 2 for quest_deck and
	/// t_quest_player_character, 3 for all three. Other values write nothing.
	/// </summary>
	public int party_case = 1;
	
	public ApiGetUserParty(){}
	
	public IEnumerator Request(int error_response_type = 0)
	{
		this.OnSetInformation += this.SetUrl;
		this.OnSetResult += this.SetResult;
		yield return base.StartCoroutine(this.ApiRequest(error_response_type));
	}
	
	private void SetUrl()
	{
		this.api_type = "char/";
		this.api_name = "getUserParty";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	public void SetCase(int _party_case)
	{
		this.party_case = _party_case;
	}
	
	/// <summary>
	/// With no ids given, only the current player's ID is sent. _active_only is passed through
	/// unchanged.
	/// </summary>
	public void SetPostData(List<string> _player_ids = null,int _active_only = 0)
	{
		if(null == _player_ids)
		{
			_player_ids = new List<string>();
			_player_ids.Add(GameManager.playerStatus.ID);
		}
		var hashData = new Hashtable();
		hashData.Add("user_ids",_player_ids);
		hashData.Add("active_only",_active_only);
		
		this.request_data =  this.ApiDataSerializer<Hashtable>(hashData);
	}
	
	public void SetResult()
	{
		var resultDeckLists = new List<List<Hashtable>>();
		var char_list = new List<Hashtable>();
		
		// This is used only for its runtime type. Party and slot values are processed only when
		// they are exactly Dictionary<string,object>, so a Hashtable or any other dictionary type
		// is skipped.
		var dictionarySample = new Dictionary<string,object>();
		
		var dicResultData = (IDictionary)this.ResultData;
		// With no result data, DeckLists and CharacterList become empty lists, and InsertDB still
		// empties the tables chosen by party_case.
		if(null != dicResultData)
		{		
			foreach(DictionaryEntry _party in (IDictionary)this.ResultData)
			{
				var resultDeckList = new List<Hashtable>();
				foreach(DictionaryEntry row_record in (IDictionary)_party.Value)
				{
					if(row_record.Value == null)
						continue;
					
					// 選択中デッキ情報保持
					if("selected_id" == row_record.Key.ToString())
						GameManager.playerStatus.ActiveDeckNo = row_record.Value.ToString();
					
					
					if("party" == row_record.Key.ToString())
					{
						foreach(DictionaryEntry parties in (IDictionary)row_record.Value)
						{
							if(dictionarySample.GetType() == parties.Value.GetType())
							{
								// パーティ番号を取り出し
								var party_id = parties.Key.ToString().Replace("party_",string.Empty);
								// Example: a party key "party_2" gives party_id "2", which MapData
								// later parses into deck_no 2.
								foreach(DictionaryEntry row in (IDictionary)parties.Value)
								{
									var paramData = new Hashtable();
									
									// プレイヤー情報
									var player_id = string.Empty;
									var user_char_id = string.Empty;
				
									// パーティ情報
									var section_id = string.Empty;
									// These stay empty strings when the slot lacks the matching
									// key or has no char entry.
									var position_id = string.Empty;
									
									if(dictionarySample.GetType() == row.Value.GetType())
									{
										foreach(DictionaryEntry _record in (IDictionary)row.Value)
										{
											if("char" == _record.Key.ToString() && _record.Value != null)
											{
												var characterData = new Hashtable();
												foreach(DictionaryEntry charRecord in (IDictionary)_record.Value)
												{
													if(charRecord.Value == null)
														continue;
													// user_id and user_char_id are captured for the slot
													// row and still reach the switch below, so they are
													// also copied into characterData.
													if("user_id" == charRecord.Key.ToString())
														player_id = charRecord.Value.ToString();
													else if("user_char_id" == charRecord.Key.ToString())
														user_char_id = charRecord.Value.ToString();
													switch(charRecord.Key.ToString())
													{
														case "atk_range_list":
															break;
														case "char_talent":
															break;
														case "accessory":
															var _list = charRecord.Value as IList;
															if(null == _list)
																break;
															foreach(IDictionary accessoryList in _list)
															{
																if(null == accessoryList)
																	continue;
																foreach(DictionaryEntry accessory in accessoryList)
																{
																	switch(accessory.Key.ToString())
																	{
																		case "accessory_id":
																			// This is keyed by the accessory key itself, so with
																			// several accessories only the last accessory_id
																			// remains.
																			characterData[accessory.Key] = accessory.Value;
																			break;				
																	}
																}
															}
															break;
														case "evolution":
															break;
														case "char_skill":
															break;
														default:
															characterData.Add(charRecord.Key.ToString(),charRecord.Value);
															break;
								
													}
													
												}
												// Each slotted character is appended, so a character
												// placed in several slots appears once per slot.
												char_list.Add(characterData);
											}
											else if("section_id" == _record.Key.ToString())
											{
												section_id = _record.Value.ToString();
											}
											else if("position_id" == _record.Key.ToString())
											{
												position_id = _record.Value.ToString();
											}
										}
										if(GameManager.GamePlayMode == 2) paramData.Add("user_id",GameManager.playerStatus.ID); //Unoプレイ中の場合はヘルパーキャラの情報が取得出来ないので強制的に放り込む
                                        else paramData.Add("user_id",player_id);
										paramData.Add("user_char_id",user_char_id);
										paramData.Add("party_id",party_id);
										paramData.Add("section_id",section_id);
										paramData.Add("position_id",position_id);
										
										resultDeckList.Add(paramData);
									}
								}
							}
						}
					}
				}
				// A deck list is added even when it holds no slots.
				resultDeckLists.Add(resultDeckList);
			}
		}
		this.DeckLists = resultDeckLists;
		this.CharacterList = char_list;
		// Both lists are replaced before InsertDB runs, so it never writes data from an earlier
		// response.
		this.InsertDB();
	}
	
	private void InsertDB()
	{
		switch(this.party_case)
		{
			case 1:
				this.InsertDBForUI();
				break;
			case 2:
				this.InsertDBForQuest();
				break;
			case 3:
				this.InsertDBForUI();
				this.InsertDBForQuest();
				break;
		}
	}
	
	private void InsertDBForUI()
	{
		var _dbManager = DBTransfer.dbManager;
		// 一旦テーブルを初期化
		_dbManager.ClearTable("t_player_deck");
		
		foreach(var row in this.DeckLists)
		{
			var records = new List<Hashtable>();
			foreach(var _record in row)
			{
				records.Add(this.MapData(_record));
			}
			// Makes one Insert call per top-level entry's deck list.
			_dbManager.Insert("t_player_deck",records);
		}
	}
	
	private void InsertDBForQuest()
	{
		var dbManager = DBTransfer.dbManager;
		// 一旦テーブルを初期化
		dbManager.ClearTable("quest_deck");
		
		foreach(var row in this.DeckLists)
		{
			var records = new List<Hashtable>();
			foreach(var _record in row)
			{
				records.Add(this.MapData(_record));
			}
			dbManager.Insert("quest_deck",records);
		}
		
		// 一旦テーブルを初期化
		dbManager.ClearTable("t_quest_player_character");
		// Each character key goes through DBMap.MapKeyCharacterData and is skipped when that gives
		// an empty string. Its value is stored as a string.
		var characterList = new List<Hashtable>();
		foreach(var characterData in this.CharacterList)
		{
			var record = new Hashtable();
			
			foreach(var key in characterData.Keys)
			{
				if(string.Empty == DBMap.MapKeyCharacterData(key.ToString()))
					continue;
				record.Add(DBMap.MapKeyCharacterData(key.ToString()),characterData[key].ToString());
			}
			characterList.Add(record);
		}
		dbManager.Insert("t_quest_player_character",characterList);
	}
	
	/// <summary>
	/// Turns a slot row into a deck row. party_id and position_id must be integer strings or
	/// int.Parse throws, so a slot without position_id fails here. Example: party_id "2",
	/// position_id "1", section_id "0" give deck_no 2, deck_order 1, leader_flag "0".
	/// </summary>
	private Hashtable MapData(Hashtable _record)
	{
		var record = new Hashtable();
		record.Add("player_id",_record["user_id"].ToString());
		record.Add("deck_no",int.Parse(_record["party_id"].ToString()));
		record.Add("deck_order",int.Parse(_record["position_id"].ToString()));
		record.Add("player_character_id",_record["user_char_id"].ToString());
		record.Add("leader_flag",_record["section_id"].ToString());
		
		return record;
	}
}
