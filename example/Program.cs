// The host's part: the scene table, the engine started at Level0, and typed commands (see README).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// Builds the scene and prefab tables, starts the engine at Level0, then runs it frame by frame
/// from commands read on standard input. Each command fakes a tap, touch, drag or other input, or
/// prints what is shown.
/// </summary>
public static class Program
{
	// The scenes that the game loads and whose script is in the first commit: their root objects.
	public static void AddScenes()
	{
		// Main starts the engine at this scene, so AddScenes must run before Engine.Start. Each
		// call below pairs a scene name with its root objects, and the objects passed to With hang
		// below their parent.
		Engine.AddScene("Level0", new SceneObject("Level0Main", typeof(Level0Main)));
		// Level1 passes two roots. StaticManager holds the menu and loading managers, and each
		// manager has one child with a collider beside its texture or tween.
		Engine.AddScene("Level1", new SceneObject("Level1Main", typeof(Level1Main)), new SceneObject("StaticManager", typeof(StaticManager)).With(
			new SceneObject("menuManager", typeof(MenuManager)).With(new SceneObject("block", typeof(UITexture), typeof(BoxCollider))),
			new SceneObject("loadingManager", typeof(LoadingManager)).With(new SceneObject("fade", typeof(TweenAlpha), typeof(BoxCollider)))));
		Engine.AddScene("UserPolicy", new SceneObject("UserPolicy", typeof(UserPolicy)));
		Engine.AddScene("Title2", new SceneObject("TitleMain", typeof(TitleMain)).With(new SceneObject("button_transferData", typeof(TweenAlpha))));
		Engine.AddScene("FirstDownLoad", new SceneObject("FirstDownloadMain", typeof(FirstDownloadMain)).With(new SceneObject("skipButton", typeof(TweenAlpha))));
		Engine.AddScene("Loading", new SceneObject("LoadingMain", typeof(LoadingMain)));
		// Length pairs an array field's name with a count, and later calls use it the same way.
		// The banner indicator chain, indicator with Focus below it, is the shape ThumList builds
		// for its page indicator, written out here.
		Engine.AddScene("MyPage", new SceneObject("MyPageMain", typeof(MyPageMain)).Length("characters", 5).With(new SceneObject("bannerGridChildCell", typeof(BannerData), typeof(UITexture)),
			new SceneObject("banner_indicator", typeof(IndicatorSet)).With(new SceneObject("indicator", typeof(UISprite)).With(new SceneObject("Focus", typeof(UISprite)))), TutorialController()));
		// The monster screens.
		// A monster's status finds the rarity's star under the rarity sprite.
		Func<SceneObject> rarity = () => new SceneObject("character_rarity_type_1", typeof(UISprite)).With(new SceneObject("TL_RarityStar", typeof(UISprite)));
		// thum makes a thumbnail with the given type plus UIMonsterStatus and UIWidget, and a
		// rarity sprite below it. rarity is a Func, so every call builds a new tree and no two
		// parents are handed the same SceneObject instance.
		Func<string, Type, SceneObject> thum = (name, type) => new SceneObject(name, type, typeof(UIMonsterStatus), typeof(UIWidget)).With(rarity());
		// This uses AddAsset rather than AddScene, so the popup is registered under its own name,
		// with its own status and rarity.
		Engine.AddAsset("DetailBaseSelectPopup", new SceneObject("DetailBaseSelectPopup", typeof(DetailBaseSelectPopup)).With(new SceneObject("status", typeof(UIMonsterStatus)).With(rarity())));
		// A button is a sprite with a BoxCollider. Tap reads that collider and refuses the tap
		// while it is disabled.
		Func<string, SceneObject> button = name => new SceneObject(name, typeof(UISprite), typeof(BoxCollider));
		Engine.AddScene("MonsterMenu", new SceneObject("MonsterMenuMain", typeof(MonsterMenuMain)));
		// A locked monster's thumbnail shows its lock mark.
		Engine.AddScene("MonsterList", new SceneObject("MonsterListMain", typeof(MonsterListMain)).With(thum("monsterPrefab", typeof(UIThumMonster)).With(new SceneObject("lockflag_exist", typeof(UISprite))), ThumList("list"), button("btnClear"), button("btnSell")));
		// The detail's blinking ATK and HP are labels with their tween.
		Func<string, SceneObject> blinks = name => new SceneObject(name, typeof(BlinkObjects)).Length("tas", 2).With(new SceneObject("tas0", typeof(TweenAlpha), typeof(UILabel)).Set("from", 0f), new SceneObject("tas1", typeof(TweenAlpha), typeof(UILabel)).Set("from", 0f));
		// The root carries UIMonsterStatus itself, so its rarity sprite hangs straight under the
		// root. blinks gives atkBlink and hpBlink two children each, tas0 and tas1, to match
		// Length("tas", 2), with "from" set to 0 on both.
		Engine.AddScene("MonsterDetail", new SceneObject("MonsterDetailMain", typeof(MonsterDetailMain), typeof(UIMonsterStatus)).With(rarity(),
			new SceneObject("blink", typeof(BlinkStatus)).With(blinks("atkBlink"), blinks("hpBlink"))));
		// There are two thumbnail templates, monsterPrefab with UIThumMonster and deckPrefab with
		// UIThumDeck, and two separate lists, deckList and characterList, each built fresh by
		// ThumList.
		Engine.AddScene("MonsterDeckMaking", new SceneObject("MonsterDeckMakingMain", typeof(MonsterDeckMakingMain)).With(thum("monsterPrefab", typeof(UIThumMonster)), thum("deckPrefab", typeof(UIThumDeck)), ThumList("deckList"), ThumList("characterList")));
		// The root is held in a variable so the loop below can add children after the first With.
		// Length("materialButtons", 8) matches the eight objects the loop adds.
		SceneObject elaboration = new SceneObject("MonsterElaborationMain", typeof(MonsterElaborationMain)).Length("materialButtons", 8).With(thum("monsterPrefab", typeof(UIThumMonster)), ThumList("list"), button("ConfirmButton"), button("clearButton"), button("okButton"),
			new SceneObject("base_infomation", typeof(UIMonsterStatus)).With(rarity()));
		// Adds materialButtons0 to materialButtons7, each a StatusButton with its own status and
		// rarity. The loop drops With's return value, so it relies on With adding to elaboration
		// itself.
		for (int i = 0; i < 8; i++)
			elaboration.With(new SceneObject("materialButtons" + i, typeof(StatusButton)).With(new SceneObject("status", typeof(UIMonsterStatus)).With(rarity())));
		Engine.AddScene("MonsterElaboration", elaboration);
		// The material circles' prefab carries its component; the circles are made (in Awake) before the scene hands them the materials' images. The skip shows the last level's result.
		Engine.AddScene("MonsterElaborationAni", new SceneObject("UIMonsterElaborationAni", typeof(UIMonsterElaborationAni), typeof(UIMonsterStatus)).Set("effectIds", new string[0]).With(rarity(), new SceneObject("administration", typeof(PlayMakerFSM), typeof(UIMonsterElaborationAniSkip)).Set("graph",
			new[] { "Btn_Skip>administration.SkipClick", "Skip>administration.SkipAnimation", "Skip>administration.SkipAnimation2", "Btn_Next>UIMonsterElaborationAni.EndAnimation" }),
			new SceneObject("particles", typeof(UIMonsterElaborationAniSlow)).Length("monsters", 10).With(new SceneObject("particlePrefab", typeof(ElaborationCircle)).Asset())));
		// The material and result statuses sit in frames that the code hides and grays through transform.parent; a result's icon texture lies below the placeholder depth.
		Func<string, int, SceneObject[]> framed = (field, n) => Enumerable.Range(0, n).Select(i => new SceneObject(field + "Frame" + i).With(MonsterStatus(field + i))).ToArray();
		// base_status and result_status both come from MonsterStatus, which gives each a
		// MonsterImage with its texture and a rarity sprite.
		Engine.AddAsset("EvolutionResultPopup", new SceneObject("EvolutionResultPopup", typeof(EvolutionResultPopup)).With(MonsterStatus("base_status"), MonsterStatus("result_status")));
		// Popup 108, a rare monster among the materials: its Yes closes it and starts the screen's API, its No closes it.
		Engine.AddAsset("RareMaterialConfirm", new SceneObject("RareMaterialConfirm", typeof(UIPopup), typeof(PlayMakerFSM)).Set("graph", new[] { "MonsterEvolutionMain", "MonsterElaborationMain" }
			.SelectMany(screen => new[] { "Btn_Yes>" + screen + ".ClosePopup", "Btn_Yes>" + screen + ".StartAPI", "Btn_No>" + screen + ".ClosePopup" }).ToArray()));
		// framed("material_infomation", 4) yields material_infomationFrame0 to Frame3, holding
		// material_infomation0 to material_infomation3, to match Length("material_infomation", 4).
		// The tip's framed("resultStatus", 4) does the same for its Length("resultStatus", 4).
		Engine.AddScene("MonsterEvolution", new SceneObject("MonsterEvolutionMain", typeof(MonsterEvolutionMain)).Length("material_infomation", 4).With(thum("monsterPrefab", typeof(UIThumMonster)), ThumList("list"),
			new SceneObject("base_infomation", typeof(UIMonsterStatus)).With(rarity()), button("ConfirmButton"), new SceneObject("tip", typeof(EvolutionTip)).Length("attributes", 5).Length("resultStatus", 4).Length("materialsTip", 4).Length("resultsTip", 4)
				.With(button("evolutionTap"), button("uniqueTap")).With(framed("resultStatus", 4))).With(framed("material_infomation", 4)));
		// The five names each become a MonsterStatus. A graph entry holds an event name before ">"
		// and an object and method after it, so Btn_Skip leads to administration.SkipClick, and
		// Skip leads to two methods on two objects.
		Engine.AddScene("MonsterEvolutionAni", new SceneObject("MonsterEvolutionAniMain", typeof(MonsterEvolutionAniMain)).Set("effectIds", new string[0]).Length("leftMonsterControl", 2).Length("rightMonsterControl", 2).With(
			new[] { "leftMonster", "leftMonster2", "rightMonster", "rightMonster2", "resultMonster" }.Select(name => MonsterStatus(name)).ToArray()).With(new SceneObject("administration", typeof(PlayMakerFSM), typeof(UIMonsterEvolutionAniSkip)).With(new SceneObject("camera3D", typeof(Animation))).Set("graph", new[] { "Btn_Skip>administration.SkipClick",
				"Skip>administration.SkipAnimation", "Skip>MonsterEvolutionAniMain.SetAfterMonster", "Btn_Next>MonsterEvolutionAniMain.EndAnimation" })));
		Engine.AddScene("MonsterAwaken", new SceneObject("MonsterAwakenMain", typeof(MonsterAwakenMain)));
		// The clone slots' statuses lie below the placeholder depth; the rows of the partners found and of the requests received are prefabs.
		Func<string, SceneObject> cloneStatus = name => new SceneObject(name, typeof(UICloneStatus)).With(MonsterStatus("character"), MonsterStatus("target"), MonsterStatus("result"));
		// friendRow marks its row as an asset and gives it three statuses. friendPrefab and
		// applyPrefab below are two separate rows, each built by its own call.
		Func<string, SceneObject> friendRow = name => new SceneObject(name, typeof(UIFriendStatus)).Asset().With(MonsterStatus("leader"), MonsterStatus("material"), MonsterStatus("result"));
		Engine.AddAsset("CloneProgressPopup", new SceneObject("CloneProgressPopup", typeof(CloneProgressPopup)).With(MonsterStatus("fromStatus"), MonsterStatus("toStatus"), MonsterStatus("resultStatus")));
		// Length("status", 4) matches the four clone slots, status0 to status3, that the last With
		// adds, each holding character, target and result statuses.
		Engine.AddScene("MonsterClone", new SceneObject("MonsterCloneMain", typeof(MonsterCloneMain)).Length("status", 4).With(thum("monsterPrefab", typeof(UIThumMonster)), ThumList("list"),
			MonsterStatus("base_information"), friendRow("friendPrefab"), friendRow("applyPrefab")).With(Enumerable.Range(0, 4).Select(i => cloneStatus("status" + i)).ToArray()));
		Engine.AddScene("MonsterDictionary", new SceneObject("MonsterDictionaryMain", typeof(MonsterDictionaryMain)).With(thum("monsterPrefab", typeof(UIThumMonster)), ThumList("list")));

		// Gacha.
		Engine.AddScene("GachaMenu", new SceneObject("GachaMenuMain", typeof(GachaMenuMain)).With(new SceneObject("gachaPrefab", typeof(UICircleGacha)),
			new SceneObject("gachaAnimation", typeof(GachaTopAnimation)).With(new SceneObject("indicator", typeof(IndicatorSet)).With(new SceneObject("indicator", typeof(UISprite)).With(new SceneObject("Focus", typeof(UISprite))))), new SceneObject("Btn_CreateMax", typeof(UISprite)), TutorialController()));
		// eggs holds the last four ids of effects. Both animation scenes get effects, and only the
		// eggs object under GachaAni2 gets eggs.
		string[] eggs = { "200036", "200037", "200038", "200039" }, effects = { "200022", "200023", "200024", "200036", "200037", "200038", "200039" };
		// lineEggs0 to lineEggs2 match Length("lineEggs", 3) and carry one, two and three
		// transforms in turn.
		Engine.AddScene("GachaAni1", new SceneObject("GachaAni1Main", typeof(GachaAni1Main)).Set("effectIds", effects).Length("lineEggs", 3).With(
			new SceneObject("administration", typeof(PlayMakerFSM), typeof(UIGachaReadyAnimationSkip)).With(new SceneObject("camera3d", typeof(Animation)))
				.Set("graph", new[] { "Btn_Skip>administration.SkipClick", "Skip>administration.SkipAnimation", "Skip>GachaAni1Main.GoNextScene" }),
			new SceneObject("lineEggs0", typeof(MakeEffects)).Length("transforms", 1), new SceneObject("lineEggs1", typeof(MakeEffects)).Length("transforms", 2),
			new SceneObject("lineEggs2", typeof(MakeEffects)).Length("transforms", 3)));
		// "root" is set to the string GachaAni2Main, the name of this scene's root object, in the
		// way Set names Sandbox and Btn_Ready elsewhere.
		Engine.AddScene("GachaAni2", new SceneObject("GachaAni2Main", typeof(GachaAni2Main)).Set("effectIds", effects).With(
			new SceneObject("administration", typeof(PlayMakerFSM), typeof(UIGachaAnimationSkip)).Set("root", "GachaAni2Main").Length("rares", 5)
				.Set("graph", new[] { "Btn_Skip>administration.SkipClick", "Skip>administration.SkipAnimation", "Btn_Next>GachaAni2Main.GoNextScene" }),
			new SceneObject("eggs", typeof(MakeEffects)).Set("effectIds", eggs),
			Status("status", typeof(UIMonsterStatus)), TutorialController()));
		// The ten children monsterTextures0 to monsterTextures9 match Length("monsterTextures",
		// 10). The fsm's only graph entry pairs FadeOut with "load GachaAni2" instead of an object
		// and method.
		Engine.AddScene("GachaResult", new SceneObject("GachaResultMain", typeof(GachaResultMain)).Length("monsterTextures", 10).With(
			new SceneObject("fsm", typeof(PlayMakerFSM)).Set("graph", new[] { "FadeOut>load GachaAni2" })).With(Enumerable.Range(0, 10).Select(i =>
			new SceneObject("monsterTextures" + i, typeof(GachaResultAnimation)).With(Status("thum", typeof(UIThumMonster), typeof(UIMonsterStatus), typeof(UITexture)))).ToArray()));
		// Status, like the other local functions in AddScenes, is called above its declaration,
		// which C# allows. It captures rarity, which is assigned before any of these calls run.
		SceneObject Status(string name, params Type[] types) => new SceneObject(name, types).With(rarity());

		// Accessories, presents, achievements and friends.
		// A known friend's profile grays its button's sprite.
		SceneObject profile = new SceneObject("status", typeof(UIProfileStatus)).With(new SceneObject("leaderCharacter", typeof(UIMonsterStatus)).With(rarity()), button("button"));
		// Thum, unlike the thum lambda, appends UIWidget to whatever types it gets, marks the
		// thumbnail as an asset and adds no rarity sprite.
		SceneObject Thum(string name, params Type[] types) => new SceneObject(name, types.Append(typeof(UIWidget)).ToArray()).Asset();
		// profile is a single SceneObject instance. It is handed to this popup and to the friend
		// rows of FriendList, FriendRequest and FriendRequested alike.
		Engine.AddAsset("FriendDetailPopup", new SceneObject("FriendDetailPopup").With(profile));
		Engine.AddScene("AccessoryMenu", new SceneObject("AccessoryMenuMain", typeof(AccessoryMenuMain)));
		Engine.AddScene("AccessoryCatalog", new SceneObject("AccessoryCatalogMain", typeof(AccessoryCatalogMain)).With(ThumList("itemList"), Thum("itemPrefab", typeof(UIThumItem), typeof(UIItemStatus))));
		Engine.AddScene("AccessoryDetail", new SceneObject("AccessoryDetailMain", typeof(AccessoryDetailMain)));
		Engine.AddScene("PresentBox", new SceneObject("PresentBoxMain", typeof(PresentBoxMain)).With(ThumList("list"), Thum("presentPrefab", typeof(UIThumPresent))));
		// The monster thumbnail adds its rarity sprite here itself, since Thum adds none.
		Engine.AddScene("AccessoryEquip", new SceneObject("AccessoryEquipMain", typeof(AccessoryEquipMain)).With(ThumList("equipList"), ThumList("monsterList"),
			Thum("accessoryPrefab", typeof(UIThumItem), typeof(UIItemStatus)), Thum("monsterPrefab", typeof(UIThumMonster), typeof(UIMonsterStatus)).With(rarity())));
		// The recipe screen's root and its recipePrefab both carry UIRecipeStatus, and both set
		// ingredients at three.
		Engine.AddScene("AccessoryRecipe", new SceneObject("AccessoryRecipeMain", typeof(AccessoryRecipeMain), typeof(UIRecipeStatus)).Length("AnimationMaterials", 3).Length("ingredients", 3).With(ThumList("recipeList"),
			Thum("recipePrefab", typeof(UIThumRecipe), typeof(UIRecipeStatus)).Length("ingredients", 3), new SceneObject("btn_create", typeof(UISprite)).With(new SceneObject("Btn_Create", typeof(BoxCollider)))));
		// The total prefab's status holds btnReceive, which holds Btn_Receive. Neither of these
		// two carries a component.
		Engine.AddScene("AchievementMenu", new SceneObject("AchievementMenuMain", typeof(AchievementMenuMain)).Length("dailys", 3).With(new SceneObject("totalPrefab", typeof(AchievementPrefab)).Length("backgrounds", 2).Asset().With(
			new SceneObject("status", typeof(UIAchievementStatus)).With(new SceneObject("btnReceive").With(new SceneObject("Btn_Receive"))))));
		Engine.AddScene("FriendMenu", new SceneObject("FriendMenuMain", typeof(FriendMenuMain)));
		Engine.AddScene("FriendList", new SceneObject("FriendListMain", typeof(FriendListMain)).With(ThumList("list"), Thum("friendPrefab", typeof(UIThumFriend)).With(profile)));
		Engine.AddScene("FriendRequest", new SceneObject("FriendRequestMain", typeof(FriendRequestMain)).With(ThumList("list"), Thum("friendPrefab", typeof(UIThumFriend)).With(profile)));
		Engine.AddScene("FriendRequested", new SceneObject("FriendRequestedMain", typeof(FriendRequestedMain)).With(ThumList("list"), Thum("friendPrefab", typeof(UIThumFriend)).With(profile)));

		// Shop, options, settings, profile, help, contract, multi-device and maintenance.
		Engine.AddScene("ShopMenu", new SceneObject("ShopMenuMain", typeof(ShopMenuMain)));
		// This list has the same shape as ThumList builds, plus a pageNum widget beside the grid.
		// The mana thumbnail sits beside the list, not inside it.
		Engine.AddScene("ShopMana", new SceneObject("ShopManaMain", typeof(ShopManaMain)).With(new SceneObject("list", typeof(UIThumList)).With(new SceneObject("pageNum", typeof(UIWidget)), new SceneObject("thumGrid", typeof(UIThumGrid)).With(
			new SceneObject("pageIndicator", typeof(IndicatorSet)).With(new SceneObject("indicator", typeof(UISprite)).With(new SceneObject("Focus", typeof(UISprite)))))), new SceneObject("manaPrefab", typeof(UIThumMana), typeof(UIWidget))));
		Engine.AddScene("OptionMenu", new SceneObject("OptionMenuMain", typeof(OptionMenuMain)));
		Engine.AddScene("Setting", new SceneObject("SettingMain", typeof(SettingMain)));
		// This profile's leader gets a MonsterImage with its texture as well as the rarity. The
		// shared profile used by the friend screens has no image.
		Engine.AddScene("UserProfile", new SceneObject("UserProfileMain", typeof(UserProfileMain)).With(new SceneObject("status", typeof(UIProfileStatus)).With(new SceneObject("leaderCharacter", typeof(UIMonsterStatus)).With(
			new SceneObject("image_character", typeof(MonsterImage)).With(new SceneObject("texture", typeof(UITexture))),
			rarity()))));
		Engine.AddScene("HelpMenu", new SceneObject("HelpMain", typeof(HelpMain)));
		Engine.AddScene("Contract", new SceneObject("ContractMain", typeof(ContractMain)));
		Engine.AddScene("MultiDevice", new SceneObject("MultiDeviceMain", typeof(MultiDeviceMain)));
		// The input popups: data transfer's three fields (148) and, for the secret word (102), LabelSet's labels 2 and 3 are the text of fields of their own.
		Engine.AddAsset("UIPopupInput", new SceneObject("UIPopupInput", typeof(UIPopupInput), typeof(LabelSet)).Length("InputBoxList", 3).Length("labels", 4).With(
			new SceneObject("labels2.label", typeof(UILabel), typeof(UIInput)), new SceneObject("labels3.label", typeof(UILabel), typeof(UIInput))));
		Engine.AddScene("Close", new SceneObject("CloseMain", typeof(CloseMain)));
		Engine.AddScene("Attension", new SceneObject("AttensionMain", typeof(AttensionMain)));

		// Quest selection, party, quest entry and the scenario player.
		Engine.AddScene("QuestMenu", new SceneObject("QuestMenuMain", typeof(QuestMenuMain)));
		Engine.AddScene("QuestWorldSelect", new SceneObject("QuestWorldSelectMain", typeof(QuestWorldSelectMain)).With(new SceneObject("worldPrefab", typeof(UICircleWorld)), new SceneObject("areaPrefab", typeof(UICircleArea))));
		// A quest's status shows its missions' stars and names.
		SceneObject QuestStatus(string name) => new SceneObject(name, typeof(UIQuestStatus)).Length("stars", 3).Length("descripstions", 3);
		// questPrefab's status and the screen's questStatus each come from QuestStatus, with three
		// stars and three descriptions. stage_template sits under the AssetLoadArea.
		Engine.AddScene("QuestStageSelect", new SceneObject("QuestStageSelectMain", typeof(QuestStageSelectMain)).With(new SceneObject("areaPrefab", typeof(UICircleArea)), new SceneObject("questPrefab", typeof(UICircleQuest)).With(QuestStatus("status")),
			new SceneObject("eventquestPrefab", typeof(UICircleQuest)), QuestStatus("questStatus"), new SceneObject("btn_ok", typeof(UISprite)), new SceneObject("area", typeof(AssetLoadArea)).With(new SceneObject("stage_template", typeof(QuestStage)))));
		// UIMonsterStatus comes first, then any extra types. So MonsterStatus("deckPrefab",
		// typeof(UIThumMonster), typeof(UIWidget)) yields those three components in that order,
		// with the image and rarity below.
		SceneObject MonsterStatus(string name, params Type[] more) => new SceneObject(name, more.Prepend(typeof(UIMonsterStatus)).ToArray()).With(new SceneObject("image_character", typeof(MonsterImage)).With(new SceneObject("texture", typeof(UITexture))),
			rarity());
		// The support row's monster status lies two levels down, under supportPrefab, then status,
		// then monsterStatus.
		Engine.AddScene("QuestSupportSelect", new SceneObject("QuestSupportSelectMain", typeof(QuestSupportSelectMain)).With(ThumList("supportList"), new SceneObject("supportPrefab", typeof(UIThumSupport), typeof(UIWidget)).With(
			new SceneObject("status", typeof(UISupportStatus)).With(MonsterStatus("monsterStatus")))));
		// Ribbon is added to the deckPrefab status itself, beside the image and rarity that
		// MonsterStatus gave it.
		Engine.AddScene("QuestPartySelect", new SceneObject("QuestPartySelectMain", typeof(QuestPartySelectMain)).With(ThumList("deckList"), MonsterStatus("deckPrefab", typeof(UIThumMonster), typeof(UIWidget)).With(new SceneObject("Ribbon", typeof(UISprite))),
			MonsterStatus("supportMonster", typeof(UIThumMonster), typeof(UIWidget))));
		Engine.AddScene("QuestEnter", new SceneObject("UIQuestEnterMain", typeof(UIQuestEnterMain)));
		// The scenario's dialogue windows and fades are prefabs that the manager instantiates.
		SceneObject Dialogue(string name) => new SceneObject(name, typeof(ScenarioSpeak)).Asset().With(new SceneObject("LabelScenario", typeof(UILabel)), new SceneObject("TextureCharacter", typeof(ScenarioDialogIcon), typeof(UITexture)));
		// The three dialogue windows and four fades come from Dialogue and Fade, which mark them
		// as assets. go_fade alone is a plain texture built inline.
		Engine.AddScene("QuestScenario", new SceneObject("QuestScenarioMain", typeof(QuestScenarioMain)).With(new SceneObject("btn_skip", typeof(UISprite)), new SceneObject("scenarioMain", typeof(QuestScenario)).With(
			new SceneObject("scenarioManager", typeof(ScenarioManager)).With(new SceneObject("go_camera", typeof(Camera)), Dialogue("go_dialogue_n"), Dialogue("go_dialogue_if_l"), Dialogue("go_dialogue_if_r"),
				new SceneObject("go_fade", typeof(UITexture)), Fade("go_fade_black_in"), Fade("go_fade_black_out"), Fade("go_fade_white_in"), Fade("go_fade_white_out")))));
		SceneObject Fade(string name) => new SceneObject(name, typeof(UITexture)).Asset();
		// Registered under the name "11", holding Stage_101 and DotLineTo101, neither of which has
		// a component.
		Engine.AddAsset("11", new SceneObject("11").With(new SceneObject("Stage_101"), new SceneObject("DotLineTo101")));

		// The quest battle.
		Engine.AddScene("QuestMain", None(new SceneObject("ui_main_battle", typeof(BattleUIMain), typeof(UIRoot), typeof(TipsManager)), "sandbox", "questManager", "skillEventTarget").Length("characterButtons", 6).Length("first_uis", 2)
				.Length("resultTweens", 7).Length("missions", 3).Length("monsterIcon", 5).Length("itemIcon", 5).With(Row("resultUI.resultTweens", 7, typeof(TweenPosition)))
				.With(Row("resultUI.monsterIcon", 5, typeof(UIMonsterStatus))).With(Row("resultUI.itemIcon", 5, typeof(UIItemStatus))).With(Enumerable.Range(0, 6).Select(i =>
					// A character's circle takes the finger: its FSM hands NGUI's press and release to the button.
					None(new SceneObject("characterButtons" + i, typeof(CharacterButton)), "characterManager", "eventTarget").With(new SceneObject("character", typeof(MonsterCircleImage)).With(new SceneObject("texture", typeof(UITexture), typeof(PlayMakerFSM))
						.Set("graph", new[] { "NGUI / ON PRESS>characterButtons" + i + ".PressDown", "NGUI / ON RELEASE>characterButtons" + i + ".PressUp" })))).ToArray()).With(
				new SceneObject("startUI.fade", typeof(UIPanel), typeof(TweenAlpha)), Profile("resultUI.support"), Profile("resultUI.member1"), Profile("resultUI.member2"), new SceneObject("skillLabelSet", typeof(LabelSet)).Length("labels", 4), new SceneObject("skillYesBtn", typeof(UISprite)), new SceneObject("pauseUI.mission_button", typeof(UISprite)), new SceneObject("Btn_Start", typeof(UISprite)), new SceneObject("skillNoBtn", typeof(UISprite)),
				new SceneObject("quest_minimap_manager", typeof(QuestMinimap)).With(new SceneObject("markPrefab", typeof(QuestMinimapCharacter)).Asset()),
				new SceneObject("quest_arrow_manager", typeof(QuestArrow)).With(None(new SceneObject("arrowPrefab", typeof(UITexture), typeof(QuestArrowCharacter)), "character").Length("charTextures", 4).Asset()),
				// QuestMain and Sandbox hold the scene's PhotonViews, with the view IDs the scene file gives them.
				new SceneObject("QuestMain", typeof(QuestMain), typeof(PhotonView)).Set("go_sandbox", "Sandbox").Set("viewIdField", 1).With(None(new SceneObject("Sandbox", typeof(SandboxMain), typeof(PhotonView)), "camera_controller", "assetBundleManager", "photonManager", "questManager", "audioController").Set("viewIdField", 2).With(
					new SceneObject("go_team_prefab", typeof(TeamManager)).Asset(), None(new SceneObject("go_player_prefab", typeof(PlayerManager)), "questManager", "teamManager", "animationManager", "skillManager", "tensionManager").Asset())), TutorialQuestController()),
			None(new SceneObject("Camera", typeof(Camera), typeof(CameraController)), "questManager").Tag("MainCamera").Place(new Vector3(14.3f, 20, -14.3f), new Vector3(45, -45, 0), Vector3.one),
			new SceneObject("UICamera", typeof(Camera)).Tag("UICamera").Place(new Vector3(-400, 0, 0), Vector3.zero, Vector3.one), new SceneObject("QuestAnimationManager", typeof(QuestAnimationManager)).Length("skillCutIn", 1)
				.With(new SceneObject("maskEffect", typeof(MakeEffects)).Length("gameObjects", 1)));
		// The mark over an enemy a swipe locks on to plays its animation.
		Engine.AddAsset("CharacterLockOnMark", new SceneObject("CharacterLockOnMark", typeof(Animation)));
		// The quest's field model (map 1, 10 x 10): its ground takes the swipes.
		Engine.AddAsset("1", new SceneObject("1").With(new SceneObject("ground", typeof(BoxCollider)).Layer("FieldBase").Place(Vector3.zero, Vector3.zero, new Vector3(10, 0.02f, 10))));

		// Multi-player rooms.
		SceneObject Member(string name) => new SceneObject(name, typeof(UIRoomMemberStatus)).With(new SceneObject("PartyButton", typeof(UISprite)).With(new SceneObject("LL_", typeof(UILabel))));
		Engine.AddScene("QuestMultiStageSelect", new SceneObject("QuestMultiStageSelectMain", typeof(QuestMultiStageSelectMain)).With(new SceneObject("stagePrefab", typeof(UICircleStage)), new SceneObject("questPrefab", typeof(UICircleQuest)), new SceneObject("btn_ok", typeof(UISprite))));
		// Each room row's status holds three Member entries, the host and two members, each with a
		// PartyButton and its LL_ label.
		Engine.AddScene("QuestRoomSelect", new SceneObject("QuestRoomSelectMain", typeof(QuestRoomSelectMain)).With(ThumList("roomList"), new SceneObject("roomPrefab", typeof(UIThumRoom), typeof(UIWidget)).With(new SceneObject("status", typeof(UIRoomStatus)).With(Member("host_status"), Member("member1_status"), Member("member2_status")))));
		// The start and ready buttons are the objects the taps name, each with its label LL_.
		Engine.AddScene("QuestRoomInside", new SceneObject("QuestRoomInsideMain", typeof(QuestRoomInsideMain)).Length("buttonPattern", 2).Set("btn_start", "Btn_StartQuest").Set("btn_ready", "Btn_Ready").With(
			new SceneObject("Btn_StartQuest", typeof(UISprite)).With(new SceneObject("LL_", typeof(UILabel))), new SceneObject("Btn_Ready", typeof(UISprite)).With(new SceneObject("LL_", typeof(UILabel))),
			new SceneObject("room_status", typeof(UIRoomStatus)).With(Member("host_status"), Member("member1_status"), Member("member2_status"))));

		// The tutorial.
	}

