using UnityEngine;

/// <summary>
/// Constants
/// </summary>
public static class Constants {

	// URL
	/// <summary> [_ALL-49]URL：オフィシャルサイト </summary>
	public const string OFFICIAL_SITE_URL = "https://game.example/";

	/// <summary> URL：サポートページ </summary>
	public const string SUPPORT_PAGE_URL = "http://support.game.example/";

	/// <summary> URL：ゲーム内お知らせ一覧ページ </summary>
	public const string NOTIFICATION_URL = "info/infoList";

	/// <summary> [_ALL-50]URL：ゲーム内特典コード一覧ページ </summary>
	public const string PRIVILEGE_URL = "code/codeListView";

	/// <summary> URL：ゲーム内招待キャンペーン情報ページ </summary>
	public const string INVITATION_CAMPAIGN_URL = "invite/inviteListView";

	/// <summary> URL：ゲーム内メンテナンスページ </summary>
	public const string MAINTENANCE_URL = "errors/error/1100";

	/// <summary> URL：サポートフォーラム </summary>
	public const string SUPPORT_FORUM_URL = "http://support.game.example/";

	/// <summary> URL：アプリアップデート用App Storeバージョンページ </summary>
	public const string URL_FOR_APP_UPDATE_APPLE = "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=YOUR_APP_STORE_ID&mt=8";

	/// <summary> URL：アプリアップデート用Google Playバージョンページ </summary>
	public const string URL_FOR_APP_UPDATE_ANDROID = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME";

	/// <summary>URL：FOXアプリ初期化時の呼び出しURL</summary>
	public const string URL_FOR_FOX_ON_APP_INITIALIZE = "https://game.example/";

	// 問い合わせフォーム
	/// <summary> 問い合わせフォーム：問い合わせメールアドレス</summary>
	public const string CONTACT_E_MAIL_ADDRESS = "support@game.example";

	/// <summary> 問い合わせフォーム：問い合わせメールタイトル</summary>
	public const string CONTACT_E_MAIL_SUBJECT = "お問い合わせ";

	/// <summary> 問い合わせフォーム：問い合わせメール本文ベース（ユーザーID項目）</summary>
	public const string CONTACT_E_MAIL_BODY_BASE_USER_ID = "■ユーザーID";

	/// <summary> 問い合わせフォーム：問い合わせメール本文ベース（ユーザー名項目）</summary>
	public const string CONTACT_E_MAIL_BODY_BASE_USER_NAME = "■ユーザー名";

	/// <summary> 問い合わせフォーム：問い合わせメール本文ベース（端末の機種名項目）</summary>
	public const string CONTACT_E_MAIL_BODY_BASE_DEVICE_INFO = "■端末情報";

	/// <summary> 問い合わせフォーム：問い合わせメール本文ベース（OS名、バージョン）</summary>
	public const string CONTACT_E_MAIL_BODY_BASE_OS_VERSION = "■OSVersion";

	/// <summary> 問い合わせフォーム：問い合わせメール本文ベース（問い合わせ内容）</summary>
	public const string CONTACT_E_MAIL_BODY_BASE_USER_INPUT = "■お問い合わせ内容";


	// Application
	/// <summary> Application：デフォルトのBGMの音量（１が最大）</summary>
	public const float APPLICATION_DEFAULT_BGM_VOLUME = (float)1.0;

	/// <summary> Application：デフォルトのSEの音量（１が最大）</summary>
	public const float APPLICATION_DEFAULT_SE_VOLUME = (float)1.0;

	/// <summary> Application：デフォルトのプッシュ通知設定（スタミナがマックスになった時に通知するか）</summary>
	public const string APPLICATION_DEFAULT_PUSH_SETTING = "0";

	// Player Character
	/// <summary> Player Character：デフォルト時のAIのID</summary>
	public const string PLAYER_CHARACTER_DEFAULT_CHANGE_AI_ID = "999999";

	/// <summary> [_QUEST-18]PASSIVE_SKILL：パッシブスキルの最大数 </summary>
	public const int PASSIVE_SKILL_COUNT = 41;

	//
	// Constants
	// 
	/// <summary> Layer のDefault番号 </summary>
	public const int  LAYER_DEFAULT				= 1;

	/// <summary> Layer の索敵用 ex)ActiveSkillPoolの索敵 </summary>
	public const int  LAYER_SEARCH_TRIGGER		= 8;

	/// <summary> Layer のステージ基盤 </summary>
	public const int  LAYER_STAGE_BASE			= 9;

	/// <summary> Layer のUI </summary>
	public const int  LAYER_UI					= 10;

	/// <summary> Layer の矢印 </summary>
	public const int  LAYER_ARROW				= 11;


	/// <summary> バンドル名(プレフィックス) iOS </summary>
	public const string  IOS_PREFIX		= "ios_";

	/// <summary> バンドル名(プレフィックス) android </summary>
	public const string  ANDROID_PREFIX	= "android_";

	//// シーン名定数
	/// <summary> [_USER-18]シーン名：ローディング </summary>
	public const string SCENE_LOADING				= "Loading";	

	/// <summary> [_USER-02]シーン名：環境一時変更(社内用) </summary>
	public const string SCENE_LEVEL0 				= "Level0";

	/// <summary> [_USER-01]シーン名：環境設定変更 </summary>
	public const string SCENE_LEVEL1 				= "Level1";		

	/// <summary> [_USER-12]シーン名：アセットダウンロード </summary>
	public const string SCENE_FIRST_DOWNLOAD		= "FirstDownLoad";

	/// <summary> [_USER-03]シーン名：注意事項 </summary>
	public const string SCENE_ATTENSION 			= "Attension";	

	/// <summary> [_USER-17]シーン名：利用規約 </summary>
	public const string SCENE_USER_POLICY				= "UserPolicy";	

	/// <summary> [_USER-04]シーン名：タイトル </summary>
	public const string SCENE_TITLE 				= "Title2";		

	/// <summary> [_USER-13]シーン名：アセットダウンロードポップアップ </summary>
	public const string SCENE_DOWNLOAD 				= "Download";	

	/// <summary> [_USER-10]シーン名：マイページ </summary>
	public const string SCENE_MYPAGE				= "MyPage";	

	/// <summary> [_USER-16]シーン名：シナリオ再生 </summary>
	public const string SCENE_SCENARIO 				= "QuestScenario";

	/// <summary> [_QUEST-81]シーン名：フィールド侵入 </summary>
	public const string SCENE_QUEST_ENTER			= "QuestEnter";	

	/// <summary> [_QUEST-83]シーン名：フィールド </summary>
	public const string SCENE_QUEST_MAIN			= "QuestMain";	

	/// <summary> [_QUEST-98]シーン名：シングル　クエストメニュー </summary>
	public const string SCENE_QUEST_MENU	 		= "QuestMenu";	

	/// <summary> [_QUEST-97]シーン名：ワールドセレクト </summary>
	public const string SCENE_QUEST_WORLD_SELECT	= "QuestWorldSelect";	

	/// <summary> [_QUEST-84]シーン名：ステージセレクト </summary>
	public const string SCENE_QUEST_STAGE_SELECT	= "QuestStageSelect";	

	/// <summary> [_QUEST-95]シーン名：ヘルパーキャラセレクト </summary>
	public const string SCENE_QUEST_SUPPORT_SELECT	= "QuestSupportSelect";	

	/// <summary> [_QUEST-82]シーン名：パーティー編成 </summary>
	public const string SCENE_QUEST_PARTY_SELECT	= "QuestPartySelect";	

	/// <summary> [_MQUEST-37,_MQUEST-47]シーン名：マルチエリア(マルチクエストのエリア５に行く前の選択画面,マルチクエストのエリア１～４) </summary>
	public const string SCENE_QUEST_MULTI_SELECT = "QuestMultiStageSelect";

	/// <summary> [_MQUEST-02]シーン名：ルーム選択 </summary>
	public const string SCENE_QUEST_ROOM_SELECT     = "QuestRoomSelect";

	/// <summary> [_MQUEST-09]シーン名：ルーム　</summary>
	public const string SCENE_QUEST_ROOM_INSIDE     = "QuestRoomInside";

	/// <summary> シーン名：マルチクエストのマルチステージ </summary>
	public const string SCENE_MULTI_QUEST_ROOM      = "MultiQuestRoom";

	/// <summary> シーン名：マルチクエストのマルチ結果 </summary>
	public const string SCENE_MULTI_QUEST_RESULT	= "MultiQuestResult";
	
	/// <summary> [_GACHA-03]シーン名：ガチャメニュー </summary>
	public const string SCENE_GACHA_MENU			= "GachaMenu";

	/// <summary> [_GACHA-04]シーン名：アニメーション_準備 </summary>
	public const string SCENE_GACHA_READY_ANIMATION	= "GachaAni1";

	/// <summary> [_GACHA-08]シーン名：ガチャ結果 </summary>
	public const string SCENE_GACHA_RESULT			= "GachaResult";	

	/// <summary> [_GACHA-09]シーン名：アニメーション_ゲット </summary>
	public const string SCENE_GACHA_ANIMATION 		= "GachaAni2";	
	
