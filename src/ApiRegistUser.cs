/*
 * Registers a new user by name. On success it replaces the local t_player table with a single
 * starting player row for the returned user id. Request wires SetUrl and SetResult into the base
 * ApiRequest coroutine, and SetPostData supplies the name beforehand.
 */
using System.Collections;

/// <summary>
/// APIコントローラークラス：ユーザー新規登録
/// </summary>
public class ApiRegistUser : ApiController
{
	public string playerID;
	
	public ApiRegistUser(){}
	
	/// <summary>
	/// APIコール
	/// </summary>
	public IEnumerator Request()
	{
		this.OnSetInformation += this.SetUrl;
		this.OnSetResult += this.SetResult;
		yield return base.StartCoroutine(this.ApiRequest(0));
	}
	
	/// <summary>
	/// Setter　リクエスト情報
	/// </summary>
	private void SetUrl()
	{
		this.api_type = "tutorial/";
		this.api_name = "registUser";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	/// <summary>
	/// Setter　リクエストパラメータ
	/// </summary>
	public void SetPostData(string name)
	{
		var hashData = new Hashtable();
		hashData.Add("name",name);
		
		this.request_data =  this.ApiDataSerializer<Hashtable>(hashData);
	}
	
	/// <summary>
	/// Setter　レスポンス情報
	/// </summary>
	private void SetResult()
	{
		// A nonzero ErrorStatus leaves playerID and t_player unchanged.
		if(this.ErrorStatus != 0)
			return;
		
		this.playerID = ((IDictionary)this.ResultData)["user_id"].ToString();
		this.MakeTutorialUser();
	}
	
	/// <summary>
	/// Only playerID comes from the server; every other column is a fixed starting value. The row
	/// always has id 1, and the table is emptied before the insert, so t_player ends up holding
	/// only this row.
	/// </summary>
	public void MakeTutorialUser()
	{
		var _userDataHashtable = new Hashtable();
		_userDataHashtable.Add("id",1);
		_userDataHashtable.Add("player_id",this.playerID);
		_userDataHashtable.Add("player_name","《変数エラー》");
		_userDataHashtable.Add("player_lv",1);
		_userDataHashtable.Add("player_exp",0);
		_userDataHashtable.Add("player_gold",220);
		_userDataHashtable.Add("player_gacha_point",0);
		_userDataHashtable.Add("player_karma",7);
		_userDataHashtable.Add("player_max_stamina",7);
		
		DBTransfer.dbManager.ClearTable("t_player");
		// プレイヤデータ登録
		DBTransfer.dbManager.Insert("t_player",_userDataHashtable);
	}
}