	// The tutorial's prefab that the battle instantiates: its speech bubbles, focus and guides are prefabs of their own; Anchor_C holds the focus.
	public static SceneObject TutorialQuestController()
	{
		// Each speech bubble is marked as an asset and carries its label and icon below it.
		SceneObject Bubble(string name) => new SceneObject(name, typeof(ComponentQuestSpeak)).Asset().With(new SceneObject("co_label_scenario_speak", typeof(UILabel)), new SceneObject("icon", typeof(ScenarioDialogIcon)));
		// None sets the seven listed fields to null. Length("tutorial_images", 3) gives three
		// images here, against one in TutorialController.
		SceneObject controller = None(new SceneObject("tutorialQuestController", typeof(TutorialQuestMain), typeof(TutorialQuestManager)), "questManager", "p_leader", "p_sub", "p_gacha", "_e_leader", "e_sub1", "e_sub2")
			.Asset().Length("tutorial_images", 3);
		// Length("tutorial_guide", 2) matches the two guides, tutorial_guide0 and tutorial_guide1.
		// Anchor_C and Div_Dialogues carry no component.
		return controller.With(Bubble("as_dialogue_quest_l"), Bubble("as_dialogue_quest_r"),
			new SceneObject("tutorial_focus", typeof(TutorialFocus)).Asset().With(new SceneObject("balloon_animation", typeof(Animation))), new SceneObject("tutorial_guide0", typeof(TutorialGuide)).Asset(),
			new SceneObject("tutorial_guide1", typeof(TutorialGuide)).Asset(), new SceneObject("Anchor_C"), new SceneObject("Div_Dialogues")).Length("tutorial_guide", 2);
	}

