using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SydaBex;

public class QuestScenarioMain : UIStateScene {

	public QuestScenario scenarioMain;
	public GameObject btn_skip;
	public bool scenario_end = false;
	private bool startapi = false;
	
	
	protected override void SetSessionDataScene() {
		staticObject.audioController.StopAllAudio();
		scenarioMain.StartScenario();
	}
	
	protected override void SetSessionDataDebugScene() {
		
	}
	
	protected override void AwakeScene() {
		
	}
	
	protected override void StartScene() {
		
	}
	
	protected override void UpdateScene() {
		
	}
	
	protected override void StateChange(int changedState) {
		
	}
	
	protected override void ButtonAction( GameObject btn ) {
		if( btn.name == "Btn_Skip" ) {
			scenarioMain.scenarioManager.scenario_phase_no = scenarioMain.scenarioManager.phaseCount;
			scenarioMain.scenarioManager.CheckPhase();
		}
		
	}
	
	protected override void PopupAction( string flag, string action) {
		if (flag == "setTutorialStatus_retry") {
			StartCoroutine(SetTutorialState());
		} else if (flag == "getUserInfo_retry") {
			StartCoroutine(GetUserInfo());
		} else if (flag == "getUserCharInfo_retry") {
			StartCoroutine(GetCharInfo());
		} else if (flag == "getUserParty_retry") {
			StartCoroutine(GetDeckInfo());
		} else if (flag == "getInfoContnts_retry") {
			StartCoroutine(GetBannerInfo());
		} else if (flag == "getScenario_retry") {
			ScenarioEnd();
		} else {
			Retry();
		}		
	}
	
	protected override void CloseSessionDataScene(string nextSceneName) {
		GameObject source_g_o, source_se_g_o;
		TweenVolume[] tweenVol_compos;
		source_g_o = staticObject.audioController.audio_source_bgm.gameObject;
		tweenVol_compos = source_g_o.GetComponents<TweenVolume>();
		foreach(TweenVolume tween in tweenVol_compos ) {
			Destroy(tween);
		}
		staticObject.audioController.audio_source_bgm.volume = staticObject.audioController.bgmVolume;
		
		source_se_g_o = staticObject.audioController.audio_source_bgm.gameObject;
		tweenVol_compos = source_se_g_o.GetComponents<TweenVolume>();
		foreach(TweenVolume tween in tweenVol_compos ) {
			Destroy(tween);
		}
		staticObject.audioController.audio_source_se.volume = staticObject.audioController.seVolume;
	}

	public void ScenarioEnd() {
		scenario_end = true;
		if( GameManager.GamePlayMode != 2 )
		{
			if( QuestScenario.scenarioData["scenario_order"].ToString() == 1.ToString() ) {
				if(QuestData.scenarioData.Count == 1){
					StartCoroutine(SetScenarioEnd("QuestMain"));
				}else{
					GotoScene("QuestMain", true);
				}
			}
			else {
				StartCoroutine(SetScenarioEnd("QuestStageSelect"));
			}
		}
		else
		{
			if( !startapi )
				StartCoroutine( ApiEndTutorial() );
		}
		QuestScenario.scenarioData = null;
		ScenarioSpeak.scenario_speak_list.Clear();
	}
	
	private IEnumerator SetScenarioEnd(string nextScene) {
		ApiGetScenario api_get_scenario = gameObject.AddComponent<ApiGetScenario>();
		api_get_scenario.SetPostData(QuestScenario.scenarioData["scenario_list_id"].ToString(), 1);
		yield return StartCoroutine(api_get_scenario.Request(2));
		//if all read : スキップ時
		string type = 1.ToString();
		string function_id = 4.ToString();
		string target_id = GameManager.playerStatus.ActiveQuestNo;
		new ScenarioModel().SetQuestScenarioRead( type, function_id, target_id );
		GotoScene( nextScene, true );
	}

	public void Retry() {
		StopAllCoroutines();
		StartCoroutine(ApiEndTutorial());
	}
	