	/// <summary> [_MONSTER-03]シーン名：スピリット画面メニュー </summary>
	public const string SCENE_MONSTER_MENU			= "MonsterMenu";	

	/// <summary> [_MONSTER-51]シーン名：スピリット：クローン元選択 </summary>
	public const string SCENE_MONSTER_CLONE			= "MonsterClone";	

	/// <summary> [_MONSTER-42]シーン名：スピリット：デッキ編成 </summary>
	public const string SCENE_MONSTER_DECK_MAKING	= "MonsterDeckMaking";	

	/// <summary> [_MONSTER-04]シーン名：スピリット：精錬 </summary>
	public const string SCENE_MONSTER_ELABORATION	= "MonsterElaboration";	

	/// <summary> [_MONSTER-08]シーン名：スピリット：精錬アニメーション </summary>
	public const string SCENE_MONSTER_ELABORATION_EFFECT = "MonsterElaborationAni";	

	/// <summary> [_MONSTER-14]シーン名：スピリット：進化 </summary>
	public const string SCENE_MONSTER_EVOLUTION		= "MonsterEvolution";	

	/// <summary> [_MONSTER-20]シーン名：スピリット：進化アニメーション </summary>
	public const string SCENE_MONSTER_EVOLUTION_EFFECT = "MonsterEvolutionAni";	

	/// <summary> [_MONSTER-21]シーン名：スピリット：一覧 </summary>
	public const string SCENE_MONSTER_LIST			= "MonsterList";

	/// <summary> [_MONSTER-23]シーン名：スピリット：詳細 </summary>
	public const string SCENE_MONSTER_DETAIL		= "MonsterDetail";

	/// <summary> [_MONSTER-34]シーン名：スピリット：覚醒 </summary>
	public const string SCENE_MONSTER_AWAKEN		= "MonsterAwaken";	
	
	/// <summary> [_ACCESSORY-02]シーン名：魔具：画面メニュー </summary>
	public const string SCENE_ACCESSORY_MENU		= "AccessoryMenu";	

	/// <summary> [_ACCESSORY-04]シーン名：魔具：設定 </summary>
	public const string SCENE_ACCESSORY_EQUIP		= "AccessoryEquip";	

	/// <summary> [_ACCESSORY-21]シーン名：魔具：作成 </summary>
	public const string SCENE_ACCESSORY_CREATE		= "AccessoryRecipe";
	
	/// <summary> [_ACCESSORY-12]シーン名：魔具：図鑑 </summary>
	public const string SCENE_ACCESSORY_CATALOG		= "AccessoryCatalog";	

	/// <summary> [_ACCESSORY-14]シーン名：魔具：詳細 </summary>
	public const string SCENE_ACCESSORY_DETAIL		= "AccessoryDetail";	

	/// <summary> シーン名：ソーシャル：フレンド管理（はい/いいえの選択画面） </summary>
	public const string SCENE_FRIEND_MENU			= "FriendMenu";	

	/// <summary> [_FRIEND-03]シーン名：ソーシャル：フレンド管理一覧（フレンド一覧） </summary>
	public const string SCENE_FRIEND_LIST			= "FriendList";	


	/// <summary> [_FRIEND-15]シーン名：ソーシャル：フレンド管理　フレンド申請 </summary>
	public const string SCENE_FRIEND_REQUEST		= "FriendRequest";

	/// <summary> [_FRIEND-23]シーン名：ソーシャル：フレンド申請管理（申請一覧　全承認/全拒否） </summary>
	public const string SCENE_FRIEND_REQUESTED		= "FriendRequested";	
	
	/// <summary> [_OPTION-09]シーン名：その他 </summary>
	public const string SCENE_OPTION_MENU			= "OptionMenu";

	/// <summary> [_OPTION-05]シーン名：その他：プロフィール </summary>
	public const string SCENE_PROFILE				= "UserProfile";

	/// <summary> [_OPTION-03]シーン名：その他：設定 </summary>
	public const string SCENE_SETTING				= "Setting";	

	/// <summary> [_OTHER-02]シーン名：その他：スピリット図鑑 </summary>
	public const string SCENE_MONSTER_DICTIONARY	= "MonsterDictionary";	

	/// <summary> [_OPTION-06]シーン名：その他：ヘルプ </summary>
	public const string SCENE_HELP					= "HelpMenu";

	/// <summary> [_OPTION-07]シーン名：その他：お問い合わせ </summary>
	public const string SCENE_CONTRACT				= "Contract";	

	/// <summary> [_OPTION-08]シーン名：その他：マルチデバイス </summary>
	public const string SCENE_MULTI_DEVICE			= "MultiDevice";	

	/// <summary> [_PRESENT-01]シーン名：送られてきたギフト一覧 </summary>
	public const string SCENE_PRESENT_BOX			= "PresentBox";

	// other
	/// <summary> [_ACHIEVEMENT-06]シーン名：キャンペーン（課題） </summary>
	public const string SCENE_ACHIEVEMENT_MENU		= "AchievementMenu";	

	/// <summary> [_CSHOP-03]シーン名：ショップメニュー </summary>
	public const string SCENE_SHOP_MENU 			= "ShopMenu";			

	/// <summary> [_CSHOP-07]シーン名：マナ購入 </summary>
	public const string SCENE_SHOP_MANA 			= "ShopMana";		

	/// <summary> シーン名：メンテナンス時の内部シーン </summary>
	public const string SCENE_MAINTENANCE			= "Maintenance";	


	// Resources Informations.
	/// <summary> キャラクターモデル保存場所 </summary>
	public const string CHARACTER_MODEL_PATH						= "Contents/Models/Characters/";

	/// <summary> キャラクターモデル保存場所 </summary>
	public const string CHARACTER_MODEL_MODEL_PATH						= CHARACTER_MODEL_PATH + "Models/";

	/// <summary> キャラクターイメージ保存場所 </summary>
	public const string CHARACTER_IMAGES_PATH						= "Contents/Models/Characters/Images/";

	/// <summary> キャラクターアイコン保存場所 </summary>
	public const string CHARACTER_IMAGES_ICONS_PATH					= "Contents/Models/Characters/Images/Icons/Textures/";

	/// <summary> キャラクター詳細画像保存場所 </summary>
	public const string CHARACTER_IMAGES_PROFILES_PATH				= "Contents/Models/Characters/Images/Profiles/";

	/// <summary> その他キャラクター保存場所 </summary>
	public const string CHARACTER_OPTIONS_PATH						= "Contents/Models/Characters/Options/";

	/// <summary> エフェクト保存場所 </summary>
	public const string CHARACTER_EFFECTS_PATH						= "Contents/Models/Characters/Effects/";

	/// <summary> スキル保存場所 </summary>
	public const string CHARACTER_EFFECTS_SKILL_PATH				= "Contents/Models/Characters/Effects/Skill/";

	/// <summary> [_UNITE-04] ユナイト時エフェクト保存場所 </summary>
	public const string CHARACTER_EFFECTS_EVOLUTION_PATH			= "Contents/Models/Characters/Effects/Evolution/";

	/// <summary> クエスト用のオプション保存場所 </summary>
	public const string QUEST_OPTIONS_PATH = "Contents/Models/Quest/Options/";
	
	/// <summary> クエスト用のドロップアイテムのパス</summary>
	public const string QUEST_DROPS_PATH = "Contents/Models/Quest/Drops/";
	
	/// <summary> ステージモデル保存場所 </summary>
	public const string STAGE_MODEL_PATH							= "Contents/Models/Stages/Models/";
	
	/// <summary> Prefabモデル保存場所 </summary>
	public const string PREFAB_STATIC_PATH							= "Components/Static";

	/// <summary> クエスト用のボス登場エフェクトのパス</summary>
	public const string QUEST_EFFECT_BOSS_WARNING_PATH				= "Contents/Models/Quest/Effects/BossWarning/";

	/// <summary> AssetBundle用のパス</summary>
	public const string ASSET_BUNDLE_PATH							= "AssetBundle/";

	/// <summary> プレイヤーモデルのパス</summary>
	public const string PLAYER_BASE_MODEL_PATH						= "Contents/Models/Base/Player/"; 

	/// <summary> エネミーモデルの基本パス</summary>
	public const string ENEMY_BASE_MODEL_PATH						= "Contents/Models/Base/Enemy/Prefabs/Enemy"; 

	/// <summary> [_SKILL-33]　オプションオブジェクトのパス</summary>
	public const string BASE_OPTION_PATH							= "Contents/Models/Base/Options/";

	/// <summary> ロックオンマークのオブジェクト名</summary>
	public const string BASE_OPTION_LOCK_ON_MARK					= "BaseLockOnMark"; 

	/// <summary> ダメージ表示ラベルのオブジェクト名</summary>
	public const string BASE_OPTION_DAMAGE_LABEL					= "BaseDamageLabel"; 

	/// <summary> HPオブジェクトのオブジェクト名</summary>
	public const string BASE_OPTION_BASE_HP							= "BaseHp"; 

	/// <summary> [_SKILL-33] マークオブジェクトのオブジェクト名</summary>
	public const string BASE_OPTION_BASE_MARK						= "BaseMark"; 

