/*
 * Holds one static SessionData for the whole run and exposes a get and set pair per screen field,
 * so one scene can store parameters for the next. Nothing here resets the fields: a stored value
 * stays until its setter is called again. A getter called before any set returns whatever initial
 * value SessionData gives that field.
 */
using UnityEngine;

//========================================
/*! @brief シーン間で受け渡す変数 (SessionData) の読み書き */
//========================================
public static class SessionManager
{
	/// <summary>
	/// Created once, when the class is first used, and shared by every caller.
	/// </summary>
	static SessionData session_data = new SessionData();

	public static SessionData.FirstDownloadSceneParam GetFirstDownloadSceneParam() { return session_data.FirstDownloadScene; }
	public static void SetFirstDownloadSceneParam(SessionData.FirstDownloadSceneParam _param) { session_data.FirstDownloadScene = _param; }

	public static SessionData.MyPageSceneParam GetMyPageSceneParam() { return session_data.MyPageScene; }
	public static void SetMyPageSceneParam(SessionData.MyPageSceneParam _param) { session_data.MyPageScene = _param; }

	public static SessionData.QuestEnterSceneParam GetQuestEnterSceneParam() { return session_data.QuestEnterScene; }
	/// <summary>
	/// Setting replaces the stored QuestEnterScene value; the earlier one can no longer be reached
	/// through this class.
	/// </summary>
	public static void SetQuestEnterSceneParam(SessionData.QuestEnterSceneParam _param) { session_data.QuestEnterScene = _param; }

	public static SessionData.QuestRoomSceneParam GetQuestRoomSceneParam() { return session_data.QuestRoomScene; }
	public static void SetQuestRoomSceneParam(SessionData.QuestRoomSceneParam _param) { session_data.QuestRoomScene = _param; }

	public static SessionData.QuestPartySelectSceneParam GetQuestPartySelectSceneParam() { return session_data.QuestPartySelectScene; }
	public static void SetQuestPartySelectSceneParam(SessionData.QuestPartySelectSceneParam _param) { session_data.QuestPartySelectScene = _param; }

	public static SessionData.QuestSceneParam GetQuestSceneParam() { return session_data.QuestScene; }
	/// <summary>
	/// Like every setter here, this overwrites the single shared field, so two scenes writing
	/// QuestScene before it is read leave only the later value.
	/// </summary>
	public static void SetQuestSceneParam(SessionData.QuestSceneParam _param) { session_data.QuestScene = _param; }

	public static SessionData.MonsterDeckMakingSceneParam GetMonsterDeckMakingSceneParam() { return session_data.MonsterDeckMakingScene; }
	public static void SetMonsterDeckMakingSceneParam(SessionData.MonsterDeckMakingSceneParam _param) { session_data.MonsterDeckMakingScene = _param; }

	public static SessionData.MonsterElaborationSceneParam GetMonsterElaborationSceneParam() { return session_data.MonsterElaborationScene; }
	public static void SetMonsterElaborationSceneParam(SessionData.MonsterElaborationSceneParam _param) { session_data.MonsterElaborationScene = _param; }

	public static SessionData.MonsterElaborationAniSceneParam GetMonsterElaborationAniSceneParam() { return session_data.MonsterElaborationAniScene; }
	public static void SetMonsterElaborationAniSceneParam(SessionData.MonsterElaborationAniSceneParam _param) { session_data.MonsterElaborationAniScene = _param; }

	public static SessionData.MonsterEvolutionSceneParam GetMonsterEvolutionSceneParam() { return session_data.MonsterEvolutionScene; }
	public static void SetMonsterEvolutionSceneParam(SessionData.MonsterEvolutionSceneParam _param) { session_data.MonsterEvolutionScene = _param; }

	public static SessionData.MonsterEvolutionAniSceneParam GetMonsterEvolutionAniSceneParam() { return session_data.MonsterEvolutionAniScene; }
	public static void SetMonsterEvolutionAniSceneParam(SessionData.MonsterEvolutionAniSceneParam _param) { session_data.MonsterEvolutionAniScene = _param; }

	public static SessionData.MonsterCloneSceneParam GetMonsterCloneSceneParam() { return session_data.MonsterCloneScene; }
	public static void SetMonsterCloneSceneParam(SessionData.MonsterCloneSceneParam _param) { session_data.MonsterCloneScene = _param; }

	public static SessionData.MonsterDetailSceneParam GetMonsterDetailSceneParam() { return session_data.MonsterDetailScene; }
	public static void SetMonsterDetailSceneParam(SessionData.MonsterDetailSceneParam _param) { session_data.MonsterDetailScene = _param; }

	public static SessionData.FriendSceneParam GetFriendSceneParam() { return session_data.FriendScene; }
	public static void SetFriendSceneParam(SessionData.FriendSceneParam _param) { session_data.FriendScene = _param; }

	/// <summary>
	/// Both methods of this pair use the field MonsterDictoinaryScene.
	/// </summary>
	public static SessionData.MonsterDictionarySceneParam GetMonsterDictionarySceneParam() { return session_data.MonsterDictoinaryScene; }
	public static void SetMonsterDictionarySceneParam(SessionData.MonsterDictionarySceneParam _param) { session_data.MonsterDictoinaryScene = _param; }

	public static SessionData.ItemDetailSceneParam GetItemDetailSceneParam() { return session_data.ItemDetailScene; }
	public static void SetItemDetailSceneParam(SessionData.ItemDetailSceneParam _param) { session_data.ItemDetailScene = _param; }

	/// <summary>
	/// The Gacha pair reads and writes the GachaAniScene field, typed GachaAniSceneParam, despite
	/// the shorter method names.
	/// </summary>
	public static SessionData.GachaAniSceneParam GetGachaSceneParam() { return session_data.GachaAniScene; }
	public static void SetGachaSceneParam(SessionData.GachaAniSceneParam _param) { session_data.GachaAniScene = _param; }

	public static SessionData.ProfileSceneParam GetProfileSceneParam() { return session_data.ProfileScene; }
	public static void SetProfileSceneParam(SessionData.ProfileSceneParam _param) { session_data.ProfileScene = _param; }
}