	private IEnumerator ApiEndTutorial() {
		if(GameManager.GamePlayMode != 2)
		{
			UISprite spr = btn_skip.GetComponent<UISprite>();
			spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, 1);
			btn_skip.SetActive(true);
			yield break;
		}
		else
		{
			startapi = true;
			GameManager.playerStatus = new PlayerStatus();
			
			ApiGetDefName api_get_def_name = gameObject.AddComponent<ApiGetDefName>();
			api_get_def_name.SetPostData(0);
			yield return StartCoroutine(api_get_def_name.Request(2));
			if (api_get_def_name.CheckResponseStatus() == false) yield break;
			
			UIPopupManager.showBackbutton = false;
			ShowPopup(156, "s407_p156_title_decidename", string.Empty);
			while (staticObject.popupManager.showingNum != 156) {
				yield return new WaitForEndOfFrame();
			}
			
			(staticObject.popupManager.showingPopup as TutorialEndPopup).defNames = api_get_def_name.apiResult.list;
			
			while (staticObject.popupManager.showingPopup != null) {
				yield return new WaitForEndOfFrame();
			}
			
			if( GameManager.playerStatus.Name.Length < 2 || GameManager.playerStatus.Name.Length > 8)
			{
				OkDialog("incorrect_user_info", "s101_p95_title_incorrectinput", "s101_p95_msg_incorrectinput", string.Empty);
				yield break;
			}
			
			ApiChangeName api_change_name = gameObject.AddComponent<ApiChangeName>();
			api_change_name.SetPostData(GameManager.playerStatus.Name);
			yield return StartCoroutine(api_change_name.Request(2));
			if (api_change_name.CheckResponseStatus() == false) yield break;
			Destroy(api_change_name);
			
			
			if( gameObject.GetComponent<ApiSetFirstData>() == null )
			{
				ApiSetFirstData _api_set_first_data = gameObject.AddComponent<ApiSetFirstData>();
				List<string> _character_ids = new List<string>();
				TutorialModel tutorial_model = new TutorialModel();
				_character_ids.Add( tutorial_model.GetCharacter( TutorialModel.TUTORIAL_CHARACTER.LEADER ) );
				_character_ids.Add( tutorial_model.GetCharacter( TutorialModel.TUTORIAL_CHARACTER.DEFAULT_1 ) );
				_character_ids.Add( tutorial_model.GetCharacter( TutorialModel.TUTORIAL_CHARACTER.DEFAULT_2 ) );
				_character_ids.Add( tutorial_model.GetCharacter( TutorialModel.TUTORIAL_CHARACTER.QUEST_COMP ) );
				_api_set_first_data.SetPostData( _character_ids );
				yield return StartCoroutine(_api_set_first_data.Request(2));
				if (_api_set_first_data.CheckResponseStatus() == false) yield break;
			}
			else
			{
				ApiSetFirstData _api_set_first_data = gameObject.GetComponent<ApiSetFirstData>();
				yield return StartCoroutine(_api_set_first_data.ApiRetryRequest());
				if ( _api_set_first_data.CheckResponseStatus() == false ) yield break;
			}
	
			if( SystemSettingManager.fox_plug_in_setting.plugin_switch )
			{
			}

			if( SystemSettingManager.google_adwords_plug_in_setting.plugin_switch )
			{
				GoogleAdWordsPlugin gp = new GoogleAdWordsPlugin();
				gp.SendEventTracking( SystemSettingManager.google_adwords_plug_in_setting.tutorial_conversion_id,
					SystemSettingManager.google_adwords_plug_in_setting.tutorial_conversion_label );
			}
			
			yield return StartCoroutine( SetTutorialState() );
			
			if( !GameManager.CheckIgnoreVersion() )
			{
				string api_type = "tutorial/";
				string api_name = "installFrom";
				string request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name ;
				
				Application.OpenURL( request_url + "/?user_id=" + GameManager.playerStatus.ID );
			}
		}
	}
	
	
	private IEnumerator SetTutorialState() {
		if ( gameObject.GetComponent<ApiSetTutorialStatus>() == null ) {
			ApiSetTutorialStatus _api_tutorial_status = gameObject.AddComponent<ApiSetTutorialStatus>();
			_api_tutorial_status.SetPostData( "999" );
			yield return StartCoroutine(_api_tutorial_status.Request(2));
			if ( _api_tutorial_status.CheckResponseStatus() == false ) yield break;
		} else {
			ApiSetTutorialStatus _api_tutorial_status =  gameObject.GetComponent<ApiSetTutorialStatus>();
			yield return StartCoroutine(_api_tutorial_status.ApiRetryRequest());
			if ( _api_tutorial_status.CheckResponseStatus() == false ) yield break;
		}
		GameManager.TutorialState = 999;
		GameManager.GamePlayMode = 1;
		DBTransfer.SetDBManager(2);
		yield return StartCoroutine(GetUserInfo());
	}
	
	private IEnumerator GetUserInfo() {
		
		ApiGetUserInfo _api_get_user_info = gameObject.AddComponent<ApiGetUserInfo>();
		yield return StartCoroutine(_api_get_user_info.Request(2));
		if ( _api_get_user_info.CheckResponseStatus() == false ) yield break;
		Destroy( _api_get_user_info );
		yield return StartCoroutine(GetCharInfo());
		
	}
	
	private IEnumerator GetCharInfo() {
		
		ApiGetUserCharInfo _api_get_user_char_info = gameObject.AddComponent<ApiGetUserCharInfo>();
		yield return StartCoroutine(_api_get_user_char_info.Request(2));
		if ( _api_get_user_char_info.CheckResponseStatus() == false ) yield break;
		Destroy( _api_get_user_char_info );
		yield return StartCoroutine(GetDeckInfo());
		
	}
	
	private IEnumerator GetDeckInfo() {
		
		ApiGetUserParty _api_get_user_party = gameObject.AddComponent<ApiGetUserParty>();
		_api_get_user_party.SetCase( 1 );
		_api_get_user_party.SetPostData( null, 0 );
		yield return StartCoroutine(_api_get_user_party.Request(2));
		if ( _api_get_user_party.CheckResponseStatus() == false ) yield break;
		Destroy( _api_get_user_party );
		yield return StartCoroutine(GetBannerInfo());
		
	}
	
	private IEnumerator GetBannerInfo() {

		ApiGetInfoContents _api_get_info_contents = gameObject.AddComponent<ApiGetInfoContents>();
		_api_get_info_contents.SetPostData(3);
		yield return StartCoroutine(_api_get_info_contents.Request(2));
		if ( _api_get_info_contents.CheckResponseStatus() == false ) yield break;
		
		SessionData.MyPageSceneParam mypageTut = new SessionData.MyPageSceneParam();
		mypageTut.banner_list = _api_get_info_contents.apiResultList;
		SessionManager.SetMyPageSceneParam(mypageTut);
		
		Destroy( _api_get_info_contents );
		GotoScene("MyPage", true);
	}
	
	public void DecideName( string userName)
	{
		GameManager.playerStatus.Name = userName;
		ClosePopup();
	}
	
}