	// Fields that the scene leaves at None: the code fills them when it runs.
	static SceneObject None(SceneObject row, params string[] fields)
	{
		// Calls Set(field, null) once per name. With no names the row comes back untouched.
		foreach (string field in fields)
			row.Set(field, null);
		// Returns the same object it was given, so None can wrap a constructor inline and the
		// chain can go on with Length or Asset.
		return row;
	}

	// The objects of an array field, named as the engine names their placeholders.
	static SceneObject[] Row(string field, int n, params Type[] components)
	{
		// Row("resultUI.itemIcon", 5, typeof(UIItemStatus)) yields resultUI.itemIcon0 to
		// resultUI.itemIcon4, all with the same component types. This matches QuestMain's
		// Length("itemIcon", 5).
		return Enumerable.Range(0, n).Select(i => new SceneObject(field + i, components)).ToArray();
	}

	// A thumbnail list with its grid and page indicator.
	static SceneObject ThumList(string name)
	{
		// Every call builds a new list, grid, indicator and Focus, so a screen with two lists,
		// such as MonsterDeckMaking, gets a separate tree for each.
		return new SceneObject(name, typeof(UIThumList)).With(new SceneObject("thumGrid", typeof(UIThumGrid)).With(
			new SceneObject("pageIndicator", typeof(IndicatorSet)).With(new SceneObject("indicator", typeof(UISprite)).With(new SceneObject("Focus", typeof(UISprite))))));
	}