	// 時刻に関する定数
	/// <summary> 時刻定数</summary>
	public const string UTC_LOCAL_TIME_TOKYO_SECONDS				= "32400"; 
	/// <summary> アプリが非アクティブになってサーバー通信出来なくてもよくなる時間(秒) </summary>
	public const int APPLICATION_SLEEP_TIME_OUT_SECONDS				= 600; 

	/// <summary> スタミナの回復時間(秒) </summary>
	public const double AP_RECOVERY_TIME							= 300; 
	/// <summary> スタミナの回復量 </summary>
	public const int AP_RECOVERY_AMOUNT								= 1; 

	/// <summary> キャラクター移動線の最大数 </summary>
	public const int CHARACTER_SWIPE_LINE_MAX_NUM					= 2000;			

	/// <summary> キャラクターオプション情報 マーク板</summary>
	public const string CHARACTER_OPTION_CHARACTER_MARK				= "CharacterMark";

	/// <summary> キャラクターオプション情報 スキル呼出アニメーション </summary>
	public const string CHARACTER_OPTION_CHARACTER_INVOKE			= "CharacterInvoke";

	/// <summary> キャラクターオプション情報 ダメージ表示 </summary>
	public const string CHARACTER_OPTION_CHARACTER_DAMAGE_LABEL		= "CharacterDamageLabel";

	/// <summary> キャラクターオプション情報 タップ判定 </summary>
	public const string CHARACTER_OPTION_TOUCH_TRIGGER				= "TouchTrigger";

	/// <summary> キャラクターオプション情報 接触判定 </summary>
	public const string CHARACTER_OPTION_CONTACT_TRIGGER			= "ContactTrigger";

	/// <summary> キャラクターオプション情報 スキル発動目標表示システム </summary>
	public const string CHARACTER_OPTION_SKILL_TARGET_POINTER		= "SkillTargetPointer";

	/// <summary> ユナイト線上に描画する線玉の名称</summary>
	public const string CHARACTER_OPTION_EVOLUTION_LINE_BALL		= "EvolutionLineBall";

	/// <summary> [_UNITE-27] ユナイト可能時のエフェクトの名称</summary>
	public const string CHARACTER_OPTION_EVOLUTION_ENABLE_EFFECT	= "EvolutionEnableEffect";

	/// <summary> キャラクターオプション情報 影</summary>
	public const string CHARACTER_OPTION_CHARACTER_SHADOW			= "CharacterShadow";

	/// <summary> キャラクターオプション情報 丸印選択</summary>
	public const string CHARACTER_OPTION_CHARACTER_SELECT_MARK		= "CharacterSelectMark";

	/// <summary> キャラクターオプション情報 HP</summary>
	public const string CHARACTER_OPTION_CHARACTER_HP				= "CharacterHp";

	/// <summary> キャラクターオプション情報 AI矢印</summary>
	public const string CHARACTER_OPTION_CHARACTER_NAVIGATOR		= "CharacterNavigator";

	/// <summary> キャラクターオプション情報 ロックオンマーク</summary>
	public const string CHARACTER_OPTION_CHARACTER_LOCK_ON_MARK		= "CharacterLockOnMark";

	/// <summary> キャラクターオプション情報 やられ状態</summary>
	public const string CHARACTER_OPTION_CHARACTER_DEFEATED			= "CharacterDefeated";

	/// <summary> キャラクターオプション情報 コメント</summary>
	public const string CHARACTER_OPTION_CHARACTER_COMMENT			= "CharacterComment";

	/// <summary> キャラクターオプション情報 ユナイトラベル</summary>
	public const string CHARACTER_OPTION_CHARACTER_UNITE_LABEL		= "CharacterUniteLabel";

	/// <summary> [_UNITE-09] ユナイト融合効果</summary>
	public const string CHARACTER_OPTION_EVOLUTION_FUSION			= "EvolutionFusion";

	/// <summary> [_UNITE-19] ユナイト可能効果</summary>
	public const string CHARACTER_OPTION_EVOLUTION_ENABLE			= "EvolutionEnableLine";

	/// <summary> [_SKILL-15] キャラクタースキル遅延時の板の名前</summary>
	public const string CHARACTER_OPTION_CHARACTER_GATHER_BALLOON	= "CharacterGatherBalloon";

	/// <summary> [_SKILL-26] スキルの演出に必要なテンションゲージ名</summary>
	public const string CHARACTER_OPTION_CHARACTER_READY_SKILL_EFFECT	= "SkillTensionGauge";

	/// <summary> [_STATUS-26] キャラクター状態アイコン</summary>
	public const string CHARACTER_OPTION_CHARACTER_CONDITION		= "CharacterConditionLabel";

	/// <summary> サウンドエフェクトの名前 </summary>
	public const string CHARACTER_OPTION_CHARACTER_SOUND_EFFECT		= "CharacterSoundEffect";			

	/// <summary> デバッグ用のモデルの場所(社内) </summary>
	public const string CHARACTER_RESOURCES_PATH_FOR_DEBUG			= "temp/Models/Character/";				

	/// <summary> [_SKILL-34] プレイヤーキャラクターの移動の跡を取っておく配列を管理する数 </summary>
	public const int CHARACTER_MOVE_HISTORY_LIST_MAX_COUNT			= 10;						

	/// <summary> デフォルト時のAIの攻撃時間間隔 </summary>
	public const float CHARACTER_DEFAULT_ATTACK_TIME_SPAN			= 4.0f;						

	/// <summary> 毒状態時に行うダメージの時間間隔 </summary>
	public const float CHARACTER_POISONED_TIME_SPAN					= 3.0f;						
	
	//
	/// <summary> オブジェクト画像保存場所 </summary>
	public const string OBJECT_TEXTURE_PATH							= "Images/Objects/Object_";	

	/// <summary> ショップのアイテム画像保存場所 </summary>
	public const string SHOPITEM_TEXTURE_PATH						= "Images/ShopItems/Mana_";	

	// リストのアイコン保存場所
	/// <summary> クエストリスト画像保存場所 </summary>
	public const string QUEST_LIST_TEXTURE_PATH						= "Images/ForQuest/";			

	/// <summary> ガチャ画像保存場所 </summary>
	public const string GACHA_TEXTURE_PATH							= "Images/Buttons/";		

	/// <summary> レシピ画像保存場所 </summary>
	public const string RECIPE_TEXTURE_PATH							= "Images/Recipes/Recipe_";	

	/// <summary> [_MQUEST-45] サポートキャラデッキ上のリストの番号 </summary>
	public const int QUEST_SUB_CHARACTER_DECK_ORDER					= 5;			

	/// <summary> [_MQUEST-58] ヘルパースピリットデッキ上のリストの番号 </summary>
	public const int QUEST_SUPPORT_CHARACTER_DECK_ORDER				= 6;			

											
	//
	// 共通画像の番号
	/// <summary> 共通画像の番号 空白 </summary>
	public const string COMMON_IMAGE_ID_BLANK						= "000000000";	

	/// <summary> 番号 ？ </summary>
	public const string COMMON_IMAGE_ID_QUESTION					= "000000001";	

	/// <summary> 番号 削除 </summary>
	public const string COMMON_IMAGE_ID_REMOVE						= "000000002";	

											
	//
	// 基礎設定
	/// <summary> データベースを保存するファイル名 </summary>
	public const string DB_FILE_NAME									= "/crossspirits.db";

	/// <summary> 拡張子FBX </summary>
	public const string EXTENSION_FBX								= ".fbx";				

	/// <summary> キャラクタータグ </summary>
	public const string CHARACTER_TAG								= "Character";			

