/*
 * Downloads the player's characters from char/getUserCharInfo and replaces the local
 * t_player_character table with them. SetResult flattens each character record into a Hashtable.
 * It drops the nested sections and keeps only an accessory id. It collects distinct char_id values
 * into the static CharacterIdList and sets the player's character count from char_cnt. InsertDB
 * then renames the keys through DBMap.MapKeyCharacterData before writing the rows.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetUserCharInfo : ApiController {

	public List<Hashtable> CharacterList;

	/// <summary>
	/// The list is static, so it is shared across instances and cleared at the start of each
	/// SetResult.
	/// </summary>
	public static List<string> CharacterIdList = new List<string>();

	public IEnumerator Request(int error_response_type = 0)
	{
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;
		yield return StartCoroutine(ApiRequest(error_response_type));
	}

	private void SetUrl()
	{
		this.api_type = "char/";
		this.api_name = "getUserCharInfo";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}

	private void SetPostData()
	{
	}

	private void SetResult()
	{
		List<Hashtable> dataList = new List<Hashtable> ();
		CharacterIdList.Clear();

		// The char section is iterated as a dictionary whose values are the character records.
		foreach(DictionaryEntry result_record in (IDictionary)ResultData["char"])
		{
			Hashtable tmp = new Hashtable();

			foreach(DictionaryEntry cell in (IDictionary)result_record.Value)
			{
				if(null == cell.Value)
					continue;
				
				switch(cell.Key.ToString())
				{
					case "atk_range_list":	// 攻撃範囲情報.
					{
						// APIで使用しないので処理を抜ける.
						break;
					}
					case "char_talent":	// 天能情報.
					{
						// APIで使用しないので処理を抜ける.
						break;
					}
					case "char_skill":	// 貢ぎ情報.
					{
						// APIで使用しないので処理を抜ける.
						break;
					}
					case "accessory":	// アクセサリ情報.
					{
						// A non-list accessory value skips straight to the next cell.
						if(null == cell.Value as IList)
							continue;
						
						foreach(IDictionary data in (IList)cell.Value)
						{
							if(null == data)
								continue;
							
							foreach(DictionaryEntry record in data)
							{
								switch(record.Key.ToString())
								{
									case "accessory_id":
									{
										// Because this uses indexer assignment, only the last
										// accessory_id remains when a character has several
										// accessories.
										tmp[record.Key] = record.Value;
										break;
									}
								}
							}
						}
						break;
					}
					case "evolution":	// 進化情報.
					{
						// APIで使用しないので処理を抜ける.
						break;
					}
					case "char_special":	// 特殊情報.
					{
						// APIで使用しないので処理を抜ける.
						break;
					}
					default:
					{
						if (cell.Key.ToString() == "char_id")
						{
							string char_id = cell.Value.ToString();
							// Contains keeps the list free of duplicates; for example, two records
							// with char_id 7 add "7" only once.
							if(! CharacterIdList.Contains(char_id))
							{
								CharacterIdList.Add(char_id);
							}
						}

						tmp.Add(cell.Key, cell.Value);
						break;
					}
				}
			}
			dataList.Add(tmp);
		}

		// int.Parse throws if char_cnt is missing or not an integer.
		GameManager.playerStatus.CharacterNum = int.Parse(ResultData["char_cnt"].ToString());

		CharacterList = dataList;
		InsertDB();
	}

	private void InsertDB()
	{
		DBManager _dbManager = DBTransfer.dbManager;
		_dbManager.ClearTable("t_player_character");

		CharacterModel model = new CharacterModel();
		List<Hashtable> player_character_data_list = 
			new List<Hashtable>(); 
		foreach(Hashtable dataHash in CharacterList)
		{
			Hashtable h = new Hashtable();
			foreach(string key in dataHash.Keys){
				// Keys that DBMap maps to an empty string have no column and are dropped from the
				// row.
				if(string.Empty != DBMap.MapKeyCharacterData(key))
				{
					h.Add(DBMap.MapKeyCharacterData(key), dataHash[key].ToString());
				}
			}
			player_character_data_list.Add(h);
		}

		_dbManager.Insert("t_player_character",player_character_data_list);
	}
}
