/*
 * Runs one player's side of a quest. It registers itself with the quest and team managers, holds
 * that player's characters and a play stopwatch, and wires the local player's character buttons.
 * It also drives evolution, where two characters merge into a temporary evolved character.
 * OnSwipeEnd checks a pair against questManager.enableList, EvolutionActionStart reserves the pair
 * and waits for contact, and SandboxMain is then asked to execute. EvolutionExecute hides the pair
 * and spawns the evolved character, CheckEvolutionEndCoroutine counts its time on the field, and
 * EvolutionEnd wakes the pair and removes the evolved one. Each pair is kept as an
 * EvolutionInformation whose id is used as its index in EvolutionInformationList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using Debug=UnityEngine.Debug;


public class PlayerManager : MonoBehaviour {

	public	QuestManager				questManager;
	public	TeamManager					teamManager;
	public	QuestAnimationManager		animationManager;
	public	PlayerData					playerData;

	/// <summary>
	/// Runs only between status 3 and the pause and stop statuses, and is reset at status 8; see
	/// SetPlayerStatus.
	/// </summary>
	public	Stopwatch					sw_player								= new System.Diagnostics.Stopwatch();

	/// <summary>
	/// This player's own characters, filled through ApplyCharacterManager. The query helpers
	/// further down read questManager.characterManagerList instead, which holds every player's
	/// characters.
	/// </summary>
	public	List<CharacterManager>		characterManagerList					= new List<CharacterManager>();
	/// <summary>
	/// Evolutions this manager takes part in, looked up by position with the id stored in each
	/// entry, so entries must only ever be appended.
	/// </summary>
	public	List<EvolutionInformation>	EvolutionInformationList				= new List<EvolutionInformation>();
	public	string						TeamId { get; private set; }

	/// <summary>
	/// Last value passed to SetPlayerStatus, stored even when no handler matched it.
	/// </summary>
	public	int							playerStatus;
	/// <summary>
	/// Read by CorrectTransformForMultiQuest on other players' managers; a disconnected remote
	/// player's characters get their transforms sent by the master client.
	/// </summary>
	[HideInInspector] public bool		isConnect								= true;
	public	GameObject					go_evolution_line_src;
	public	GameObject					go_evolution_line;
	private CharacterButton[]			characterButtons;
	private CharacterManager			selectedCharacterManager;
	private EvolutionWebLine[]			lines;
	private	BattleUIMain				ui;

	/// <summary>
	/// Compares the logged-in player's ID with this manager's player, so playerData must already be
	/// set by Initialize; before that this getter dereferences null.
	/// </summary>
	public	bool						isPlayer								{ 
																					get { 
																						return GameManager.playerStatus.ID == playerData.PlayerID;
																					} 
																				}
	public	bool						initialized_flag;
	public	int							TotalHP;

	[HideInInspector]	public bool			evolutionCutin						= false;

	private	float						consumption_evolution_tension;
	/// <summary>
	/// The setter scales its input by 1000 before storing it. For example, setting 0.3 stores 300,
	/// and that scaled value is what the tension checks and the deduction in
	/// CreateEvolutionCharacter use.
	/// </summary>
	public	float						ConsumptionEvolutionTension 			{ 
																					set{ 
																						float tension_amount = 1000 * value;
																						consumption_evolution_tension = tension_amount;
																					} 
																					get{ 
																						return consumption_evolution_tension;
																					}
																				}

	public	SkillManager				skillManager;
	public	Tension						tensionManager;

	[HideInInspector] public bool		isFriend;

	/// <summary>
	/// Accumulates fixed-step time for the roughly once-per-second transform sync in
	/// CorrectTransformForMultiQuest.
	/// </summary>
	private	float						time;

	//*************
	//**INIT
	//*************

	private void Awake(){
		// Each PlayerManager gets its own SkillManager and Tension component on its GameObject;
		// Initialize later hands them the quest manager and this manager.
		ui				= FindObjectOfType<BattleUIMain>();
		animationManager = FindObjectOfType<QuestAnimationManager>();
		skillManager 	= this.gameObject.AddComponent<SkillManager>();
		tensionManager 	= this.gameObject.AddComponent<Tension>();
	}

	public void Initialize(QuestManager _quest_manager, TeamManager _team_manager, Hashtable _player_data){

		// Repeated calls are ignored, so re-registering with the quest and team managers cannot
		// happen twice.
		if(initialized_flag)	return;
		// Must come before SetCharacterButton, because that method calls isPlayer, which reads the
		// playerData created here.
		SetPlayerManager(_quest_manager, _team_manager, _player_data);
		SetCharacterButton();
		initialized_flag = true;

		skillManager.Init(_quest_manager, this);
		tensionManager.Initialize(_quest_manager, this);

	}

	private void SetPlayerManager(QuestManager _quest_manager, TeamManager _team_manager, Hashtable _player_data){
		questManager = _quest_manager;
		questManager.ApplyPlayerManager(this);

		teamManager = _team_manager;
		teamManager.ApplyPlayerManager(this);

		playerData = new PlayerData();
		playerData.SetPlayerData(_player_data);

	}

	public void ApplyCharacterManager(CharacterManager _character_manager){

		characterManagerList.Add(_character_manager);

	}

	//*************
	//**STATUS
	//*************

	public void SetPlayerStatus(int _player_status){

		// Dispatches on the numeric status; the labels come from the case comments. Status 0 has
		// an empty case, and values outside 0–8 match nothing but are still stored below.
		switch(_player_status){
		case(0):{
				break;
			}
		case(2):{
				//READY
				PlayerReady();
				break;
			}
		case(1):{
				//STANDBY
				PlayerStandby();
				break;
			}
		case(3):{
				//START
				PlayerStart();
				break;
			}
		case(4):{
				//PLAY
				PlayerPlay();
				break;
			}
		case(5):{
				//PAUSE
				PlayerPause();
				break;
			}
		case(6):{
				//STOP
				PlayerStop();
				break;
			}
		case(7):{
				//RESULT
				PlayerResult();
				break;
			}
		case(8):{
				//END
				PlayerEnd();
				break;
			}

		}

		playerStatus = _player_status;

	}

	private void PlayerReady(){

	}

	private void PlayerStandby(){
		
	}

	private void PlayerStart(){

		sw_player.Start();

		// In play mode 1 only the local player's manager copies the UI friend flag and every other
		// manager is not a friend. In other modes the flag comes from FriendUtils by player ID.
		if(QuestData.QuestPlayMode == 1){
			isFriend		= isPlayer ? ui.isFriend : false;
		}else{
			isFriend		= FriendUtils.isFriend(playerData.PlayerID);
		}

	}

	private void PlayerPlay(){
		// Resuming from pause reaches status 4 with the watch stopped, so it restarts; a watch
		// already running from status 3 is left alone.
		if(!sw_player.IsRunning){
			sw_player.Start();
		}

	}

	private void PlayerPause(){

		sw_player.Stop();

	}

	private void PlayerStop(){

		sw_player.Stop();

	}

	private void PlayerResult(){

	}

	private void PlayerEnd(){
		
		sw_player.Reset();

	}

	//*************
	//**Utility
	//*************

	public int GetTotalHP(){

		// Zero means not yet computed, so the sum is cached on first call. For example, HPs 100,
		// 200 and 300 give 600, which is returned from then on. If the sum itself is 0 it is
		// recomputed on each call, and characters added after caching are not counted.
		if(TotalHP == 0){
			List<	int		>	HPs	= (from cm	in	characterManagerList	select	cm.characterData.CharacterHP					).ToList();
			int	totalHP			= 0;
			foreach(int cHP in HPs){
				totalHP				+= cHP;
			}

			TotalHP	= totalHP;
		}

		return	TotalHP;

	}

	//*************
	//**CharacterButton
	//*************

	public void SetCharacterButton(){
		// Only the local player's manager owns UI buttons; other managers keep characterButtons
		// null, and UpdateCharacterButtons also returns early for them.
		if(!isPlayer)	return;

		// Five buttons are used normally and six in play mode 1; ui.characterButtons must hold at
		// least that many or the copy loop throws.
		int	loop_num	= 5;

		if(QuestData.QuestPlayMode == 1){
			loop_num	= 6;
		}

		characterButtons	= new CharacterButton[loop_num];
		for(int i = 0 ; i < loop_num ; i++){
			characterButtons[i]	= ui.characterButtons[i];
		}

		foreach(CharacterButton c_b in characterButtons){
			c_b.eventTarget	= this;
		}
	}

	private CharacterManager GetSingleSelectedCharacterManager(){
		// Picks characters whose select status is 1 and returns one only when exactly one is
		// selected; zero or several give null.
		IEnumerable<	CharacterManager	>	selected_character_managers	= from	_character_manager	in characterManagerList where 1 == _character_manager.characterData.CharacterSelectStatus select _character_manager;
		return	(selected_character_managers.Count() == 1) ? selected_character_managers.SingleOrDefault() : null;
	}

	private void FixedUpdate(){
		CorrectTransformForMultiQuest();
	}

	private void CorrectTransformForMultiQuest(){

		if(!isPlayer)								return;
		// Runs only on the local player's manager, only in play mode 2, and only on the Photon
		// master client.
		if(QuestData.QuestPlayMode != 2)			return;
		if(!PhotonNetwork.isMasterClient)	return;

		// Fires once accumulated time passes 1, then keeps the remainder. For example, with a 0.02
		// fixed step it fires after the 51st step at about 1.02 and carries 0.02 forward.
		time	+= Time.fixedDeltaTime;
		if(1 < time){
			time--;
			// Synced characters are the active enemies plus every character of a remote player
			// whose isConnect is false, so the master keeps those positions in step for others.
			List<CharacterManager>	cm_list	= GetActiveEnemyCharacters();

			foreach(PlayerManager pm in questManager.playerManagerList){
				if(!pm.isConnect && !pm.isPlayer){
					foreach(CharacterManager cm in pm.characterManagerList)
					cm_list.Add(cm);
				}
			}

			foreach(CharacterManager cm in cm_list){
				cm.photonView.RPC(	"PhotonCorrectTransform"	,	PhotonTargets.Others						,
									cm.transform.position		,	cm.transform.rotation						,
									cm.characterData.CharacterAnimationStatus										);
			}
		}
	}

	public void UpdateCharacterButtons(){

		if(!isPlayer)	return;

		// Button index maps to deck order as follows: indexes 0–3 take deck orders 1–4, index 4
		// takes deck order 6, and the index equal to ui.subDeckOrder takes deck order 5.
		for(int i = 0 ; i < characterButtons.Length ; i++){
			characterButtons[i].reloaded = false;

			CharacterManager character_manager = null;

			foreach(CharacterManager c_m in characterManagerList){

				if(c_m.characterData.DeckOrder == i + 1			&&	4 != i	&&	5 != i){
					// Once an active match is held it is kept. While the held match is inactive,
					// each later match replaces it, so an active evolved character can take the
					// button over from its sleeping original.
					if(null == character_manager || !character_manager.characterData.ActiveFlag)character_manager = c_m;
				}

				if(c_m.characterData.DeckOrder == 6				&&	4 == i){
					if(null == character_manager || !character_manager.characterData.ActiveFlag)character_manager = c_m;
				}

				if(c_m.characterData.DeckOrder == 5				&&	i == ui.subDeckOrder){
					if(null == character_manager || !character_manager.characterData.ActiveFlag)character_manager = c_m;
				}

			}

			// A null character_manager is passed when no character fits the slot.
			characterButtons[i].ReloadData(character_manager, false);
		}	

	}

	//*************
	//**ENABLE
	//*************

	private IEnumerable<CharacterManager> GetEnableCharacters(){
		// Alive and not currently asleep inside an evolution.
		return	from cm	in characterManagerList where cm.characterData.SubsistenceFlag && !cm.characterData.OnEvolutionFlag		select cm;
	}

	private IEnumerable<CharacterManager> GetNonEvolutionCharacters(){
		return 	from cm	in characterManagerList where cm.characterData.SubsistenceFlag && !cm.characterData.EvolutedCharacterFlag		select cm;
	}

	private IEnumerable<CharacterManager> GetEvolutionCharacters(){
		return 	from cm	in characterManagerList where cm.characterData.SubsistenceFlag && cm.characterData.EvolutedCharacterFlag		select cm;
	}

	private CharacterManager GetCharacterByButton(CharacterButton button){
		return	button.characterManager;
	}

	private CharacterButton GetButtonByCharacter(CharacterManager _character_manager){
		// Deck order is one-based, so deck order 1 maps to button index 0; it indexes the UI array
		// directly rather than characterButtons.
		CharacterButton character_button	= ui.characterButtons[_character_manager.characterData.DeckOrder - 1];
		return character_button;
	}

	public void ClickMessageToAllUser(string msg){
	}

	public void ShowMessageToUser(string msg){

	}

	//*************
	//**CHARACTERS
	//*************

	private IEnumerable<CharacterManager> GetEnemyCharacters(){
		// Enemies are every character in the quest whose team differs from this player's team,
		// whatever their state.
		IEnumerable<CharacterManager> cList = from c_m_l in questManager.characterManagerList where c_m_l.characterData.TeamID != playerData.TeamID	select c_m_l;
		return	cList;
	}

	public List<CharacterManager> GetActiveEnemyCharacters(){
		List<CharacterManager> cList= (from cm in questManager.characterManagerList where 
											cm.characterData.TeamID != playerData.TeamID 
											&&	cm.characterData.ActiveFlag 
											&&	cm.characterData.InvokeFlag 
											&&	cm.characterData.SubsistenceFlag 
											&&	!cm.characterData.Hp0Flag		select cm).ToList();
		return cList;
	}												

	public List<CharacterManager> GetActiveMyCharacters(){
		// Deck order 6 characters count as this player's only when isFriend, which PlayerStart
		// sets.
		List<CharacterManager> cList= (from cm in questManager.characterManagerList where 
										cm.characterData.PlayerID == playerData.PlayerID 
										&&	cm.characterData.ActiveFlag 
										&&	cm.characterData.InvokeFlag 
										&&	cm.characterData.SubsistenceFlag 
										&&	(cm.characterData.DeckOrder != 6		||	isFriend)
										&&	!cm.characterData.Hp0Flag		select cm).ToList();
		return cList;
	}

	public List<CharacterManager> GetActiveTeamCharacters(){
		List<CharacterManager> cList= (from cm in questManager.characterManagerList where 
											cm.characterData.TeamID == playerData.TeamID 
											&&	cm.characterData.ActiveFlag 
											&&	cm.characterData.InvokeFlag 
											&&	cm.characterData.SubsistenceFlag 
											&&	!cm.characterData.Hp0Flag		select cm).ToList();
		return cList;
	}

	public List<CharacterManager> GetActiveCharacters(){
		List<CharacterManager> cList = (from cm in questManager.characterManagerList 
										where cm.characterData.ActiveFlag 
											&&	cm.characterData.InvokeFlag
											&&	cm.characterData.SubsistenceFlag 
											&&	!cm.characterData.Hp0Flag  select cm).ToList();
		return cList;
	}

	public List<CharacterManager> GetDeadPlayerCharacters(){
		// Own characters whose SubsistenceFlag is false, read from the quest-wide list.
		List<CharacterManager> cList = (from cm in questManager.characterManagerList where
										cm.characterData.PlayerID == playerData.PlayerID 
										&&	!cm.characterData.SubsistenceFlag select cm).ToList();

		return cList;
	}

	public void CharacterDefeated(){
		bool flag = false;

		// The player stays active while at least one own character is invoked, active, alive and
		// above zero HP; with an empty list the player becomes inactive.
		foreach(CharacterManager c_m in characterManagerList){
			if(	c_m.characterData.InvokeFlag 
				&&	c_m.characterData.ActiveFlag 
				&&	c_m.characterData.SubsistenceFlag 
				&&	!c_m.characterData.Hp0Flag){
				flag = true;
			}

		}

		playerData.ActiveFlag = flag;
	}

	//*************
	//**EVOLUTION
	//*************

	public void OnSwipeStart(CharacterManager _swipe_character_manager){
		// Only the swiped character stays selected; all of this player's others are cleared first.
		foreach(CharacterManager c_m in characterManagerList){
			c_m.Deselect();
		}
		_swipe_character_manager.Select();
		_swipe_character_manager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetContactTarget();
	}

	public void OnSwipeEnd(CharacterManager _base_character, CharacterManager _material_character = null){

		// Evolution is accepted only at quest status 4, before time-over, and, in game play mode
		// 2, only once TutorialQuestManager allows it.
		if(4 != questManager.GetQuestStatus())	return;
		if(questManager.timeOverFlag)			return;

		if(2 == GameManager.GamePlayMode
			&&	!TutorialQuestManager.canEvolution)	return;

		// Only entries whose base and material both match are considered; a material of null
		// matches only entries with a null material.
		foreach(EvolutionEnable ee in questManager.enableList){
			if(	ee.base_character_manager == _base_character
				&&	ee.material_character_manager == _material_character
			){
				//進化ペアに登録されていたら
				if(ee.base_character_manager.characterData.EvolutedCharacterList.Contains(ee.material_character_manager.characterData.Id)){
					return;
				}
			}else{
				continue;
			}

			//テンションが足りていなかったら
			if( ee.needTension > playerData.availableTension ){
				return;
			}

			// The pause button is hidden while the confirm animation runs, and in game mode 1 with
			// play mode 1 the quest is paused too. This runs for each matching entry.
			questManager.uiQuestMain.pauseUI.pause_button.SetActive(false);

			if( 1 == GameManager.GamePlayMode && 1 == QuestData.QuestPlayMode ){
				questManager.QuestPause();
			}

			animationManager.StartEvolutionConfirm(this, ee.result, _base_character, _material_character);
		}

	}

	public void CheckEvolutionState(){
		if(!isPlayer)	return;

		// Every unite label in the quest is cleared first; the SetState calls below decide each
		// pair's state afresh.
		foreach(CharacterManager cm in questManager.characterManagerList){
			cm.characterOptions.character_unite_label.CanUnite(false);
		}

		foreach(EvolutionEnable ee in questManager.enableList){
			// Checks are ordered: an already-evolved pair is DID_EVOLUTE even if tension is short,
			// and then missing tension wins over CAN_EVOLUTE.
			if(ee.base_character_manager.characterData.EvolutedCharacterList.Contains(ee.material_character_manager.characterData.Id)){
					ee.SetState(EvolutionEnable.EvolutionState.DID_EVOLUTE);
			}else if(ee.needTension > playerData.availableTension){
				ee.SetState(EvolutionEnable.EvolutionState.NEED_TENSION);
			}else{
				ee.SetState(EvolutionEnable.EvolutionState.CAN_EVOLUTE);
			}

			if(null != ee.line){
				// Lines are reparented under this manager so they follow its transform.
				ee.line.transform.parent		= this.transform;
			}
		}

	}

	CharacterManager GetBaseCharacter(CharacterManager character1, CharacterManager character2){

		// Argument order alone decides the roles: the first character is the base and the second
		// the material.
		return character1;

	}

	CharacterManager GetMaterialCharacter(CharacterManager character1, CharacterManager character2){
		return character2;

	}

	public void SetEvolutionActionStart(CharacterManager character1, CharacterManager character2){
		// Passes the pair by Id to SandboxMain rather than starting the evolution here;
		// EvolutionActionStart below is the step that reserves and moves the characters.
		FindObjectOfType<SandboxMain>().EvolutionCharacter(playerData.PlayerID, character1.characterData.Id, character2.characterData.Id);
	}

	public void EvolutionActionStart(CharacterManager character1, CharacterManager character2){

		CharacterManager baseCharacter	= GetBaseCharacter( character1, character2 );
		CharacterManager materialCharacter = GetMaterialCharacter( character1, character2 );

		//キャラクターの進化予約状態を設定する
		baseCharacter.ReserveEvolution();
		materialCharacter.ReserveEvolution();

		//進化可能なキャラクター更新
		questManager.SetEvolutionEnableCharacter();

		// The material is sent toward the base's current position; the distance check below waits
		// for it to arrive.
		materialCharacter.characterData.CharacterNewMovePointer = baseCharacter.transform.position;

		materialCharacter.GetComponent<CharacterManager>().SetMove(1);

		//ラインの色を設定
		go_evolution_line			= (GameObject)Instantiate(go_evolution_line_src);
		go_evolution_line.transform.parent	= baseCharacter.characterOptions.go_effect_base.transform;
		go_evolution_line.transform.localPosition = Vector3.zero;

		EvolutionLine el			= go_evolution_line.GetComponent<EvolutionLine>();
		el.SetTrackingTarget(baseCharacter.transform, materialCharacter.transform);

		baseCharacter.characterOptions.go_evolution_line_ball.SetActive(true);
		materialCharacter.characterOptions.go_evolution_line_ball.SetActive(true);

		ui.staticObject.audioController.SePlay(SE_TYPE.QUEST_EVOLUTION_READY);

		//情報を記憶する
		int	evolution_information_id				= EvolutionInformationList.Count;
		EvolutionInformation evolution_information	= new EvolutionInformation(	evolution_information_id	, 
																				baseCharacter				, 
																				materialCharacter			, 
																				20f							, 
																				el								);

		//進化に使われるGameObjectにアタッチする
		baseCharacter.playerManager.EvolutionInformationList.Add(evolution_information);
		// When the pair spans two players, both managers store the same entry so either can
		// resolve it.
		if(baseCharacter.playerManager != materialCharacter.playerManager){
			materialCharacter.playerManager.EvolutionInformationList.Add(evolution_information);
		}

		//距離をチェック
		StartCoroutine(EvolutionDistanceCheckCoroutine(evolution_information)); 

	}

	IEnumerator EvolutionDistanceCheckCoroutine(EvolutionInformation evolution_information){
		bool cancel = false;
		while(true){
			// Checks run once per frame, after rendering, until the pair cancels or meets.
			yield return new WaitForEndOfFrame();

			// Cancel checks run in a fixed order: tension, then defeat, then quest end. The later
			// ones are skipped once one has fired.
			cancel = CancelEvolutionByTension();
			if(!cancel){
				cancel = CancelEvolutionByDefeated(evolution_information.aCharacter, evolution_information.bCharacter);
			}
			if(!cancel){
				cancel = CancleEvolutionByQuest();
			}
			if(cancel){
				SetCancelEvolution(evolution_information);
				yield break;
			}

			float distance = Vector3.Distance(evolution_information.aCharacter.transform.position, evolution_information.bCharacter.transform.position);
			// Contact means centres closer than 2.6 units; for example, at 2.5 units the HP check
			// runs and then the loop ends.
			if(2.6f > distance){
				int aCharacterHP = evolution_information.aCharacter.characterData.CurrentHP;
				int bCharacterHP = evolution_information.bCharacter.characterData.CurrentHP;
				if(0 >= aCharacterHP || 0 >= bCharacterHP){
					SetCancelEvolution(evolution_information);
					yield break;
				}
				break;
			}
		}
		// Reached only after contact with both characters above zero HP; the execute request goes
		// to SandboxMain.
		SetEvolutionExecute(evolution_information);
	}

	private void SetEvolutionExecute(EvolutionInformation _evolution_information){
		FindObjectOfType<SandboxMain>().EvolutionExecute(playerData.PlayerID, _evolution_information);
	}

	private bool CancelEvolutionByTension(){
		// Compares live tension with the already-scaled cost. For example, a setter input of 0.3
		// gives 300, and a tension of 250 cancels.
		float availableTension = tensionManager.tension;
		float evolutionTension = ConsumptionEvolutionTension;
		if(evolutionTension > availableTension){
			return true;
		}
		return false;
	}

	private bool CancelEvolutionByDefeated(CharacterManager aCharacter, CharacterManager bCharacter){
		if(0 >= aCharacter.characterData.CurrentHP	||	0 >= bCharacter.characterData.CurrentHP){
			return true;
		}
		return false;
	}

	private bool CancleEvolutionByQuest(){
		if(questManager.timeOverFlag){
			return true;
		}
		// Quest status 7 also cancels an evolution that is still in progress.
		if(7 == questManager.GetQuestStatus()){
			return true;
		}

		return false;
	}

	private void SetCancelEvolution(EvolutionInformation evolution_information){
		Debug.Log("EvolutionCancle");
		// Undoes what EvolutionActionStart set up: it cancels the line, clears both reservations
		// and turns off both characters' options.
		evolution_information.line.Cancel();
		evolution_information.aCharacter.UnreserveEvolution();
		evolution_information.bCharacter.UnreserveEvolution();
		evolution_information.aCharacter.characterOptions.Off();
		evolution_information.bCharacter.characterOptions.Off();
	}


	public void EvolutionExecute(int _evolution_information_id, List<int> _photon_view_id_list){
		//キャラクターを生成する
		InvokeEvolutionCharacter(_evolution_information_id, _photon_view_id_list);
	}

	/// <summary>
	/// 進化キャラクター生成（進化実行時）
	/// </summary>
	private void InvokeEvolutionCharacter(int _evolution_information_id, List<int> _photon_view_id_list){

		// The id is used directly as an index, so it must come from this manager's list or the
		// lookup throws.
		EvolutionInformation evolution_information = EvolutionInformationList[_evolution_information_id];

		//二つのキャラクターを眠らせる
		Sleep(evolution_information);

		List<CharacterManager> originInformationCharacterManagerList = new List<CharacterManager>();
		originInformationCharacterManagerList.Add(evolution_information.aCharacter);
		originInformationCharacterManagerList.Add(evolution_information.bCharacter);
		// The ith view id pairs with the ith original, so aCharacter is used first and then
		// bCharacter. More than two ids would index past this two-entry list and throw.
		for(int i = 0 ; i < _photon_view_id_list.Count ; i++){
			StartCoroutine(CreateEvolutionCharacter(_photon_view_id_list[i],originInformationCharacterManagerList[i], evolution_information));
		}

	}

	IEnumerator CreateEvolutionCharacter(int _photon_view_id, CharacterManager _original_character_manager, EvolutionInformation _evolution_information){

		CharacterManager	a_character						= _evolution_information.aCharacter;
		CharacterManager	b_character						= _evolution_information.bCharacter;
		CharacterData		a_character_data				= a_character.characterData;
		CharacterData		b_character_data				= b_character.characterData;
		string				a_character_id					= a_character_data.CharacterID;
		string				b_character_id					= b_character_data.CharacterID;

		CharacterModel		characterModel					= new CharacterModel();
		// The evolved species is looked up from both originals' CharacterIDs; the returned table
		// must contain a character_id key.
		string				_character_id					= characterModel.GetEvolutionCharacter(a_character_id, b_character_id)["character_id"].ToString();

		// The new ID joins the owner's PlayerID and both PlayerCharacterIDs with underscores; for
		// example, player 7 with characters 12 and 34 gives 7_12_34.
		string				_player_character_id			= _original_character_manager.playerManager.playerData.PlayerID + "_" + a_character_data.PlayerCharacterID + "_" + b_character_data.PlayerCharacterID;	//新規プレイヤーキャラクターID

		Hashtable			_player_character_data			= characterModel.SetEvolutionCharacter(	
																	_original_character_manager.playerManager.playerData, 
																	_player_character_id, 
																	_character_id
																);

		// The evolved character starts at its maximum level, attack and HP, parsed from the
		// table's max entries.
		_player_character_data["character_lv"]				= int.Parse(_player_character_data["character_max_lv"].ToString());
		_player_character_data["character_atk"]				= int.Parse(_player_character_data["character_max_atk"].ToString());
		_player_character_data["character_hp"]				= int.Parse(_player_character_data["character_max_hp"].ToString());

		_player_character_data["character_skill_lv"]		= characterModel.GetEvolutedCharacterSkillLevel(a_character_data, b_character_data);

		//キャラクターの生成
		GameObject _go_character		= CharacterModel.GetQuestCharacterModel(_player_character_data);
		_go_character.transform.parent		= _original_character_manager.transform.parent;
		_go_character.transform.position	= _original_character_manager.transform.position;
		_go_character.name					= "Evoluted";
		_go_character.tag					= "Character";

		//キャラクターの初期化
		CharacterManager _character_manager	= _go_character.GetComponent<CharacterManager>();
		CharacterData _characterData		= _character_manager.characterData;

		_character_manager.playerManager	= _original_character_manager.playerManager;
		// The evolved character takes the original's invoke number and deck order, so button and
		// slot lookups treat it as that original's replacement.
		_characterData.InvokeNo				= _original_character_manager.characterData.InvokeNo;

		_characterData.EvolutedCharacterFlag		= true;
		_characterData.DeckOrder			= _original_character_manager.characterData.DeckOrder;

		ui.quest_minimap_manager.PlusCharacter( _character_manager );
		ui.quest_arrow_manager.PlusCharacter(_character_manager);

		_characterData.CharacterStatus		= 2;
		_characterData.EvolutionInformationID = _evolution_information.id;
		// Time on the field starts from limitTime; CheckEvolutionEndCoroutine counts it down.
		_characterData.EvolutionElapsedTime = _evolution_information.limitTime;

		// The scaled cost is negated and parsed back through a string. For example, 300 becomes
		// -300; a fractional cost such as 300.5 would make the int.Parse throw.
		float consumption_tension			= ConsumptionEvolutionTension*-1;
		tensionManager.SetAmount(int.Parse(consumption_tension.ToString()));

		_character_manager.Initialize(_original_character_manager.questManager, _original_character_manager.teamManager, _original_character_manager.playerManager);
		_characterData.ActiveFlag			= true;
		_characterData.SubsistenceFlag		= true;
		_characterData.isEvolution			= false;

		//PhotonViewの初期化
		_go_character.AddComponent<PhotonView>().viewID	= _photon_view_id;

		// A species not yet in the book or the new list is added to QuestData.new_character_id
		// once.
		if(!QuestData.book_character_id.Contains(_characterData.CharacterID) && !QuestData.new_character_id.Contains(_characterData.CharacterID)){
			QuestData.new_character_id.Add(_characterData.CharacterID);
		}

		//進化情報にキャラクターを登録する
		_evolution_information.SetEvolutedCharacter(_character_manager);

		//進化のオープニングをする
		if(QuestData.QuestPlayMode == 2){
			evolutionCutin = true; 
		}else{
			evolutionCutin = false; 

			questManager.QuestPause();

			animationManager.StartEvolution(this, _character_manager);
		}

		while(!evolutionCutin){
			yield return	new	WaitForEndOfFrame();
		}
		// Play resumes only if the quest is still at status 5 when the wait ends.
		if(5 == questManager.questData.QuestStatus){
			questManager.QuestPlay();
		}

		//進化ラインのボールを消す
		_evolution_information.aCharacter.gameObject.transform.FindChild("EvolutionLineBall").gameObject.SetActive(false);
		_evolution_information.bCharacter.gameObject.transform.FindChild("EvolutionLineBall").gameObject.SetActive(false);

		//進化ラインを消す
		if(null != _evolution_information.line){
			_evolution_information.line.Cancel();
		}

		//進化エフェクト演出
		_character_manager.characterOptions.EvolutionFire();
 
		//座標を設定
		_characterData.SetCharacterFirstPosition(_go_character.transform.localPosition);
		// Status 3 is set only after the first position is recorded from the spawn point.
		_character_manager.SetCharacterStatus(3);

		//進化したキャラクターを登録
		RegistEvolutedCharacterManager(_character_manager);

		questManager.achievementManager.SetEvolutionCount(_characterData.CharacterAttribute);
		questManager.achievementManager.SetEvolutionWithOtherPlayerCount(_evolution_information, _characterData.CharacterAttribute);

		EvolutionStart(_evolution_information.id, _character_manager);

		ui.SetPlayerMarks(_character_manager);

		if(isPlayer){
			// Deck orders 5 and 6 both clamp to button index 4, while orders 1–4 map to indexes
			// 0–3.
			characterButtons[Mathf.Min(4, _character_manager.characterData.DeckOrder - 1)].AppearEffect();
		}

		List<string>		character_id_list			= new List<string>();
		character_id_list.Add(_characterData.CharacterID);
		// A new AssetBundleManager component is added for each evolved character.
		// SetEvolutionCharacter runs on its download callback when there are skill effects, and at
		// once otherwise.
		AssetBundleManager	assetBundleManager			= this.gameObject.AddComponent<AssetBundleManager>();

		CharacterModel		_character_model			= new CharacterModel();
		List<string>		_character_active_skll_disp_id_list	= _character_model.GetCharacterActiveskillDispIdByCharacterIdList(character_id_list);
		if(null != _character_active_skll_disp_id_list	&&	0 < _character_active_skll_disp_id_list.Count){
			assetBundleManager.OnFinishDownloadActiveSkillEffectAssetBundles	+=	new AssetBundleManager.DelegateOnFinishDownloadActiveSkillEffectAssetBundles(SetEvolutionCharacter);
			assetBundleManager.DownloadActiveSkillEffectAssetBundlesFromLocal(_character_active_skll_disp_id_list);			
		}else{
			SetEvolutionCharacter();
		}

	}

	private void SetEvolutionCharacter(){

	}

	/// <summary>
	/// 進化した２キャラを全て眠らせる
	/// </summary>
	public void Sleep(EvolutionInformation _evolution_information){

		//aキャラ
		_evolution_information.aCharacter.characterData.EvolutionReservedFlag = false;
		_evolution_information.aCharacter.characterData.OnEvolutionFlag = true;
		_evolution_information.aCharacter.characterData.isEvolution = false;
		_evolution_information.aCharacter.Deselect();

		// Each original records the other's Id; OnSwipeEnd and CheckEvolutionState use this record
		// to block the same pair evolving again.
		_evolution_information.aCharacter.characterData.EvolutedCharacterList.Add(_evolution_information.bCharacter.characterData.Id);

		_evolution_information.aCharacter.SetCharacterStatus(6);
		_evolution_information.aCharacter.characterOptions.Off();
		_evolution_information.aCharacter.ResetCharacterStatus();

		_evolution_information.aCharacter.characterData.ActiveFlag = false;
		// Both originals are deactivated as well as flagged inactive, so they stay out of play
		// until WakeUp.
		_evolution_information.aCharacter.gameObject.SetActive(false);
		_evolution_information.aCharacter.characterOptions.go_character_invoke.SetActive(false);

		//bキャラ
		_evolution_information.bCharacter.characterData.EvolutionReservedFlag = false;
		_evolution_information.bCharacter.characterData.OnEvolutionFlag = true;
		_evolution_information.bCharacter.characterData.isEvolution = false;
		_evolution_information.bCharacter.Deselect();

		_evolution_information.bCharacter.characterData.EvolutedCharacterList.Add(_evolution_information.aCharacter.characterData.Id);

		_evolution_information.bCharacter.SetCharacterStatus(6);
		_evolution_information.bCharacter.characterOptions.Off();
		_evolution_information.bCharacter.ResetCharacterStatus();

		_evolution_information.bCharacter.characterData.ActiveFlag	= false;
		_evolution_information.bCharacter.gameObject.SetActive(false);
		_evolution_information.bCharacter.characterOptions.go_character_invoke.SetActive(false);

		//ラインをオフにする
		EvolutionEnable enable = questManager.enableList
			.Where(el => _evolution_information.aCharacter == el.base_character_manager)
				.Where(el =>  _evolution_information.bCharacter == el.material_character_manager)
				.FirstOrDefault();

		if(null != enable){
			enable.LinOff();
		}

		questManager.UpdateCharacterContactList();
	}

	public void WakeUp(int _evolution_information_id){

		EvolutionInformation evolution_information = EvolutionInformationList[_evolution_information_id];


		evolution_information.aCharacter.gameObject.SetActive(true);
		// Character a reappears 0.5 units to the right of the evolved character c.
		Vector3 new_pos = evolution_information.cCharacter.transform.position + new Vector3(0.5f, 0, 0);
		evolution_information.aCharacter.transform.position = new_pos;

		evolution_information.aCharacter.SetCharacterStatus(4);
		evolution_information.aCharacter.characterData.ActiveFlag = true;
		evolution_information.aCharacter.characterOptions.go_character_invoke.SetActive(true);
		evolution_information.aCharacter.characterOptions.character_unite_label.Set();

		evolution_information.aCharacter.EvolutionWakeUp();

		// Animation choice: if undamaged it gets 1, if damaged and alive 2, otherwise 7.
		if( evolution_information.aCharacter.CheckDamage() == false ){
			evolution_information.aCharacter.characterAnimation.ChangeAnimationSimple(1);	//待機
		}else{
			if( evolution_information.aCharacter.characterData.CurrentHP > 0 ){
				evolution_information.aCharacter.characterAnimation.ChangeAnimationSimple(2);	//被ダメ
			} else {
				evolution_information.aCharacter.characterAnimation.ChangeAnimationSimple(7);
			}
		}

		//片方のキャラが死んでいた場合、HPが０になる
		if(0 >= evolution_information.aCharacter.characterData.CurrentHP){
			evolution_information.aCharacter.Defeated();
		}else{
			StartCoroutine(EvolutionCoolTimeCoroutine(evolution_information.aCharacter));
		}

		
		bool isTypeC = EvolutionInformation.EvolutionType.c == evolution_information.type;
		// Character b reappears 0.5 units left of c, or of d when the type is c.
		Vector3 oldPos = isTypeC ? evolution_information.dCharacter.transform.position : evolution_information.cCharacter.transform.position; 


		evolution_information.bCharacter.gameObject.SetActive(true);
		evolution_information.bCharacter.transform.position = oldPos - new Vector3(0.5f, 0, 0);
		evolution_information.bCharacter.SetCharacterStatus(4);
		evolution_information.bCharacter.characterData.ActiveFlag = true;
		evolution_information.bCharacter.characterOptions.go_character_invoke.SetActive(true);
		evolution_information.bCharacter.characterOptions.character_unite_label.Set();

		evolution_information.bCharacter.EvolutionWakeUp();

		if( evolution_information.bCharacter.CheckDamage() == false ){
			evolution_information.bCharacter.characterAnimation.ChangeAnimationSimple(1);	//待機
		}else{
			if( evolution_information.bCharacter.characterData.CurrentHP > 0 ){
				evolution_information.bCharacter.characterAnimation.ChangeAnimationSimple(2);	//被ダメ
			} else {
				evolution_information.bCharacter.characterAnimation.ChangeAnimationSimple(7);
			}
		}

		//片方のキャラが死んでいた場合、HPが０になる
		if(0 >= evolution_information.bCharacter.characterData.CurrentHP){
			evolution_information.bCharacter.Defeated();
		}else{
			StartCoroutine(EvolutionCoolTimeCoroutine(evolution_information.bCharacter));
		}
	}

	IEnumerator EvolutionCoolTimeCoroutine(CharacterManager _character_manager){
		yield return new WaitForSeconds(time);
		_character_manager.characterData.EvolutionCoolTimeFlag = true;
		// The cooldown is 5 and falls by 1 only in seconds when the quest is at status 4; for
		// example, five counted seconds with any pause in between end it.
		_character_manager.characterData.EvolutionCoolTime = 5f;

		//死ぬか制限時間が０になるまでループする
		while( _character_manager.characterData.SubsistenceFlag && _character_manager.characterData.EvolutionCoolTime > 0 ){
			yield return new WaitForSeconds(1.0f);
			if( questManager.questData.QuestStatus == 4 ){
				_character_manager.characterData.EvolutionCoolTime -= 1;
			}
		}
		// The flag is cleared and the enable list refreshed both when the cooldown runs out and
		// when the character dies.
		_character_manager.characterData.EvolutionCoolTimeFlag = false;
		questManager.SetEvolutionEnableCharacter();
	}

	/// <summary>
	/// 進化の開始
	/// </summary>
	public void EvolutionStart(int _evolution_information_id, CharacterManager _character_manager){
		// The countdown coroutine runs on the evolved character's own PlayerManager, which may
		// differ from this one.
		StartCoroutine(_character_manager.playerManager.CheckEvolutionEndCoroutine(_evolution_information_id, _character_manager));
	}

	/// <summary>
	/// フィールドに出ている時間をチェック
	/// </summary>
	public IEnumerator CheckEvolutionEndCoroutine(int _evolution_information_id, CharacterManager _character_manager){

		questManager.SetEvolutionEnableCharacter();
		questManager.questTimerManager.SetTimerSpeed();
		bool isAlive = true;
		CharacterManager			_evoluted_character_manager		= _character_manager;
		CharacterData				_evoluted_character_data		= _character_manager.characterData;

		// Starting from limitTime, for example 20, the countdown falls by 1 each second while the
		// quest is at status 4. It stops early if HP drops to zero or below.
		while(	isAlive		&& 	0 < _evoluted_character_manager.characterData.EvolutionElapsedTime){

			yield return new WaitForSeconds (1.0f);

			if(4 == questManager.questData.QuestStatus){
				_evoluted_character_data.EvolutionElapsedTime--;
				if(_evoluted_character_data.CurrentHP <= 0){
					isAlive = false;
				}
	    	}
		}
		// In game play mode 2 the countdown ends without asking SandboxMain to end the evolution.
		if(2 == GameManager.GamePlayMode)	yield break;
		FindObjectOfType<SandboxMain>().SetEvolutionEnd(playerData.PlayerID, _evolution_information_id);
	}

	public void EvolutionEnd(int _evolution_information_id){

		// An empty list means there is nothing to end; any other id must still be a valid index.
		if(EvolutionInformationList.Count == 0)	return;

		EvolutionInformation evolution_information = EvolutionInformationList[_evolution_information_id];

		// The originals are woken before the evolved character is removed, because WakeUp places
		// them relative to its position.
		WakeUp(_evolution_information_id);

		UnRegistEvolutedCharacterManager(evolution_information.cCharacter);
		if(EvolutionInformation.EvolutionType.c == evolution_information.type){
			UnRegistEvolutedCharacterManager(evolution_information.dCharacter);
		}

		ui.ResetPlayerMarks();

		questManager.questTimerManager.SetTimerSpeed();
	}

	/// <summary>
	/// 進化したキャラクターを最終的にリストにアタッチ
	/// </summary>
	public void RegistEvolutedCharacterManager(CharacterManager _character_manager){
		questManager.CharacterEvolutionEnd();
	}

	/// <summary>
	/// 役目を終えた進化キャラクターを削除
	/// </summary>
	public void UnRegistEvolutedCharacterManager(CharacterManager _character_manager){

		// The evolved character is dropped from the quest, team and player lists before being
		// deactivated. It is destroyed two seconds later by AutoDestroy.
		questManager.characterManagerList.Remove(_character_manager);
		teamManager.characterManagerList.Remove(_character_manager);
		characterManagerList.Remove(_character_manager);

		_character_manager.characterOptions.Off();

		_character_manager.characterData.ActiveFlag		= false;
		_character_manager.characterData.SubsistenceFlag= false;
		questManager.UpdateCharacterContactList();
		if(null != _character_manager.go_lock_on_target_effect){
			_character_manager.go_lock_on_target_effect.GetComponent<EvolutionLine>().Cancel();
		}
		_character_manager.gameObject.SetActive(false);
		_character_manager.gameObject.AddComponent<AutoDestroy>().SetAutoDestory(2.0f);
	}

	public void EvolutionEnableEffectOff(){
		foreach(CharacterManager character_manager in characterManagerList){
			character_manager.characterOptions.EvolutionEnableEffectOff();
		}
	}

	public void SetCharacterConditionLabel(){
		if(!isPlayer)	return;

		CharacterManager	selected_character_manager	= null;
		int					selected_count				= 0;
		foreach(CharacterManager c_m in characterManagerList){
			// Selection is read from the visible select mark rather than from character data.
			if(c_m.characterOptions.go_character_select_mark.activeSelf){
				selected_count++;
				selected_character_manager	= c_m;
			}
		}

		foreach(CharacterManager enemy in GetActiveEnemyCharacters()){
			// Each active enemy's condition label compares against the single selected character;
			// with zero or several selected it is set to 1.
			if(1 == selected_count){
				enemy.characterOptions.character_condition_label.Set(selected_character_manager);
			}else{
				enemy.characterOptions.character_condition_label.Set(1);
			}
		}
	}

}


/// <summary>
/// Holds one evolution. aCharacter and bCharacter are the originals, cCharacter is the evolved
/// result set by SetEvolutedCharacter, and dCharacter is also read when type is c. limitTime is the
/// evolved character's time on the field.
/// </summary>
public class EvolutionInformation {
	public	int				id;
	public EvolutionType	type;
	int						needLevel;
	public float			limitTime;
	int						distance;

	public CharacterManager	aCharacter;
	int						a_level;
  	public CharacterManager	bCharacter;
	int						b_level;
  	public CharacterManager	cCharacter;
	int						c_level;
  	public CharacterManager	dCharacter;
	int						d_level;

	public EvolutionLine	line;

	public enum EvolutionType{
		a = 0x00000001,	// 0001 二体 二体成功
		b = 0x00000002,	// 0010 三体 三体成功
		c = 0x00000003 	// 0011 三体 二体成功
	}

	public EvolutionInformation(
		int				_id, 
		CharacterManager _aCharacter, 
		CharacterManager _bCharacter, 
		float			_limit_time,
		EvolutionLine	_line
		){
		
		id				= _id;
		aCharacter		= _aCharacter;
		bCharacter		= _bCharacter;
		// The constructor always sets type a; only code outside this class could change it.
		type			= EvolutionType.a;

		limitTime		= _limit_time;

		line			= _line;
	}

	public void SetEvolutedCharacter(CharacterManager _cCharacter
		){
		// Sets only cCharacter; dCharacter is not assigned here.
		cCharacter		= _cCharacter;
	}

}