	//
	// basic values
	public const float FLOAT_ZERO									= 0.0f;
	/// <summary>
	/// FLOAT_ONE has the same value as COEFFICIENT_BASE and DISTANCE_COEFFICIENT (both 1.0f), but
	/// it is declared separately. Multiplying by any of them leaves a value unchanged only while
	/// that constant stays 1.0f.
	/// </summary>
	public const float FLOAT_ONE 									= 1.0f;
	/// <summary>
	/// These angles are in degrees, not radians. A value passed to Unity's Mathf.Sin or Mathf.Cos
	/// has to be multiplied by Mathf.Deg2Rad first, while Quaternion.Euler takes degrees as they
	/// are.
	/// </summary>
	public const float ANGLE90										= 90.0f;
	/// <summary>
	/// 45 is 360 / 8 and exactly half of ANGLE90.
	/// </summary>
	public const float ANGLE45										= 45.0f;
	/// <summary>
	/// 22.5 is half of ANGLE45 and a quarter of ANGLE90, i.e. 360 / 16. The three angles keep their
	/// 1 : 2 : 4 ratio only while they are edited together. All three are exact in float, so 22.5f
	/// + 22.5f equals ANGLE45 exactly.
	/// </summary>
	public const float ANGLE22_5									= 22.5f;
	public const int   INT_ZERO 									= 0;
	public const int   INT_ONE 										= 1;
	/// <summary>
	/// INT_TRUE holds the same value as INT_ONE, and INT_FALSE the same as INT_ZERO, yet each is a
	/// separate constant. A check written against INT_TRUE also accepts a value set from INT_ONE,
	/// but editing one of the pair does not move the other. True is encoded as 1 and false as 0, so
	/// any other value, such as 2 or -1, matches neither flag.
	/// </summary>
	public const int   INT_TRUE 									= 1;
	/// <summary>
	/// Zero encodes false. As with INT_TRUE, a value that is neither 0 nor 1 matches neither flag.
	/// </summary>
	public const int   INT_FALSE 									= 0;
	public const string STRING_EMPTY								= "";
	/// <summary>
	/// STRING_ZERO and STRING_ONE are the text forms of INT_ZERO and INT_ONE, for places where a
	/// value travels as a string. "0" is also the text of APPLICATION_DEFAULT_PUSH_SETTING, and "1"
	/// is the text of API_ERROR_DEFAULT_CODE and of several DEBUG ids. Each of those is declared on
	/// its own, so changing STRING_ONE changes none of them. String == in C# compares ordinally, so
	/// " 1" or "01" does not equal STRING_ONE.
	/// </summary>
	public const string STRING_ZERO								= "0";
	public const string STRING_ONE									= "1";
	/// <summary>
	/// This is the player limit for a Photon room. As a const, the value 3 is copied into each
	/// referencing call site at compile time. Code that uses it must be rebuilt after a change, or
	/// it keeps the old number.
	/// </summary>
	public const int   PHOTON_MAX_PLAYER_AMOUNT						= 3;
	/// <summary>
	/// The room name is fixed text. Ordinal comparison is case-sensitive, so "singleRoom" or
	/// "SingleRoom " would be treated as a different name from this one.
	/// </summary>
	public const string PHOTON_SINGLE_MODE_ROOM_NAME					= "SingleRoom";
	
	/// <summary>
	/// The player side is team 1 and the NPC side is team 2. The two ids must stay distinct, so
	/// that a test for one side never matches the other. Neither id is 0, so INT_ZERO, or the
	/// default value of an unset int field, does not name either team.
	/// </summary>
	public const int   QUEST_PLAYER_TEAM_ID							= 1;
	/// <summary>
	/// The NPC team id must differ from QUEST_PLAYER_TEAM_ID; setting both to the same number would
	/// put NPCs and players on one side.
	/// </summary>
	public const int   QUEST_NPC_TEAM_ID								= 2;
	/// <summary>
	/// Tension is capped by an int ceiling of 10000, while the step on the next line is a float, so
	/// the two meet in mixed int/float arithmetic. At 50 per step, an empty gauge reaches the cap
	/// in 10000 / 50 = 200 steps. Changing either value changes that count; for example, a step of
	/// 40 gives 250 steps.
	/// </summary>
	public const int   QUEST_PLAYER_MAX_TENSION						= 10000;
	/// <summary>
	/// This is the amount added to tension on each timer increase. 50.0f is exact in single
	/// precision, and so is every multiple of it up to 10000, because floats hold whole numbers
	/// exactly up to 16,777,216. Summing 200 steps therefore lands on exactly 10000 rather than
	/// just below or above it. A step that is not an exact binary fraction, such as 0.1f, would not
	/// have that property.
	/// </summary>
	public const float QUEST_PLAYER_TENSION_TIMER_INCREASE_AMOUNT		= 50.0f;
	
	/// <summary> [_SYSTEM-04] カメラの基本速さの数値 </summary>
	public const float CAMERA_NORMAL_SPEED							= 16f;
	/// <summary> [_SKILL-38] 主人公の変身クールタイム</summary>
	public const float EVOLUTION_COOL_TIME							= 5.0f;
	/// <summary> [_ALL-51] 基本数値</summary>
	public const float COEFFICIENT_BASE								= 1.0f;
	/// <summary> [_ALL-51] 属性・相手に対して優位属性</summary>
	public const float COEFFICIENT_ATTACK_ATTRIBUTE_COMPATIBLE		= 0.5f;
	/// <summary> [_ALL-51] 属性・相手に対して普通属性</summary>
	public const float COEFFICIENT_ATTACK_ATTRIBUTE_NORMAL			= 0.0f;
	/// <summary> [_ALL-51] 属性・相手に対して劣位属性</summary>
	public const float COEFFICIENT_ATTACK_ATTRIBUTE_INCOMPATIBLE	= -0.5f;
	/// <summary> [_ALL-51] HP上昇に利用する単位数値</summary>
	public const int COEFFICIENT_HP_ADDITION						= 10;
	/// <summary> [_ALL-51] 攻撃力上昇に利用する単位数値</summary>
	public const int COEFFICIENT_ATK_ADDITION						= 5;
	/// <summary> 毒状態時のダメージを与える時間の間隔</summary>
	public const float QUEST_POISON_TIME							= 3.0f;
	
	/// <summary> [_UNITE-04] 距離の参照数値 </summary>
	public const float DISTANCE_COEFFICIENT 						= 1.0f;

	/// <summary> [_SKILL-54] キャラ選択範囲の矢印 </summary>
	public const string SELECT_CHARACTER_RANGE_ARROW = "Contents/Models/Common/Arrow/Sphere";

	/// <summary> [_SKILL-54] アクティブスキル範囲のPrefabのパス </summary>
	public const string ACTIVE_POOL_PATH = "Contents/Models/Quest/Options/ActiveSkillPool/";

	/// <summary> [_PRESENT-03]1ページ上の表示数 </summary>
	public const int PRESENT_PAGE = 10;

	//////////////////////////////////////
	/// キャラクターのモーション指定

	/// <summary> [_QUEST-08]idle </summary>
	public const string CHARACTER_ANIMATION_NAME_IDLE = "idle";
	
	/// <summary> [_QUEST-08][_QUEST-36]move </summary>
	public const string CHARACTER_ANIMATION_NAME_MOVE = "move";
	
	/// <summary> [_QUEST-08]attack </summary>
	public const string CHARACTER_ANIMATION_NAME_ATTACK = "attack";
	
	/// <summary> [_QUEST-08]danger </summary>
	public const string CHARACTER_ANIMATION_NAME_DANGER = "danger";
	
	/// <summary> [_QUEST-08]win </summary>
	public const string CHARACTER_ANIMATION_NAME_WIN = "win";
	
	/// <summary> [_QUEST-08]lose </summary>
	public const string CHARACTER_ANIMATION_NAME_LOSE = "lose";
	
	/// <summary> [_QUEST-08]skill </summary>
	public const string CHARACTER_ANIMATION_NAME_SKILL = "skill";
	//////////////////////////////////////
	
	/// <summary> [_SKILL-25]AIの待機最大時間 </summary>
	public const int CHARACTER_AI_IDLE_MAX_TIME = 3;

	
	/// <summary> [_ALL-60]通信タイムアウト：API呼出時 </summary>
	public const float API_TIME_OUT							= 20.0f;
	
	/// <summary> [_ALL-60]通信タイムアウト：ダウンロード時 </summary>
	public const float DOWNLOAD_TIME_OUT						= 20.0f;
	
	/// <summary> [_ALL-60]通信タイムアウト：アセットバンドル時 </summary>
	public const float ASSET_BUNDLE_TIME_OUT					= 20.0f;
	
	// API
	/// <summary> API URLのプロトコル </summary>
	public const string API_PROTOCOL_HTTP						= "http://";

	/// <summary> API URLのタイプ キャラクター </summary>
	public const string API_TYPE_CHARACTER						= "char/";
	
	/// <summary> API URLのタイプ 魔具 </summary>
	public const string API_TYPE_ACCESSORY						= "accessory/";
	
	/// <summary> API URLのタイプ 合成 </summary>
	public const string API_TYPE_CRAFT						= "craft/";
	
	/// <summary> API URLのタイプ クエスト </summary>
	public const string API_TYPE_QUEST						= "quest/";
	
	/// <summary> API URLのタイプ リカバー </summary>
	public const string API_TYPE_RECOVER						= "recover/";
	
	/// <summary> API URLのタイプ ユーザー </summary>
	public const string API_TYPE_USER						= "user/";
	
	/// <summary> API URLのタイプ チュートリアル </summary>
	public const string API_TYPE_TUTORIAL						= "tutorial/";
	
	/// <summary> API URLのタイプ ギフト</summary>
	public const string API_TYPE_GIFT						= "gift/";
	
	/// <summary> API URLのタイプ シナリオ </summary>
	public const string API_TYPE_SCENARIO						= "scenario/";
	
	/// <summary> API URLのタイプ 招待 </summary>
	public const string API_TYPE_INVITE						= "invite/";
	
	/// <summary> API URLのタイプ ソーシャル フレンド </summary>
	public const string API_TYPE_FRIEND						= "friend/";
	
	/// <summary> API URLのタイプ 図鑑 </summary>
	public const string API_TYPE_BOOK						= "book/";
	
	/// <summary> API URLのタイプ ガチャ</summary>
	public const string API_TYPE_GACHA						= "gacha/";
	
	/// <summary> API URLのタイプ クロン </summary>
	public const string API_TYPE_CROHN						= "crohn/";
	
	/// <summary> API URLのタイプ その他（共通） </summary>
	public const string API_TYPE_OTHER = "other/";
	