	// A player's profile with the leader's status, whose rarity sprite has its star under it.
	static SceneObject Profile(string field)
	{
		// This has the same shape as the leader status inside profile in AddScenes, but with no
		// button. QuestMain uses it for resultUI.support, resultUI.member1 and resultUI.member2.
		return new SceneObject(field, typeof(UIProfileStatus)).With(new SceneObject("leaderCharacter", typeof(UIMonsterStatus)).With(
			new SceneObject("character_rarity_type_1", typeof(UISprite)).With(new SceneObject("TL_RarityStar", typeof(UISprite)))));
	}

	// The tutorial's prefab that a screen instantiates: its dialogue windows and focus are prefabs of their own.
	public static SceneObject TutorialController()
	{
		// Unlike the scenario's Dialogue, each window here uses ComponentUISpeak, with a label and
		// an icon below it.
		SceneObject Dialogue(string name) => new SceneObject(name, typeof(ComponentUISpeak)).Asset().With(new SceneObject("label", typeof(UILabel)), new SceneObject("icon", typeof(ScenarioDialogIcon)));
		return new SceneObject("tutorialUIController", typeof(TutorialUIMain), typeof(TutorialUIManager)).Asset().Length("tutorial_images", 1).With(Dialogue("as_dialogue_ui_l"), Dialogue("as_dialogue_ui_r"),
			new SceneObject("tutorial_focus", typeof(TutorialFocus)).Asset().With(new SceneObject("balloon_animation", typeof(Animation))), new SceneObject("TutorialAnchor"), new SceneObject("GrayOut", typeof(UISprite)), new SceneObject("Div_Dialogues"));
	}

