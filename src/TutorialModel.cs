/*
 * Keeps tutorial progress in local database tables through DBTransfer.dbManager and maps
 * GameManager.TutorialPattern and TutorialState to fixed character IDs, quest IDs and bundled XML
 * API responses. Sub-tutorial phases are stored per scene name in t_tutorial_sub. Main progress
 * lives in t_tutorial_progress, which is seeded with six default rows when it is read empty. Row
 * creation and progress writes replace the whole table with ClearTable followed by Insert, and
 * most writes are then persisted with DBTransfer.Save.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

public class TutorialModel{

	public enum API_TYPE {
		START_QUEST,
		END_QUEST,
		GET_QUEST_LIST,
		GET_GACHA_LIST,
		GET_PARTY_LIST		
	}
	public enum TUTORIAL_CHARACTER{
		DEFAULT_1,
		DEFAULT_2,
		LEADER,
		QUEST_COMP
	}
	
	/// <summary>
	/// Stores a sub-tutorial phase for a scene, defaulting to the loaded level. The UPDATE only
	/// changes an existing row, so the row must already exist; CheckSubTutorialState creates it
	/// with phase 0 when it is missing.
	/// </summary>
	public void SetSubTutorialState(int state, string sceneName = ""){
		if(sceneName == string.Empty){
			sceneName = Application.loadedLevelName;
		}
		// Bind values fill the "?" placeholders in order: the phase first, then the scene name.
		ArrayList bind = new ArrayList();
		bind.Add(state);
		bind.Add(sceneName);
		
		string sql = @"
			UPDATE
				t_tutorial_sub
			SET
				tutorial_phase = ?
			WHERE
				tutorial_scene_name = ?;
		";
		DBTransfer.dbManager.Update(sql, bind);
		DBTransfer.Save("t_tutorial_sub");
		
		// The value is mirrored onto the current UI scene object when one exists, so in-scene
		// checks see it without rereading the table.
		if(GameManager.CurrentUiStateScene != null){
			GameManager.CurrentUiStateScene.subTutorialState = state;
		}
	}

	/// <summary>
	/// Loads every row and matches the scene name in C#, returning the stored phase. If no row
	/// matches, it appends one with phase 0 and id Count+1, then rewrites the table. For example,
	/// with 3 rows and no match, the new row gets id 4 and 0 is returned.
	/// </summary>
	public int CheckSubTutorialState(string sceneName = ""){
		if(sceneName == string.Empty){
			sceneName = Application.loadedLevelName;
		}
		string sql = @"
			SELECT
				*
			FROM
				t_tutorial_sub;
		";		
		List<Hashtable> wkSubTutorialList = DBTransfer.dbManager.Select(sql, null);
		foreach(Hashtable ht in wkSubTutorialList){
			if(ht["tutorial_scene_name"].ToString() == sceneName){
				return int.Parse(ht["tutorial_phase"].ToString());
			}
		}
		Hashtable wkHashtable = new Hashtable();
		wkHashtable.Add("id",wkSubTutorialList.Count + 1);
		wkHashtable.Add("tutorial_scene_name",sceneName);
		wkHashtable.Add("tutorial_phase",0);
		wkSubTutorialList.Add(wkHashtable);
		
		// The table is cleared and the full list, including the new row, is inserted again.
		DBTransfer.dbManager.ClearTable("t_tutorial_sub");
		DBTransfer.dbManager.Insert("t_tutorial_sub", wkSubTutorialList);
		DBTransfer.Save("t_tutorial_sub");
		
		return 0;
	}
		
    /// <summary>
    /// チュートリアルの進行状況を取得する。
    /// </summary>
	public List<Hashtable> GetAllTutorialData()
    {
        //SQL文の作成
        string sql = @"
            SELECT
                t_t_p.tutorial_id,
                t_t_p.tutorial_phase_id,
                t_t_p.tutorial_scene_name,
                t_t_p.phase_end,
                t_t_p.scene_end,
                t_t_p.tutorial_data
            FROM
                t_tutorial_progress t_t_p;
        ";
		//全データを取得する。
		List<Hashtable> wkTutorialList = DBTransfer.dbManager.Select(sql, null);

		//取得したレコードが0件の場合は、新規作成して戻す
		if(wkTutorialList.Count == 0 ){
			// An empty table is seeded with the default rows, so callers never receive an empty
			// list from here.
			return CreateNewTutorialProgress();
		}
		return wkTutorialList;
	}
	
    /// <summary>
    /// 現在のチュートリアルIDの進行状況を取得する。
    /// </summary>
	public Hashtable GetTutorialProgressData(){
		// The row is picked by comparing tutorial_id with GameManager.TutorialState as strings.
		// The method returns null when no row matches.
		List<Hashtable> wkTutorialList = GetAllTutorialData();
		
		//チュートリアルIDから、データを特定する
		foreach(Hashtable data in wkTutorialList){
			if(data["tutorial_id"].ToString() == GameManager.TutorialState.ToString()){
				return data;
			}
		}
		return null;
	}
	
    /// <summary>
    /// チュートリアルの進行情報を上書きする
    /// </summary>
	public void SetTutorialProgress(){
		List<Hashtable> wkTutorialList = GetAllTutorialData();
		
		//GameManager.TutorialStateを上書く
		foreach(Hashtable data in wkTutorialList){
			// Every row gets the same tutorial_phase_id, the current GameManager.TutorialState,
			// not only the row for the current tutorial.
			data["tutorial_phase_id"] = GameManager.TutorialState;
		}
		
		//DBに保存
		DBManager dbManager = DBTransfer.dbManager;
		// The whole table is replaced with the modified list.
		dbManager.ClearTable("t_tutorial_progress");
		dbManager.Insert("t_tutorial_progress", wkTutorialList);
	}
	
    /// <summary>
    /// チュートリアルの進行情報を新規に作成する。
    /// </summary>
	public List<Hashtable> CreateNewTutorialProgress() {
		// Builds six rows with tutorial_id 2 to 7, each starting at phase 1 with phase_end and
		// scene_end set to 1. Two rows share the QuestEnter scene. Only the first row stores the
		// tutorial pattern in tutorial_data.
		List<Hashtable> wkTutorialList = new List<Hashtable>();
		//クエスト先頭
		Hashtable phase11 = new Hashtable();
		phase11.Add("tutorial_id", 2);
		phase11.Add("tutorial_phase_id", 1);
		phase11.Add("tutorial_scene_name", "FirstDownLoad");
		phase11.Add("phase_end", 1);
		phase11.Add("scene_end", 1);
		phase11.Add("tutorial_data", GameManager.TutorialPattern.ToString());
		wkTutorialList.Add(phase11);
		//マイページにて
		Hashtable phase12 = new Hashtable();
		phase12.Add("tutorial_id", 3);
		phase12.Add("tutorial_phase_id", 1);
		phase12.Add("tutorial_scene_name", "MyPage");
		phase12.Add("phase_end", 1);
		phase12.Add("scene_end", 1);
		phase12.Add("tutorial_data", string.Empty);
		wkTutorialList.Add(phase12);
		//ガチャメニューに遷移して
		Hashtable phase13 = new Hashtable();
		phase13.Add("tutorial_id", 4);
		phase13.Add("tutorial_phase_id", 1);
		phase13.Add("tutorial_scene_name", "GachaMenu");
		phase13.Add("phase_end", 1);
		phase13.Add("scene_end", 1);
		phase13.Add("tutorial_data", string.Empty);
		wkTutorialList.Add(phase13);
		//「クエストに挑む」パーティ側
		Hashtable phase21 = new Hashtable();
		phase21.Add("tutorial_id", 5);
		phase21.Add("tutorial_phase_id", 1);
		phase21.Add("tutorial_scene_name", "QuestEnter");
		phase21.Add("phase_end", 1);
		phase21.Add("scene_end", 1);
		phase21.Add("tutorial_data", string.Empty);
		wkTutorialList.Add(phase21);
		//「クエストに挑む」クエスト
		Hashtable phase22 = new Hashtable();
		phase22.Add("tutorial_id", 6);
		phase22.Add("tutorial_phase_id", 1);
		phase22.Add("tutorial_scene_name", "QuestEnter");
		phase22.Add("phase_end", 1);
		phase22.Add("scene_end", 1);
		phase22.Add("tutorial_data", string.Empty);
		wkTutorialList.Add(phase22);
		//クエストシーン
		Hashtable phase23 = new Hashtable();
		phase23.Add("tutorial_id", 7);
		phase23.Add("tutorial_phase_id", 1);
		phase23.Add("tutorial_scene_name", "QuestScenario");
		phase23.Add("phase_end", 1);
		phase23.Add("scene_end", 1);
		phase23.Add("tutorial_data", string.Empty);
		wkTutorialList.Add(phase23);
		
		//DBに保存
		DBManager dbManager = DBTransfer.dbManager;
		dbManager.ClearTable("t_tutorial_progress");
		dbManager.Insert("t_tutorial_progress", wkTutorialList);
		DBTransfer.Save("t_tutorial_progress");

		return wkTutorialList;
	}
	
	/// <summary>
	/// 各チュートリアルのキャラクターを取得する
	/// </summary>
	/// <returns>モンスターID</returns>
	public string GetCharacter(TutorialModel.TUTORIAL_CHARACTER type){
		// Each character type maps TutorialPattern 0 to 4 to a fixed ID. Any other pattern falls
		// back to the pattern-0 ID, and a type with no branch returns an empty string.
		if(type == TutorialModel.TUTORIAL_CHARACTER.LEADER){
			if(GameManager.TutorialPattern == 0){
				return "10020003";
			} else if(GameManager.TutorialPattern == 1){
				return "20020001";
			} else if(GameManager.TutorialPattern == 2){
				return "30020005";
			} else if(GameManager.TutorialPattern == 3){
				return "40020005";
			} else if(GameManager.TutorialPattern == 4){
				return "50020005";
			}
			return "10020003";
		}
		if(type == TutorialModel.TUTORIAL_CHARACTER.DEFAULT_1){
			if(GameManager.TutorialPattern == 0){
				return "40010001";
			} else if(GameManager.TutorialPattern == 1){
				return "50010003";
			} else if(GameManager.TutorialPattern == 2){
				return "10010001";
			} else if(GameManager.TutorialPattern == 3){
				return "20010003";
			} else if(GameManager.TutorialPattern == 4){
				return "30010003";
			}
			return "40010001";
		}
		if(type == TutorialModel.TUTORIAL_CHARACTER.DEFAULT_2){
			if(GameManager.TutorialPattern == 0){
				return "20020005";
			} else if(GameManager.TutorialPattern == 1){
				return "30020004";
			} else if(GameManager.TutorialPattern == 2){
				return "40020002";
			} else if(GameManager.TutorialPattern == 3){
				return "50020001";
			} else if(GameManager.TutorialPattern == 4){
				return "10020002";
			}
			return "20020005";
		}
		if(type == TutorialModel.TUTORIAL_CHARACTER.QUEST_COMP){
			if(GameManager.TutorialPattern == 0){
				return "40010003";
			} else if(GameManager.TutorialPattern == 1){
				return "50010001";
			} else if(GameManager.TutorialPattern == 2){
				return "10010002";
			} else if(GameManager.TutorialPattern == 3){
				return "20010001";
			} else if(GameManager.TutorialPattern == 4){
				return "30010001";
			}
			return "40010003";
		}
		return string.Empty;
	}
	
	/// <summary>
	/// 各チュートリアルの固定APIのXMLファイルを取得する	
	/// </summary>
	/// <returns>The api data.</returns>
	/// <param name="type">Type.</param>
	public string GetApiData(TutorialModel.API_TYPE type){
		// START_QUEST and END_QUEST append the tutorial state and an underscore, and the pattern
		// is appended after that. With state 7 and pattern 2, START_QUEST loads
		// "XmlFiles/Tutorial_ApiStartQuest7_2". Quest and party lists only take the pattern
		// suffix.
		string wkPath = string.Empty;
		if(type == TutorialModel.API_TYPE.START_QUEST){
			wkPath += "XmlFiles/Tutorial_ApiStartQuest" + GameManager.TutorialState + "_";
		} 
		if(type == TutorialModel.API_TYPE.END_QUEST){
			wkPath += "XmlFiles/Tutorial_ApiEndQuest" + GameManager.TutorialState + "_";
		} 
		if(type == TutorialModel.API_TYPE.GET_QUEST_LIST){
			wkPath = "XmlFiles/Tutorial_ApiGetQuestList_";
		} 
		if(type == TutorialModel.API_TYPE.GET_PARTY_LIST){
			wkPath = "XmlFiles/Tutorial_ApiGetUserParty_";
		}
		// This also runs for GET_GACHA_LIST, but the next check replaces the whole path, so the
		// gacha file has no pattern suffix.
		wkPath += GameManager.TutorialPattern.ToString();

		if(type == TutorialModel.API_TYPE.GET_GACHA_LIST){
			wkPath = "XmlFiles/Tutorial_ApiGetGachaList";
		}
		// Resources.Load takes the path without a file extension, relative to a Resources folder.
		TextAsset api = (TextAsset)Resources.Load(wkPath, typeof(TextAsset)); 
		return api.text;
	}
		
	/// <summary>
	/// 各チュートリアルのクエストIDを返す
	/// ※チュートリアルのクエストIDは固定値のため、XMLファイルを読む処理を省いている
	/// </summary>
	public string GetQuestId(){
		// The pattern selects the quest ID directly. Patterns outside 0 to 4 fall back to the
		// pattern-0 ID.
		if(GameManager.TutorialPattern == 0){
			return "900011";
		} else if(GameManager.TutorialPattern == 1){
			return "900012";
		} else if(GameManager.TutorialPattern == 2){
			return "900013";
		} else if(GameManager.TutorialPattern == 3){
			return "900014";
		} else if(GameManager.TutorialPattern == 4){
			return "900015";
		}
		return "900011";
	}
}