	/// <summary> API URLのタイプ 実績 </summary>
	public const string API_TYPE_ACHIEVEMENT						= "achievement/";
	
	/// <summary> API URLのタイプ ショップ </summary>
	public const string API_TYPE_CSHOP						= "cshop/";

	/// <summary> API URLのタイプ プッシュ </summary>
	public const string API_TYPE_PUSH						= "push/";

	/// <summary> API URLのタイプ 装備 </summary>
	public const string API_TYPE_ITEM						= "item/";

	/// <summary> API URLのタイプ コード </summary>
	public const string API_TYPE_CODE						= "code/";

	/// <summary> API URLのタイプ デバイス</summary>
	public const string API_TYPE_DEVICE						= "device/";

	/// <summary> API URLのタイプ 特化 </summary>
	public const string API_TYPE_SPECIALIZED				= "specialized/";
	
	/// <summary> [_ALL-60] API送受信に使用する投稿名 </summary>
	public const string API_POST_NAME							= "json_post";

	/// <summary> API名GetMasterAccessoryInfo 魔具のマスター情報を取得 </summary>
	public const string API_NAME_GET_MASTER_ACCESSORY_INFO 	= "getMasterAccessoryInfo";
	
	/// <summary> [_ACCESSORY-26]API名GetUserAccessoryInfo ユーザーの魔具情報を取得 </summary>
	public const string API_NAME_GET_USER_ACCESSORY_INFO  	= "getUserAccessoryInfo";
	
	/// <summary> [_ACCESSORY-04]API名SetAccessory 魔具装着 </summary>
	public const string API_NAME_SET_ACCESSORY  			= "setAccessory";
	
	/// <summary> [_ACCESSORY-14]API名SellAccessory 魔具売却 </summary>
	public const string API_NAME_SELL_ACCESSORY  			= "sellAccessory";
	
	/// <summary> [_MONSTER-22]API名GetMasterCharInfo キャラクターのマスター情報を取得 </summary>
	public const string API_NAME_GET_MASTER_CHAR_INFO 		= "getMasterCharInfo";
	
	/// <summary> API名GetUserCharInfo キャラクターのユーザー固有の情報を取得 </summary>
	public const string API_NAME_GET_USER_CHAR_INFO 		= "getUserCharInfo";
	
	/// <summary> [_DECK-06]API名GetUserParty  [デッキ構成]ユーザー構成の呼び出し </summary>
	public const string API_NAME_GET_USER_PARTY 			= "getUserParty";
	
	/// <summary> [_DECK-04][_DECK-05]API名SetUserParty 【ユーザーパーティー設定】ユーザー構成を保存。 </summary>
	public const string API_NAME_SET_USER_PARTY 			= "setUserParty";
	
	/// <summary> [_MONSTER-54]API名SellChar 【キャラクター売却】キャラクター売却 </summary>
	public const string API_NAME_SELL_CHAR 					= "sellChar";
	
	/// <summary> [_MONSTER-22]API名SetCharLock キャラクターロック設定 </summary>
	public const string API_NAME_SETCHARLOCK				="setCharLock";
	
	/// <summary> [_RECORD-26]API名Combine 【結合】 </summary>
	public const string API_NAME_COMBINE					= "combine";
	
	/// <summary> [_CHANGE-xx]API名Evolve 【進化】 </summary>
	public const string API_NAME_EVOLVE						= "evolve";

	// 合成
	/// <summary> API名 execCraft 【合成】合成実行 </summary>
	public const string API_NAME_EXEC_CRAFT					= "execCraft";

	/// <summary> API名 getCraftList 【合成】合成リスト </summary>
	public const string API_NAME_GET_CRAFT_LIST				= "getCraftList";
	
	/// <summary> [_INGREDIENTS-12]API名 GetMasterMaterialInfo 【素材図鑑】素材リスト </summary>
	public const string API_NAME_GET_MASTER_MATERIAL_INFO	= "getMasterMaterialInfo";

	/// <summary> [_INGREDIENTS-13]API名 SellMaterial 【素材図鑑】素材売却 </summary>
	public const string API_NAME_SELL_MATERIAL 				= "sellMaterial";
	
	/// <summary> API名GetWorldList 【クエスト】　ワールドリスト </summary>
	public const string API_NAME_GET_WORLD_LIST 			= "getBigMapList";
	
	/// <summary> API名GetAreaList 【クエスト】　エリアリスト </summary>
	public const string API_NAME_GET_AREA_LIST 				= "getSmallMapList";
	
	/// <summary> API名GetStageList 【クエスト】　ステージリスト </summary>
	public const string API_NAME_GET_STAGE_LIST 			= "getAreaList";
	
	/// <summary> [_MQUEST-39]API名GetQuestList 【クエスト】　クエストリスト </summary>
	public const string API_NAME_GET_QUEST_LIST 			= "getQuestList";
	
	/// <summary> API名StartQuest 【クエスト】　クエスト開始 </summary>
	public const string API_NAME_START_QUEST 				= "startQuest";
	
	/// <summary> API名EndQuest 【クエスト】　クエスト終了 </summary>
	public const string API_NAME_END_QUEST 					= "endQuest";
	
	/// <summary> [_QUEST-89] API名 RetireQuest 【クエスト】　クエスト棄権 </summary>
	public const string API_NAME_RETIRE_QUEST 				= "retireQuest";
	
	/// <summary> [_MQUEST-05][_MQUEST-06][_MQUEST-10] API名 QuestContinue 【クエスト】　クエストのコンティニュー </summary>
	public const string API_NAME_CONTINUE_QUEST				= "continueQuest";
	
	/// <summary> [_MQUEST-21][_MQUEST-22] API名 StartMultiQuest　【マルチクエスト】　クエスト開始 </summary>
	public const string API_NAME_START_MULTI_QUEST			= "startMultiQuest";
	
	/// <summary> [_MQUEST-21][_MQUEST-22] API名 EndMultiQuest 【マルチクエスト】　クエスト終了 </summary>
	public const string API_NAME_END_MULTI_QUEST			= "endMultiQuest";

	/// <summary> [_SOCIAL-06][_FRIEND-18]API名 GetUserList 【ソーシャル】　他プレイヤーリスト（プロフィール用） </summary>
	public const string API_NAME_GET_USER_LIST				= "getUserList";

	/// <summary> [_STAMINA-00]API名 ChargeElement 【スタミナ】充電 </summary>
	public const string API_NAME_CHARGE_ELEMENT				= "chargeElement";

	/// <summary> [_STAMINA-04]API名 DecreaseElement 【スタミナ】消費 </summary>
	public const string API_NAME_DECREASE_ELEMENT			= "decreaseElement";
	
	/// <summary> API名GetInfo 【その他】　インフォメーション一覧</summary>
	public const string API_NAME_GET_INFO 					= "getInfo";
		
	/// <summary> [_OPTION-16]API名getUserInfo【その他】　自分のプロフィール情報 </summary>
	public const string API_NAME_GET_USER_INFO				= "getUserInfo";
	
	/// <summary> API名ExpandMaxVal 【その他】　フレンド増員 </summary>
	public const string API_NAME_EXPAND_MAX_VAL 			= "expandMaxVal";
	
	/// <summary> API名SetUserComment 【その他】　コメント設定 </summary>
	public const string API_NAME_SET_USER_COMMENT 			= "setUserComment";
	
	/// <summary> [_OPTION-17]API名SetLoginData 【その他】　ログインデータ設定 </summary>
	public const string API_NAME_SET_LOGIN_DATA 			= "setLoginData";
	
	/// <summary> API名SetUserSetting 【その他】　ユーザー設定 </summary>
	public const string API_NAME_SET_USER_SETTING 			= "setUserSetting";
	
	/// <summary> API名SetUserWarnFlg 【その他】　警告フラグ設定 </summary>
	public const string API_NAME_SET_USER_WARN_FLG 			= "setUserWarnFlg";
	
	/// <summary> API名SearchById 【紹介】　ID検索 </summary>
	public const string API_NAME_SEARCH_BY_ID 				= "searchById";
	
	/// <summary> API名Regist User 【start】　ユーザー登録 </summary>
	public const string API_NAME_REGIST_USER 				= "registUser";
	
	/// <summary> API名ChangeUsername 【その他】　名前変更 </summary>
	public const string API_NAME_CHANGE_NAME				= "changeUsername";

	/// <summary> API名SetFirstData 【START】　ユーザー登録　ゲーム情報の設定 </summary>
	public const string API_NAME_SET_FIRST_DATA 			= "setFristData";
	
	/// <summary> [_START-21][_START-22][_START-23]API名GetMaster 【START】　マスター情報取得 </summary>
	public const string API_NAME_GET_MASTER 				= "getMaster";

	/// <summary> [_START-220][_START-221][_START-22][_START-23]API名SetTutorialStatus 【START】　チュートリアル状態の設定 </summary>
	public const string API_NAME_SET_TUTORIAL_STATUS		= "setTutorialStatus";

	/// <summary> [_START-220][_START-221][_START-22][_START-23]API名GetTutorialStatus 【START】　チュートリアル状態の取得 </summary>
	public const string API_NAME_GET_TUTORIAL_STATUS		= "getTutorialStatus";