	/// <summary>
	/// Returns 0 on quit, or once standard input has ended and every queued command has been taken.
	/// These are its only two returns.
	/// </summary>
	public static int Main()
	{
		// Commands pass from the reader thread to the game loop through this collection, so
		// waiting on Console.ReadLine never holds up a frame.
		var commands = new BlockingCollection<string>();
		// The reader adds each line and marks the collection complete at end of input.
		// IsBackground lets the process end while this thread still waits in ReadLine.
		new Thread(() => { string line; while ((line = Console.ReadLine()) != null) commands.Add(line); commands.CompleteAdding(); }) { IsBackground = true }.Start();
		// The scene and asset tables are filled before Engine.Start loads Level0.
		AddScenes();
		Engine.Start("Level0");
		var clock = Stopwatch.StartNew();
		// last is the clock time of the previous Step. waitUntil is the clock time before which no
		// command is taken; at 0 the first command is not held.
		double last = 0, waitUntil = 0;
		while (true)
		{
			double now = clock.Elapsed.TotalSeconds;
			// Each Step gets the seconds since the previous one. The first gets the time since the
			// clock started, close to zero.
			Engine.Step((float)(now - last));
			// Touches are cleared after each Step, so a touch added by a command or a drag frame
			// is seen by exactly one Step.
			Input.touchList.Clear();
			last = now;
			// Paces the loop at one Step per 15 ms plus the Step's own time.
			Thread.Sleep(15);
			// A queued drag frame runs in place of a command, one per loop. Its touch therefore
			// reaches the next Step, and no command starts until the whole drag has run.
			if (steps.Count > 0)
			{
				steps.Dequeue()();
				continue;
			}
			// Skips commands while a wait has not run out, and while no line is queued but input
			// is still open. The engine keeps stepping meanwhile.
			if (now < waitUntil || commands.Count == 0 && !commands.IsAddingCompleted)
				continue;
			// TryTake fails only when the collection is empty and complete, that is, input has
			// ended with no command left, and that ends the program.
			if (!commands.TryTake(out string command))
				return 0;
			Console.WriteLine("> " + command);
			// Splits off the command word from the rest. For example, "tap Btn_Yes
			// RareMaterialConfirm" gives "tap" and "Btn_Yes RareMaterialConfirm". A blank line
			// gives no words and reaches the empty case.
			string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			string rest = words.Length > 1 ? words[1] : string.Empty;
			switch (words.Length > 0 ? words[0] : string.Empty)
			{
				// "wait 1.5" holds commands until 1.5 s after now; the loop keeps stepping. The
				// number is read in the invariant culture, so it takes a dot.
				case "wait": waitUntil = now + double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture); break;
				// Passes the button name and, if present, the target name.
				case "tap": Tap(rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries)); break;
				case "type": Type(rest); break;
				// A Began touch with the default position, seen by the next Step only.
				case "touch": Input.touchList.Add(new Touch { phase = TouchPhase.Began }); break;
				// "thum 3 long" long-presses thumbnail 3. Only the first word is read as the
				// number, and any rest ending in " long" counts as a long press.
				case "thum": Thum(int.Parse(rest.Split(' ')[0]), rest.EndsWith(" long")); break;
				case "click": Click(rest); break;
				// Only queues the frames. They run one per loop from the next iteration.
				case "drag": Drag(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)); break;
				// Passes the whole rest, spaces included, to Call on each WebViewObject found.
				case "page": foreach (WebViewObject page in UnityEngine.Object.FindObjectsOfType<WebViewObject>()) page.Call(rest); break;
				// Splits on single spaces without dropping empty entries, so the name and the
				// value must be exactly one space apart.
				case "slide": Slide(rest.Split(' ')); break;
				case "swipe": Swipe(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
				case "load": Application.LoadLevel(rest); break;
				case "show": Show(); break;
				case "quit": return 0;
				case "": break;
				// Any unknown command word prints this list and nothing else happens.
				default: Console.WriteLine("commands: wait SECONDS, tap NAME [TARGET], touch, thum N [long], click NAME, drag X1 Y1 X2 Y2 [NAME], swipe DX, page MSG, slide NAME VALUE, type TEXT, load SCENE, show, quit"); break;
			}
		}
	}

	// What an NGUI button does: OnButtonL with the button object, to the open popup, else the current screen.
	public static void Tap(params string[] words)
	{
		// An unknown name still yields a button: a new empty object with that name, which the
		// receiver gets in OnButtonL. Having no collider, it passes the check below, and later
		// Finds of that name return it.
		GameObject button = GameObject.Find(words[0]) ?? new GameObject(words[0]);
		// A text field takes no OnButtonL. It only becomes the field that the type command fills.
		if (button.GetComponent<UIInput>() is UIInput field)
		{
			// a tap on a text field selects it, as UICamera does; `type` types into it
			field.isSelected = true;
			return;
		}
		// Only a collider that is present but disabled stops the tap. Objects with no collider are
		// sent on.
		if (button.GetComponent<Collider>() is Collider collider && !collider.enabled)
		{
			Console.WriteLine(words[0] + " does not take taps (collider off)");
			return;
		}
		// With a second word, the target is found by that name. Otherwise it is the open popup,
		// and with none, the current UI state scene's object. ?: binds looser than ??, so the
		// popup fallback applies only without a second word.
		GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : OpenPopup() ?? (GameManager.CurrentUiStateScene != null ? GameManager.CurrentUiStateScene.gameObject : null);
		// A named target that is not found, or no popup and no current scene, prints this and
		// sends nothing.
		if (target == null)
			Console.WriteLine("no target " + (words.Length > 1 ? words[1] : "screen"));
		else
			target.SendMessage("OnButtonL", button, SendMessageOptions.DontRequireReceiver);
	}

	// The frames of a drag, one a frame.
	static readonly Queue<Action> steps = new Queue<Action>();

	// A finger pressed at X1 Y1 (screen pixels), moved to X2 Y2 and lifted, over ten frames: the touches and the mouse that
	// Unity gives for it, and NGUI's OnPress/OnDrag to the object NAME under the finger (widgets have no screen places here).
	public static void Drag(string[] words)
	{
		// The first four words are X1 Y1 X2 Y2, read in the invariant culture.
		float[] p = words.Take(4).Select(w => float.Parse(w, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		// The optional fifth word names the object that gets the press and drag messages. If it is
		// absent or not found, no messages are sent, but the touches still run.
		GameObject target = words.Length > 4 ? GameObject.Find(words[4]) : null;
		// One tenth of the move. For example, "drag 100 200 300 200" gives (20, 0).
		Vector2 delta = new Vector2(p[2] - p[0], p[3] - p[1]) / 10;
		// Runs twelve frames. Frames 0 to 10 move the finger, and frame 11 only clears the mouse
		// buttons left by frame 10.
		for (int i = 0; i <= 11; i++)
		{
			// Copies i because a for loop's variable is one variable shared by every lambda.
			// Without the copy, each frame would read 12.
			int n = i;
			steps.Enqueue(() =>
			{
				// Each frame first clears all three mouse button sets. So the down of frame 0 and
				// the up of frame 10 each last one Step, and the held button is added again on
				// every middle frame.
				Input.mouseButtonsDown.Clear();
				Input.mouseButtonsUp.Clear();
				Input.mouseButtons.Clear();
				if (n > 10)
					return;
				// Frame n is at the start plus n times delta. In the example, frame 1 is at (120,
				// 200) and frame 10 at (300, 200), the end point.
				Vector2 at = new Vector2(p[0], p[1]) + delta * n;
				TouchPhase phase = n == 0 ? TouchPhase.Began : n == 10 ? TouchPhase.Ended : TouchPhase.Moved;
				// deltaPosition is zero on the first frame and the full tenth on every later one.
				Input.touchList.Add(new Touch { phase = phase, position = at, deltaPosition = n == 0 ? Vector2.zero : delta });
				Input.mousePosition = at;
				(n == 0 ? Input.mouseButtonsDown : n == 10 ? Input.mouseButtonsUp : Input.mouseButtons).Add(0);
				// The target gets OnPress(true) on frame 0, OnDrag(delta) on frames 1 to 9, and
				// OnPress(false) on frame 10.
				if (target != null)
					target.SendMessage(n == 0 || n == 10 ? "OnPress" : "OnDrag", n == 0 ? true : n == 10 ? (object)false : delta, SendMessageOptions.DontRequireReceiver);
			});
		}
	}

	// What NGUI's camera does when an object with a collider (a row of a grid) is tapped: OnClick to it.
	static void Click(string name)
	{
		GameObject target = GameObject.Find(name);
		// A missing name prints this and sends nothing. An object with no OnClick receiver is
		// passed over quietly.
		if (target == null)
			Console.WriteLine("no " + name);
		else
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	static GameObject OpenPopup()
	{
		// The last active UIPopup in the result counts as the open one; inactive popups are
		// skipped.
		UIPopup popup = UnityEngine.Object.FindObjectsOfType<UIPopup>().LastOrDefault(p => p.gameObject.activeInHierarchy);
		// Returns plain null when no popup is active, so the ?? in Tap falls through to the
		// current screen.
		return popup != null ? popup.gameObject : null;
	}

	// A touch (or, with "long", a long press) on the Nth thumbnail of the list shown: what UIThumDragEvent hands its grid once it has found the thumbnail under the finger.
	public static void Thum(int id, bool longPress = false)
	{
		// Picks the first active list whose listFlag is set. Swipe picks its list the same way.
		UIThumList list = UnityEngine.Object.FindObjectsOfType<UIThumList>().FirstOrDefault(l => l.listFlag && l.gameObject.activeInHierarchy);
		if (list == null)
		{
			Console.WriteLine("no list shown");
			return;
		}
		// The id is set before LongPress or Select, so the grid acts on that thumbnail.
		list.thumGrid.pressedIconId = id;
		if (longPress)
			list.thumGrid.LongPress();
		else
			list.thumGrid.Select();
	}

	// A drag on a slider to where it ends: NGUI's UISlider takes the value under the finger.
	static void Slide(string[] words)
	{
		// ?. gives null when no object has the name, so a missing object and one without a
		// UISlider print the same message.
		UISlider slider = GameObject.Find(words[0])?.GetComponent<UISlider>();
		if (slider == null)
			Console.WriteLine("no slider " + words[0]);
		else
			slider.value = float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
	}

	// A finger swiped DX pixels across the thumbnail list shown: what UIThumDragEvent hands its grid (the drag's start, then its end with the distance moved).
	public static void Swipe(float dx)
	{
		UIThumList list = UnityEngine.Object.FindObjectsOfType<UIThumList>().FirstOrDefault(l => l.listFlag && l.gameObject.activeInHierarchy);
		if (list == null)
		{
			Console.WriteLine("no list shown");
			return;
		}
		// StartDrag comes first, with the list's own dragEvent, then DragEndEvent with the
		// distance along x only. For example, "swipe -300" passes (-300, 0, 0).
		list.thumGrid.StartDrag(list.dragEvent);
		list.thumGrid.DragEndEvent(new Vector3(dx, 0, 0), 0);
	}

	static void Type(string text)
	{
		// Prefers the field a tap selected, while it is still active, and otherwise takes the
		// first active UIInput found. With neither, the text is dropped without a message.
		UIInput input = UIInput.selection != null && UIInput.selection.gameObject.activeInHierarchy ? UIInput.selection : UnityEngine.Object.FindObjectsOfType<UIInput>().FirstOrDefault(i => i.gameObject.activeInHierarchy);
		if (input != null)
			input.value = text;
	}

	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		// Only active widgets are listed. A label prints its text, a sprite its sprite name and a
		// texture its texture's name; textures with no texture and other widget kinds print
		// nothing.
		foreach (UIWidget widget in UnityEngine.Object.FindObjectsOfType<UIWidget>().Where(w => w.gameObject.activeInHierarchy))
		{
			string what = widget is UILabel label ? "label \"" + label.text + "\"" : widget is UISprite sprite ? "sprite " + sprite.spriteName : widget is UITexture texture && texture.mainTexture != null ? "texture " + texture.mainTexture.name : null;
			// Alpha below 1 is appended with up to two decimals, so 0.333 prints as 0.33 and 0.5
			// as 0.5.
			if (what != null)
				Console.WriteLine("  " + Path(widget.transform) + ": " + what + (widget.alpha < 1f ? " alpha " + widget.alpha.ToString("0.##") : ""));
		}
		foreach (UISlider slider in UnityEngine.Object.FindObjectsOfType<UISlider>().Where(s => s.gameObject.activeInHierarchy))
			Console.WriteLine("  " + Path(slider.transform) + ": slider " + slider.value);
		// a quest's characters: HP, where on the screen a finger touches them, and the bad statuses whose marks they carry
		foreach (CharacterManager cm in UnityEngine.Object.FindObjectsOfType<CharacterManager>())
		{
			// Each character prints its HP as current over max and its screen point. The
			// bad-status words follow in a fixed order: attack-down, damage-up, slow, poison,
			// angry.
			CharacterBadStatus bad = cm.characterDamage.characterBadstatus;
			// The screen point is the center of the bounds of the first child collider on layer
			// 14, as projected by the main camera.
			Console.WriteLine("  " + Path(cm.transform) + ": character " + cm.characterData.PlayerCharacterID + " hp " + cm.characterData.CurrentHP + "/" + cm.characterData.CurrentMaxHP + " at " + (Vector2)Camera.main.WorldToScreenPoint(cm.GetComponentsInChildren<Collider>().First(c => c.gameObject.layer == 14).bounds.center)
				+ (bad.atkBadStatus ? " attack-down" : "") + (bad.damageBadStatus ? " damage-up" : "") + (bad.speedBadStatus ? " slow" : "") + (bad.poisonBadStatus ? " poison" : "") + (bad.angryBadStatus ? " angry" : ""));
		}
		// The open popup is found the same way Tap finds it, so this shows where an untargeted tap
		// would go.
		GameObject popup = OpenPopup();
		if (popup != null)
			Console.WriteLine("popup " + Path(popup.transform));
	}

	static string Path(Transform transform)
	{
		// Recursion up the parents gives a slash path from the root. For example, Sandbox under
		// QuestMain prints as QuestMain/Sandbox.
		return transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;
	}
}