	/// <summary> [_HELP-10]API名GetChangeDeviceInfo 【機種変更】　機種変更情報受信 </summary>
	public const string API_NAME_GET_CHANGE_DEVICE_INFO		= "getChangeDeviceInfo";
	
	/// <summary> [_HELP-07]API名SetSecretWord 【機種変更】　合言葉設定 </summary>
	public const string API_NAME_SET_SECRET_WORD			= "setSecretWord";

	/// <summary> [_HELP-12]API名ChangeDevice 【機種変更】　機種変更 </summary>
	public const string API_NAME_CHANGE_DEVICE 				= "changeDevice";

	/// <summary> [_CHARACTER-01]API名GetDefName 【基礎キャラクター】　デフォルト名取得 </summary>
	public const string API_NAME_GET_DEF_NAME				= "getDefName";
	
	
	/// <summary> API名InstallFrom アプリを導入した経路(ex 友達から紹介された、マイページからWEBに飛ぶなど) </summary>
	public const string API_NAME_INSTALL_FROM				= "installFrom";

	/// <summary> API名GetGiftList ギフトリスト </summary>
	public const string API_NAME_GET_GIFT_LIST				= "getGiftList";
	
	/// <summary> [_PRESENT-06][_PRESENT-07]API名ReceiveGift ギフト受取 </summary>
	public const string API_NAME_RECEIVE_GIFT				= "receiveGift";

	/// <summary> API名GetUserScenarioList シナリオリスト </summary>
	public const string API_NAME_GET_USER_SCENARIO_LIST 	= "getUserScenarioList";

	/// <summary> API名GetScenario シナリオ取得 </summary>
	public const string API_NAME_GET_SCNARIO_ 				= "getScenario";


	/// <summary> API名Input </summary>
	public const string API_NAME_INPUT						= "input";

	/// <summary> API名GetFriendInfo ソーシャル フレンド情報 </summary>
	public const string API_NAME_GET_FRIEND_INFO			= "getFriendInfo";

	/// <summary> API名SendRequest ソーシャル　フレンド申請 </summary>
	public const string API_NAME_SEND_REQUEST				= "sendRequest";

	/// <summary> API名CancelRequest ソーシャル　申請取り消し</summary>
	public const string API_NAME_CANCEL_REQUEST				= "cancelRequest";

	/// <summary> API名AgreeRequest ソーシャル フレンド承認</summary>
	public const string API_NAME_AGREE_REQUEST				= "agreeRequest";

	/// <summary> API名RefuseRequest ソーシャル　フレンド拒否</summary>
	public const string API_NAME_REFUSE_REQUEST				= "refuseRequest";

	/// <summary> API名RemoveFriend ソーシャル フレンド削除</summary>
	public const string API_NAME_REMOVE_FRIEND				= "removeFriend";

	/// <summary> API名SetFriendLock ソーシャル フレンドロック設定</summary>
	public const string API_NAME_SET_FRIEND_LOCK			= "setFriendLock";

	/// <summary> [_STATUS-76]API名ChkStatus 状態変化確認 </summary>
	public const string API_NAME_CHK_STATUS					= "chkStatus";

	/// <summary> API名GetUserBook 図鑑情報取得 </summary>
	public const string API_NAME_GET_USER_BOOK				= "getUserBook";

	/// <summary> API名SetEncountOnly 図鑑　遭遇のみ設定 </summary>
	public const string API_NAME_SET_ENCOUNT_ONLY			= "setEncountOnly";
	
	/// <summary> API名 GetAssetVer アセットの最新バージョンを取得 </summary>
	public const string API_NAME_GET_ASSET_VER				= "getAssetVer";
	
	///// API その他
	// 共通
	/// <summary> API名 GetMultiLang 多言語リスト取得 </summary>
	public const string API_NAME_GET_MULTI_LANG				= "getMultiLang";
	
	/// <summary> [_INFO-07][_INFO-08][_INFO-09] API名 GetInfoContents インフォメーション詳細 </summary>
	public const string API_NAME_GET_INFO_CONTENTS			= "getInfoContnts";
	
	/// <summary> [_INFO-21] API名 GetNewInfoCount 未読確認 </summary>
	public const string API_NAME_GET_NEW_INFO_COUNT			= "getNewInfoCount";

	// クリスタルショップ
	/// <summary> API名 GetCrystalList クリスタルリスト取得 </summary>
	public const string API_NAME_GET_CRYSTAL_LIST			= "getCrystalList";

	/// <summary> API名 ChangeAdultLv クリスタル購入　年齢確認 </summary>
	public const string API_NAME_CHANGE_ADULT_LV			= "changeAdultLv";

	/// <summary> API名 ConnectConfirm クリスタル購入　接続確認 </summary>
	public const string API_NAME_CONNECT_CONFIRM			= "connectConfirm";

	/// <summary> API名 ConnectConfirmAndroid クリスタル購入　接続確認(Android) </summary>
	public const string API_NAME_CONNECT_CONFIRM_ANDROID	= "connectConfirmAndroid";

	/// <summary> API名 Cancel クリスタル購入　キャンセル(iOS) </summary>
	public const string API_NAME_CANCEL_APPLE				= "cancel";

	/// <summary> API名 CancelAndroid クリスタル購入　キャンセル(Android) </summary>
	public const string API_NAME_CANCEL_ANDROID				= "cancelAndroid";

	/// <summary> API名 AddCrystal クリスタル購入　付与 </summary>
	public const string API_NAME_ADD_CRYSTAL				= "addCrystal";

	/// <summary> API名 AddCrystalAndroid クリスタル購入　付与(Android) </summary>
	public const string API_NAME_ADD_CRYSTAL_ANDROID		= "addCrystalAndroid";

	/// <summary> [_BUYMANA-02][_BUYMANA-05][_BUYMANA-06][_BUYMANA-10] API名 Send マナ購入 </summary>
	public const string API_NAME_SEND 						= "send";

	// マルチデバイス
	/// <summary> API名 　GetDeviceSetting 　デバイス設定 </summary>
	public const string API_NAME_GET_DEVICE_SETTING			= "getDeviceSetting";
	/// <summary> [_MULTIACT-02][_MULTIACT-12]API名 　GetMultiInfo 　マルチデバイス情報 </summary>
	public const string API_NAME_GET_MULTI_INFO 			= "getMultiInfo";
	
	/// <summary> [_MULTIACT-13]API名 　AddMultiDevice 　機器追加 </summary>
	public const string API_NAME_ADD_MULTI_DEVICE			= "addMultiDevice";
	
	/// <summary> [_MULTIACT-15]API名 　DelAllMultiDevice 　全部削除 </summary>
	public const string API_NAME_DEL_ALL_MULTI_DEVICE		= "delAllMultiDevice";
	
	/// <summary> [_MULTIACT-18]API名 　DelOneMultiDevice 　個別削除 </summary>
	public const string API_NAME_DEL_ONE_MULTI_DEVICE 		= "delOneMultiDevice";
	
	/// <summary> [_MULTIACT-21]API名 　UpdateLoginDevice 　使用機器登録 </summary>
	public const string API_NAME_UPDATE_LOGIN_DEVICE		= "updateLoginDevice";
	
	/// <summary> [_MULTIACT-24]API名 　UpdateMultiDevice 　マルチデバイス更新 </summary>
	public const string API_NAME_UPDATE_MULTI_DEVICE 		= "updateMultiDevice";

	/// <summary> [_GACHA-00][_GACHA-31]API名GetGachaList 【ガチャ】　ガチャリスト（複数） </summary>
	public const string API_NAME_GET_GACHA_LIST				= "getGachaList";
	
	/// <summary> [_GACHA-06]API名 executePointGacha　[ポイントガチャ]ガチャを回す </summary>
	public const string API_NAME_GET_EXECUTE_POINT_GACHA	= "executePointGacha";
	
	/// <summary> [_GACHA-06]API名 executeCrystalGacha　[クリスタルガチャ]ガチャを回す </summary>
	public const string API_NAME_GET_EXECUTE_CRYSTAL_GACHA	= "executeCrystalGacha";

	/// <summary> API名 GetGachaCharList　ガチャキャラリスト </summary>
	public const string API_NAME_GET_GACHA_CHAR_LIST		= "getGachaCharList";

	// キャラクター詳細
	/// <summary> API名 SetChar キャラクター設定 </summary>
	public const string API_NAME_SET_CHAR					= "setChar";

	/// <summary> API名 ChangeChar キャラクター変更 </summary>
	public const string API_NAME_CHANGE_CHAR				= "changeChar";

	/// <summary> API名 CancelChar キャラクター取消 </summary>
	public const string API_NAME_CANCEL_CHAR				= "cancelChar";

	// フレンドリクエスト
	/// <summary> APIGetTargetUserList 【friend_request】　ターゲットユーザーリスト </summary>
	public const string API_NAME_GET_TARGET_USER_LIST		= "getTargetUserList";

	/// <summary> APIcrohn-Top 【crohn】　クロントップ </summary>
	public const string API_NAME_CROHN_TOP 					= "crohnTop";

	/// <summary> APIapply 【crohn】　クロン申請 </summary>
	public const string API_NAME_APPLY		 				= "apply";

	/// <summary> APIcancel 【crohn】　クロン申請取消 </summary>
	public const string API_NAME_CANCEL			 			= "cancel";

	/// <summary> APIsubmit 【crohn】　クロン実行 </summary>
	public const string API_NAME_SUBMIT			 			= "submit";

	/// <summary> APIget-crohn-list 【crohn】　クロンリスト </summary>
	public const string API_NAME_GET_CROHN_LIST				= "getCrohnList";

	/// <summary> APIget-crohn 【crohn】クロン取得 </summary>
	public const string API_NAME_GET_CROHN					= "getCrohn";

	/// <summary> [_CODE-07]API名 getCodeInfo 【その他】　特典コード情報 </summary>
	public const string API_NAME_GET_CODE_INFO				= "getCodeInfo";
	
	/// <summary> [_CODE-06][_CODE-13][_CODE-14][_CODE-15]API名 　inputCode 　特典コード入力 </summary>
	public const string API_NAME_INPUT_CODE					= "inputCode";

	/// <summary> [_MYPAGE-06][_MYPAGE-07][_MYPAGE-08][_MYPAGE-11]API名 getUserItem 【装備】　所有アイテムのリスト </summary>
	public const string API_NAME_GET_USER_ITEM				= "getUserItem";

	/// <summary> [_MQUEST-55]API名 clearCheckAchievement 【実績】 達成確認 </summary>
	public const string API_NAME_CLEAR_CHECK_ACHIEVEMENT	= "clearCheckAchievement";

	/// <summary> [_ACHIEVEMENT-23]API名 getAchievementGift 【実績】 実績報酬の受取 </summary>
	public const string API_NAME_GET_ACHIEVEMENT_GIFT		= "getAchievementGift";

	/// <summary> [_ACHIEVEMENT-07]API名 getAchievementList 【実績】 実績の情報を受信する </summary>
	public const string API_NAME_GET_ACHIEVEMENT_LIST		= "getAchievementList";
	
	/// <summary> [_MYPAGE-00]API名 getMyPageInfo 【マイページ】　マイページ情報 </summary>
	public const string API_NAME_GET_MYPAGE_INFO			= "getMyPageInfo";

	/// <summary> API時エラーのデフォルトエラーコード </summary>
	public const string API_ERROR_DEFAULT_CODE				= "1";

	// アセットバンドルダウンロードのためのAPI
	/// <summary> URLのための文字列 アクセサリー </summary>
	public const string ASSET_BUNDLE_ACCESSORY_URL			= "Accessories/";
	
	/// <summary> URLのための文字列 キャラクターモデル </summary>
	public const string ASSET_BUNDLE_CHARACTER_URL			= "Characters/";
	
	/// <summary> URLのための文字列 アイテムアイコン </summary>
	public const string ASSET_BUNDLE_ITEM_URL				= "Items/";
	
	/// <summary> URLのための文字列 エフェクト </summary>
	public const string ASSET_BUNDLE_EFFECT_URL				= "Effects/";
	
	/// <summary> URLのための文字列 エリア </summary>
	public const string ASSET_BUNDLE_AREA_URL				= "Areas/";
	
	/// <summary> URLのための文字列 ステージ </summary>
	public const string ASSET_BUNDLE_STAGE_URL				= "Stages/";
	
	/// <summary> URLのための文字列 フィールド </summary>
	public const string ASSET_BUNDLE_FIELD_URL				= "Fields/";
	
	/// <summary> URLのための文字列 アクティブスキルエフェクト </summary>
	public const string ASSET_BUNDLE_ACTIVE_SKILL_EFFECT_URL	= "ActiveSkillEffects/";
	
	/// <summary> URLのための文字列 キャラクター演出背景画像 </summary>
	public const string ASSET_BUNDLE_DIRECTION_BACKGROUND_URL	= "DirectionBackgrounds/";
	
	/// <summary> URLのための文字列 キャラクター演出エフェクト </summary>
	public const string ASSET_BUNDLE_DIRECTION_EFFECT_URL	= "DirectionEffects/";
	
	/// <summary> URLのための文字列 攻撃ヒットエフェクト </summary>
	public const string ASSET_BUNDLE_ATTACK_HIT_EFFECT_URL	= "AttackHitEffects/";
	
	/// <summary> URLのための文字列 ドロップエフェクト </summary>
	public const string ASSET_BUNDLE_DROP_EFFECT_URL		= "DropEffects/";
	
	/// <summary> URLのための文字列 ステージ配置物 </summary>
	public const string ASSET_BUNDLE_FIELD_PARTS_URL		= "FieldParts/";
	
	/// <summary> URLのための文字列 フィールド固有部品 </summary>
	public const string ASSET_BUNDLE_FIELD_UNIQUE_PARTS_URL = "FieldUniqueParts/";
	
	/// <summary> URLのための文字列 ギミック部品 </summary>
	public const string ASSET_BUNDLE_FIELD_GIMMICK_PARTS_URL = "FieldGimmickParts/";
	
	/// <summary> URLのための文字列 BGM </summary>
	public const string ASSET_BUNDLE_BACKGROUND_MUSIC_URL	= "BackGroundMusics/";
	
	/// <summary> URLのための文字列 効果音 </summary>
	public const string ASSET_BUNDLE_SOUND_EFFECT_URL		= "SoundEffects/";
	
	/// <summary> URLのための文字列 キャラクターアイコン円形 </summary>
	public const string ASSET_BUNDLE_ICON_CHARACTER_CIRCLE_URL = "IconCharacterCircle/";
	
	/// <summary> URLのための文字列 キャラクターアイコン角 </summary>
	public const string ASSET_BUNDLE_ICON_CHARACTER_SQUARE_URL	= "IconCharacterSquare/";
	
	/// <summary> URLのための文字列 アクセサリサムネール </summary>
	public const string ASSET_BUNDLE_THUMBNAIL_ACCESSORY_URL = "ThumbnailAccessories/";
	
	/// <summary> URLのための文字列 素材サムネール </summary>
	public const string ASSET_BUNDLE_THUMBNAIL_INGREDIENT_URL = "ThumbnailIngredients/";
	
	/// <summary> URLのための文字列 ステージ部品テクスチャー </summary>
	public const string ASSET_BUNDLE_TEXTURE_FIELD_PARTS_URL = "FieldPartsTexture/";
	
	/// <summary> URLのための文字列 シナリオキャラクターアイコン </summary>
	public const string ASSET_BUNDLE_ICON_CHARACTER_SCENARIO_URL = "IconCharacterScenario/";
	
	/// <summary> URLのための文字列 レシピサムネール </summary>
	public const string ASSET_BUNDLE_THUMBNAIL_RECIPE_URL	= "ThumbnailRecipes/";
	
	/// <summary> URLのための文字列 ワールド画像 </summary>
	public const string ASSET_BUNDLE_WORLD_TEXTURE_URL		= "WorldTextures/";
	
	/// <summary> URLのための文字列 エリア画像 </summary>
	public const string ASSET_BUNDLE_AREA_TEXTURE_URL		= "AreaTextures/";
	
	/// <summary> URLのための文字列 エリアマップ画像 </summary>
	public const string ASSET_BUNDLE_AREA_MAP_TEXTURE_URL	= "AreaMapTextures/";
	
	/// <summary> URLのための文字列 ステージ画像 </summary>
	public const string ASSET_BUNDLE_STAGE_TEXTURE_URL		= "StageTextures/";
	
	/// <summary> URLのための文字列 ワールドリスト画像 </summary>
	public const string ASSET_BUNDLE_WORLD_LIST_URL			= "WorldList/";
	
	/// <summary> URLのための文字列 エリアリスト </summary>
	public const string ASSET_BUNDLE_AREA_LIST_URL			= "AreaList/";
	
	/// <summary> URLのための文字列 クエストリスト画像 </summary>
	public const string ASSET_BUNDLE_QUEST_TEXTURE_URL		= "QuestTextures/";
	
	/// <summary> URLのための文字列 ガチャリスト画像 </summary>
	public const string ASSET_BUNDLE_GACHA_TEXTURE_URL		= "GachaTextures/";
	
	/// <summary> URLのための文字列 お役立ち情報リスト画像 </summary>
	public const string ASSET_BUNDLE_TIPS_TEXTURE_URL		= "TipsTextures/";

	/// <summary> URLのための文字列 拡張子 </summary>
	public const string ASSET_EXTENSION						= ".unity3d";
	
	/// <summary> URLのための文字列 アンドロイド用の拡張子</summary>
	public const string ASSET_ANDROID_EXTENSION 				= ".android.unity3d";
	
	/// <summary> URLのための文字列 IOS用の拡張子 </summary>
	public const string ASSET_IPHONE_EXTENSION 				= ".iphone.unity3d";
	
	
	// アセットバンドルのプレフィックス　もしAPIが追加される時はここに追加し、AssetBundleDataManeageクラスの変数を追加するか、使用箇所に定義する必要あります。
	/// <summary> アクセサリーサムネール URLのための文字列 </summary>
	public const string ASSET_BUNDLE_PREFIX_ACCESSORY				= "";
	
	/// <summary> [_CHARACTER-08] キャラクターモデルURLのための文字列 </summary>
	public const string ASSET_BUNDLE_PREFIX_CHARACTER				= "";
	
	/// <summary> URLのための文字列 エフェクト </summary>
	public const string ASSET_BUNDLE_PREFIX_EFFECT					= "";
	
	/// <summary> URLのための文字列 アイテムアイコン </summary>
	public const string ASSET_BUNDLE_PREFIX_ITEM  					= "";
	
	/// <summary> URLのための文字列 エリア </summary>
	public const string ASSET_BUNDLE_PREFIX_AREA  					= "";
	
	/// <summary> URLのための文字列 ステージ </summary>
	public const string ASSET_BUNDLE_PREFIX_STAGE 					= "";
	
	/// <summary> URLのための文字列 フィールド </summary>
	public const string ASSET_BUNDLE_PREFIX_FIELD 					= "";
	
	/// <summary> URLのための文字列アクティブスキルエフェクト </summary>
	public const string ASSET_BUNDLE_PREFIX_ACTIVE_SKILL_EFFECT    	= "";
	
	/// <summary> URLのための文字列 キャラ演出背景 </summary>
	public const string ASSET_BUNDLE_PREFIX_DIRECTION_BACKGROUND    = "";
	
	/// <summary> URLのための文字列 キャラクター演出エフェクト </summary>
	public const string ASSET_BUNDLE_PREFIX_DIRECTION_EFFECT    	= "";
	
	/// <summary> URLのための文字列 攻撃ヒットエフェクト </summary>
	public const string ASSET_BUNDLE_PREFIX_ATTACK_HIT_EFFECT    	= "";
	
	/// <summary> URLのための文字列 ドロップアイテムエフェクト</summary>
	public const string ASSET_BUNDLE_PREFIX_DROP_EFFECT				= "";
	
	/// <summary> フィールドオブジェクトURLのための文字列 </summary>
	public const string ASSET_BUNDLE_PREFIX_FIELD_PARTS				= "";

	/// <summary> フィールド固有部品URLのための文字列 </summary>
	public const string ASSET_BUNDLE_PREFIX_FIELD_UNIQUE_PARTS		= "";

	/// <summary> URLのための文字列ステージギミック情報 </summary>
	public const string ASSET_BUNDLE_PREFIX_FIELD_GIMMICK_PARTS		= "";

	/// <summary> URLのための文字列 BGM </summary>
	public const string ASSET_BUNDLE_PREFIX_BACKGROUND_MUSIC		= "";

	/// <summary> URLのための文字列 効果音 </summary>
	public const string ASSET_BUNDLE_PREFIX_SOUND_EFFECT			= "";

	/// <summary> キャラクター円形画像URLのための文字列 </summary>
	public const string ASSET_BUNDLE_PREFIX_ICON_CHARACTER_CIRCLE	= "";

	/// <summary> キャラクター角画像URLのための文字列 </summary>
	public const string ASSET_BUNDLE_PREFIX_ICON_CHARACTER_SQUARE 	= "";

	/// <summary> アクセサリサムネール画像URLのための文字列 </summary>
	public const string ASSET_BUNDLE_PREFIX_THUMBNAIL_ACCESSORY  	= "";

	/// <summary> 素材サムネール画像URLのための文字列 </summary>
	public const string ASSET_BUNDLE_PREFIX_THUMBNAIL_INGREDIENT = "";

	/// <summary> ステージ構成に必要な素材テクスチャのURLのための文字列</summary>
	public const string ASSET_BUNDLE_PREFIX_TEXTURE_FIELD_PARTS     = "";

	/// <summary> シナリオ人物の顔アイコン画像URLのための文字列 </summary>
	public const string ASSET_BUNDLE_PREFIX_ICON_CHARACTER_SCENARIO = "";

	/// <summary> レシピサムネール画像URLのための文字列 </summary>
	public const string ASSET_BUNDLE_PREFIX_THUMBNAIL_RECIPE		= "";

	/// <summary> ワールド画像テクスチャURLのための文字列 </summary>
	public const string ASSET_BUNDLE_PREFIX_WORLD_TEXTURE			= "";

	/// <summary> エリア画像テクスチャURLのための文字列</summary>
	public const string ASSET_BUNDLE_PREFIX_AREA_TEXTURE    		= "";

	/// <summary> エリアマップ画像テクスチャURLのための文字列 </summary>
	public const string ASSET_BUNDLE_PREFIX_AREA_MAP_TEXTURE		= "";

	/// <summary> ステージの画像テクスチャURLのための文字列</summary>
	public const string ASSET_BUNDLE_PREFIX_STAGE_TEXTURE			= "";

	/// <summary> ワールドリスト画像URLのための文字列</summary>
	public const string ASSET_BUNDLE_PREFIX_WORLD_LIST				= "";

	/// <summary> エリアリスト画像URLのための文字列</summary>
	public const string ASSET_BUNDLE_PREFIX_AREA_LIST				= "";

	/// <summary> クエストリストアイコンテクスチャURLのための文字列</summary>
	public const string ASSET_BUNDLE_PREFIX_QUEST_TEXTURE			= "";

	/// <summary> ガチャリストアイコンURLのための文字列</summary>
	public const string ASSET_BUNDLE_PREFIX_GACHA_TEXTURE			= "";

	/// <summary> お役立ち情報リストアイコンURLのための文字列 </summary>
	public const string ASSET_BUNDLE_PREFIX_TIPS_TEXTURE			= "";


	// 最大数定数
	/// <summary> 最大デッキ数 </summary>
	public const int MAX_DECK_COUNT								= 5;
	
	/// <summary> デッキのキャラクター数 </summary>
	public const int DECK_CHARACTER_COUNT						= 5;
	
	/// <summary> 最大Integer値 </summary>
	public const int MAX_INT  									= 10000000;
	
	/// <summary> 最小Integer値 </summary>
	public const int MIN_INT  									= -1;
	
	/// <summary> ガチャ回転回数 単発 </summary>
	public const int GACHA_NUM_NORMAL							= 1;
	
	/// <summary> ガチャ回転回数 連続 </summary>
	public const int GACHA_NUM_SEQUENCE							= 10;


	/// <summary> サウンドエフェクト ボタン</summary>
	public const string SOUND_EFFECT_BUTTON						= "2001";

	/// <summary> [_MYPAGE-38]マイページ背景ID</summary>
	public const string MYPAGE_BACKGROUND_MODEL_ID				= "5003";



	////////////////// デバッグ用 //////////////

	/// <summary> [デバック][_START-22]ユーザーID </summary>
	public const string DEBUG_USER_ID							= "1";

	/// <summary> [デバック][_MYPAGE-38]ワールドID </summary>
	public const string DEBUG_WORLD_ID													= "1";

	/// <summary> [デバック][_MYPAGE-38]ステージ </summary>
	public const string DEBUG_STAGE_ID													= "1";

	/// <summary> [デバック][_MYPAGE-38]エリア </summary>
	public const string DEBUG_AREA_ID													= "1";

	/// <summary> [デバック]クエストID </summary>
	public const string DEBUG_QUEST_ID													= "1";

	/// <summary> [デバック][_MQUEST-45][_MQUEST-60]デッキID </summary>
	public const string DEBUG_DECK_ID													= "1";

	/// <summary> [デバック]キャラクターID </summary>
	public const string DEBUG_CHARACTER_ID												= "50050001";

	/// <summary> [デバック][_SHOP-04]アイテムID</summary>
	public const string DEBUG_ITEM_ID													= "1";

	/// <summary> [デバック]レシピID </summary>
	public const string DEBUG_RECIPE_ID													= "1";


	////////////////////////////////// ラベルの色
	/// <summary> ラベルの色 白 </summary>
	public static Color LABEL_COLOR_WHITE 					= new Color(1.0f, 1.0f, 1.0f);
	
	/// <summary> ラベルの色 灰色</summary>
	public static Color LABEL_COLOR_GRAY 					= new Color(0.3f, 0.3f, 0.3f);
	
	/// <summary> ラベルの色 赤色</summary>
	public static Color LABEL_COLOR_RED 					= new Color(1.0f, 0.0f, 0.0f);
	
	/// <summary> ラベルの色 桃色</summary>
	public static Color LABEL_COLOR_PINK 					= new Color(1.0f, 0.47f, 0.5255f);
	
	/// <summary> ラベルの色 青色</summary>
	public static Color LABEL_COLOR_BLUE 					= new Color(0.0f, 0.9f, 1.0f);
	
	/// <summary> ラベルの色 緑色</summary>
	public static Color LABEL_COLOR_GREEN 					= new Color(0.5f, 1.0f, .82f);
	
	/// <summary> ラベルの色 黄色</summary>
	public static Color LABEL_COLOR_YELLOW 					= new Color(1.00f, 0.886f, 0.42f);

	/// <summary> UIの位置デフォルト値(-400,0,0)</summary>
	public static Vector3 UI_Position 						= new Vector3(-400.0f, 0.0f, 0.0f);
}
