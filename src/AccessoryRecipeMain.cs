/*
 * Lists the accessory recipes the player owns, shows the cost and materials for one of them, and
 * crafts it through the server. GetGraftFlag, started on awake, filters the master recipe list by
 * the server's craft list and fills the grid. SelectRecipe moves to state 2 to show details, and
 * the Create button checks for spare accessories before running MakeAccessory. After a successful
 * craft, MakeAccessory shrinks possession_accessory and downloads the result thumbnail with
 * CreateAccessoryAnimation as its callback. That callback plays the craft animation and recounts
 * the materials and ItemPossessionFlag of every recipe. nowPopup records whether the craft result
 * is on screen, which changes what the Create, RecipeDetail and back buttons do.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AccessoryRecipeMain : UIStateScene {
	public UIThumList	recipeList;
	public GameObject	recipePrefab;
	private UIRecipeStatus recipeStatus;
	private AssetBundleManager _assetbundleManager;
	/// <summary>
	/// Adds an AssetBundleManager on first use and reuses it after that, so this object gets at
	/// most one added through this property.
	/// </summary>
	private AssetBundleManager assetbundleManager {
		get {
			if (_assetbundleManager == null) {
				_assetbundleManager = gameObject.AddComponent<AssetBundleManager>(); 
			}
			return _assetbundleManager;
		}
	}
	private RecipeData selectData;
	
	public GameObject	gold_background;
	public UILabel		gold_possession;
	public UILabel		gold_info;
	public GameObject	btn_create;
	public UILabel		btn_label;
	/// <summary>
	/// 0 while the recipe details are shown, and 1 once a craft result is displayed.
	/// </summary>
	private int			nowPopup;
	public PlayMakerFSM fsmAnimation;
	public Material[] AnimationMaterials;
	public UIItemStatus resultItem;
	public UIItemStatus resultItem2;
	public GameObject	accessoryResult;
	public BoxCollider	btn_recipe_detail;
	

	private List<RecipeData> recipe_datas = new List<RecipeData> ();
	/// <summary>
	/// Accessories read at session start. MakeAccessory removes the ones consumed by a craft, so
	/// later shortage checks use the reduced list.
	/// </summary>
	private List<AccessoryData> possession_accessory = new List<AccessoryData> ();
	
	//================================================================================
	// Scene内で利用するAPIの通信情報取得（派生Script用）
	//================================================================================
	protected override void
	SetSessionDataScene ()
	{ 
		possession_accessory = UIitem.GetPlayerAccessoryData (ApiGetUserItem.ItemList);
		recipe_datas = UIitem.GetRecipeMasterData ();
		recipeList.thumGrid.transform.localPosition = new Vector3 (0, 20, 0);
		recipeList.SetArrow (UIAnchor.Side.Left, UIAnchor.Side.Right, new Vector3 (50, 30, 0), new Vector3 (-50, 30, 0));
		recipeList.SetPageNumPosition (new Vector3 (0, -224, 0));
		recipeStatus = gameObject.GetComponent<UIRecipeStatus>();
	}
	
	//================================================================================
	// Scene内で利用するAPIの通信情報取得（デバッグ用・派生Script用）
	//================================================================================
	#region Debug Function
	protected override void SetSessionDataDebugScene () {
	}
	#endregion
	
	
	// ------------------------------------------- //
	// Sceneの中で必ず実行する処理
	// ------------------------------------------- //
	
	//Sceneの開始と同時に開始
	protected override void AwakeScene() {
		StartCoroutine (GetGraftFlag ());
	}
	
	private IEnumerator GetGraftFlag () {
		ApiGetCraftList			api_craft_list		= gameObject.AddComponent<ApiGetCraftList>();
		yield return StartCoroutine (api_craft_list.Request ());
		if( api_craft_list.CheckResponseStatus () == false ){
			yield break;
		}

		foreach (ApiGetCraftListResult.RecipeList recipe in api_craft_list.apiResult.recipe_list) {
			// Recipes the server marks with user_have_recipe "0" are removed from the master list.
			// If several master entries share the id, only the last match is removed.
			if (recipe.user_have_recipe == "0") {
				RecipeData removeData = null;
				foreach (RecipeData data in recipe_datas) {
					if (data.RecipeId == recipe.recipe_set_id) {
						removeData = data;
					}
				}
				if (removeData != null) {
					recipe_datas.Remove (removeData);
					removeData = null;
				}
			}
		}

		// The maximum passed here is a large constant, unlike the item cap used on the equip list.
		recipeList.SetListNumber (1, recipe_datas.Count, 10000000, Localize.Get ("s512_s1_msg_recipenum"));
		
		UIData[] datas  = new UIData[recipe_datas.Count];
		for( int i = 0 ; i < datas.Length ; i++ ){
			datas[i]    = recipe_datas[i];
			datas[i].listId = i;
		}
		
		recipeList.SetGridData (recipePrefab, datas, gameObject, 2, 4, 464, -110);
		Destroy (api_craft_list);
		Load (1);
	}
	
	//================================================================================
	// リストのデータが無い時の処理
	//================================================================================
	private void EmptyDataList() {
		recipeList.message.text = Localize.Get ("s512_s1_msg_emptylist");
	}
	
	protected override void StartScene() {
	}
	
	protected override void UpdateScene() {
	}
	
	//================================================================================
	// ステートが遷移するタイミング(ステート遷移完了時に実行)
	//================================================================================
	protected override void StateChange(int changedState) {
		switch (changedState) {
		case 1:
			recipeList.ShowList ();
			break;
		case 2:
			nowPopup = 0;
			btn_recipe_detail.enabled = false;
			btn_label.text = Localize.Get ("s512_s2_btn_create");
			gold_possession.text = GameManager.playerStatus.Gold;
			// Shows the gold left after paying. For example, 1000 gold and a cost of 300 shows
			// 700, while 200 gold shows -100.
			gold_info.text = (int.Parse (GameManager.playerStatus.Gold) - int.Parse (selectData.RecipeCost)).ToString ();
			gold_background.SetActive (true);
			recipeList.HideList ();
			// The Create button is drawn blue only when the recipe's materials are marked as owned
			// and gold covers the cost. Otherwise it is drawn gray.
			if (this.selectData.ItemPossessionFlag == true && int.Parse (GameManager.playerStatus.Gold) >= int.Parse (selectData.RecipeCost)) {
				UIUtils.GrayOutButton (btn_create, ButtonSize.BIG, ButtonColor.BLUE);
			} else {
				UIUtils.GrayOutButton (btn_create, ButtonSize.BIG, ButtonColor.GRAY);
			}
			break;
		}
	}
	
	//================================================================================
	// レシピをタップした時の挙動
	//================================================================================
	private void SelectRecipe (RecipeData data) {
		staticObject.audioController.SePlay(SE_TYPE.COMMON_DECIDE_BUTTON);
		selectData = data;
		recipeStatus.SetByRecipeData (selectData);
		gold_possession.text = GameManager.playerStatus.Gold;
		gold_info.text = (int.Parse (GameManager.playerStatus.Gold) - int.Parse (selectData.RecipeCost)).ToString ();
		MoveToState (2);
	}
	
	//================================================================================
	// ボタンが押された時
	//================================================================================
	protected override void ButtonAction(GameObject btn) {
		switch (btn.name) {
		case "Btn_Create":
			if (state == 2) {
				// With nowPopup 0, Create crafts. With nowPopup 1, it closes the result and
				// returns to the list.
				if( nowPopup == 0 ){
					bool accessoryFlag = true;
					List<ItemData> accessoryCraftList = new List<ItemData>();
					//使うアクセサリーを素材を買えだけ取得するためのリスト
					foreach (ItemData ingredient in selectData.ingredientData) {
						if(ingredient.ItemType == "4"){
							accessoryCraftList.Add (ingredient);
						}
					}
					foreach (ItemData accessorycraft in accessoryCraftList) {
						int NowPossessionAccessorry = 0;
						foreach(AccessoryData accessory in possession_accessory){
							// Only accessories with no owner count, so equipped copies are never
							// counted as spare. Example: the recipe needs 2, the player has 3 but
							// 2 are equipped, so 1 < 2 and the warning dialog appears.
							if(accessory.ItemId == accessorycraft.ItemId && accessory.PlayerCharacterId == string.Empty) {
								NowPossessionAccessorry ++;
							}
						}
						if(NowPossessionAccessorry < accessorycraft.ItemNumberRecipe) {
							accessoryFlag = false;
						}
					}
					if (accessoryFlag == true) {
						StartCoroutine (MakeAccessory ());
					} else {
						// Answering yes to this dialog still crafts, through PopupAction.
						YesNoDialog ("accessorywarning", "s512_p96_title_accessorywarning", "s512_p96_msg_accessorywarning");
					}
				} else {
					UITweener[] tweens = accessoryResult.GetComponents<UITweener>();
					foreach (UITweener tween in tweens) {
						tween.PlayReverse ();
					}
					MoveToState (1);
				}
			}
			break;
		case "Btn_RecipeDetail":
			// The RecipeDetail collider is enabled only while a result is shown. This branch goes
			// back to the detail view with the same labels and gold figures as state 2.
			if (nowPopup != 0) {
				UITweener[] tweens = accessoryResult.GetComponents<UITweener>();
				foreach (UITweener tween in tweens) {
					tween.PlayReverse ();
				}
				nowPopup = 0;
				btn_recipe_detail.enabled = false;
				btn_label.text = Localize.Get ("s512_s2_btn_create");
				gold_possession.text = GameManager.playerStatus.Gold;
				gold_info.text = (int.Parse (GameManager.playerStatus.Gold) - int.Parse (selectData.RecipeCost)).ToString ();
				gold_background.SetActive (true);
			}
			break;
		}
	}
	
	//================================================================================
	// 戻るボタンが押された時
	//================================================================================
	protected override void BackButton () {
		// Only the result panel's tweens are reversed here, and only while a result is shown.
		if (nowPopup != 0) {
			UITweener[] tweens = accessoryResult.GetComponents<UITweener>();
			foreach (UITweener tween in tweens) {
				tween.PlayReverse ();
			}
		}
	}
	
	private IEnumerator MakeAccessory () {
		// onClicked stays set until EndAnimation clears it after the result has been shown.
		onClicked = true;
		//アクセサリー強化に必要な情報を詰め込みに行くぜ
		ApiExecCraft api_exec_craft = gameObject.AddComponent<ApiExecCraft>();
		Hashtable craft = new Hashtable ();
		craft.Add (selectData.RecipeId, "1");
		api_exec_craft.SetPostData (craft);
		List<string> ingredientsIds = new List<string> ();
		List<string> accessoryIds = new List<string> ();
		// Ingredient ids are split by whether the entry is an AccessoryData and are de-duplicated.
		// Each thumbnail kind is therefore requested once per id, before the craft request is
		// sent.
		foreach (ItemData item in selectData.ingredientData) {
			AccessoryData accessory = item as AccessoryData;
			if (accessory == null) {
				if (!ingredientsIds.Contains (item.ItemId)) {
					ingredientsIds.Add (item.ItemId);
				}
			}
			else {
				if (!accessoryIds.Contains (accessory.ItemId)) {
					accessoryIds.Add (accessory.ItemId);
				}
			}
		}
		if (ingredientsIds.Count != 0) {
			this.assetbundleManager.DownloadThumbnailIngredientAssetBundlesFromLocal (ingredientsIds);
		}
		if (accessoryIds.Count != 0) {
			this.assetbundleManager.DownloadThumbnailAccessoryAssetBundlesFromLocal (accessoryIds);
		}
		yield return StartCoroutine (api_exec_craft.Request ());
		if (api_exec_craft.CheckResponseStatus () == false) {
			yield break;
		}
		// For each accessory ingredient, unowned copies are removed from the end of the list until
		// ItemNumberRecipe copies are gone or the list runs out. Going backwards keeps the
		// remaining indices valid after RemoveAt. Example: if 2 are needed and free copies sit at
		// 4, 7 and 9, then 9 and 7 are removed.
		foreach (ItemData ingredient in selectData.ingredientData) {
			if (ingredient.ItemType == "4") {
				int removeCount = ingredient.ItemNumberRecipe;
				for (int j = possession_accessory.Count - 1; j >= 0 && removeCount > 0; j--) {
					if (possession_accessory[j].ItemId == ingredient.ItemId && possession_accessory[j].PlayerCharacterId == string.Empty) {
						possession_accessory.RemoveAt (j);
						removeCount--;
					}
				}
			}
		}
		List<string> new_accessory = new List<string>();
		btn_create.SetActive (false);
		new_accessory.Add (selectData.RecipeId);
		// The callback is set before the download starts, so CreateAccessoryAnimation runs once
		// the crafted accessory's thumbnail, requested by RecipeId, has finished.
		this.assetbundleManager.OnFinishDownloadThumbnailAccessoryAssetBundles = CreateAccessoryAnimation;
		this.assetbundleManager.DownloadThumbnailAccessoryAssetBundlesFromLocal (new_accessory);
		
	}
	/// <summary>
	/// Hides the craft animation, plays the result panel tweens forward, shows Create again and
	/// clears onClicked.
	/// </summary>
	private void EndAnimation () {
		fsmAnimation.gameObject.SetActive (false);
		UITweener[] tweens = accessoryResult.GetComponents<UITweener>();
		foreach (UITweener tween in tweens) {
			tween.PlayForward ();
		}
		btn_create.SetActive (true);
		onClicked = false;
	}	
	private void CreateAccessoryAnimation () {
		int i = 0;
		// Materials are filled in ingredient order, one per ingredient, so AnimationMaterials
		// needs at least as many entries as the recipe has ingredients. Accessory and
		// non-accessory ingredients are read from different bundle kinds.
		foreach (ItemData item in selectData.ingredientData) {
			AccessoryData accessory = item as AccessoryData;
			if (accessory == null) {
				AnimationMaterials [i].mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle (20, item.ItemId);
			} else {
				AnimationMaterials [i].mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle (19, accessory.ItemId);
			}
			++i;
		}
		resultItem.SetByItemData (selectData.resultData);
		resultItem2.SetByItemData (selectData.resultData);
		//レシピに必要なアイテムがなくなったのでレシピリストを更新する
		//レシピひとつひとつを確認する
		fsmAnimation.gameObject.SetActive (true);
		fsmAnimation.SendEvent ("FINISHED");
		fsmAnimation.SendEvent ("Show");
		// Tells the animation state machine how many material slots to show.
		fsmAnimation.FsmVariables.GetFsmInt ("IngredientAmount").Value = selectData.ingredientData.Count;
		// The ingredient counts of every recipe, including the one just crafted, are lowered by
		// what was consumed and raised by one where the ingredient is the crafted item. Both
		// ItemId and ItemType must match.
		foreach (RecipeData recipe in recipe_datas) {
			//レシピひとつあたりの使うアイテムを確認する
			foreach (ItemData ingredient in recipe.ingredientData) {
				//強化に使ったアクセサリーの消費分のチェックを行う
				foreach (ItemData resultIngredient in selectData.ingredientData) {
					if (ingredient.ItemId == resultIngredient.ItemId && ingredient.ItemType == resultIngredient.ItemType) {
						ingredient.ItemNumber -= resultIngredient.ItemNumberRecipe;
					}
				}
				//レシピのアクセサリーの中に作ったアクセサリーに含まれるアクセサリーがあったら、その数を増やす
				if (ingredient.ItemId == selectData.resultData.ItemId && ingredient.ItemType == selectData.resultData.ItemType) {
					ingredient.ItemNumber += 1;
				}
			}
		}
		// A recipe stays craftable only if every ingredient's ItemNumber still reaches
		// ItemNumberRecipe. Example: ItemNumber 3, the recipe needs 2 and the craft used 2, so 1 <
		// 2 and the flag turns false.
		foreach (RecipeData recipe in recipe_datas) {
			recipe.ItemPossessionFlag = true;
			//レシピひとつあたりの使うアイテムを確認する
			foreach (ItemData ingredient in recipe.ingredientData) {
				if (ingredient.ItemNumber < ingredient.ItemNumberRecipe) {
					recipe.ItemPossessionFlag = false;
				}
			}
		}
		// Setting nowPopup to 1 turns Create into a confirm button and enables the RecipeDetail
		// collider.
		nowPopup = 1;
		btn_recipe_detail.enabled = true;
		btn_label.text = Localize.Get ("s512_s2_btn_yes");
		gold_background.SetActive (false);
		recipeStatus.SetByRecipeData (selectData);
		staticObject.UpdateInfomation ();
	}
	
	//================================================================================
	// ポップアップのOKボタンが押された時
	//================================================================================
	protected override void PopupAction(string flag, string action) {
		// Error popups just close. A yes on the shortage warning crafts despite the shortage.
		if (flag.Contains ("error_") == true) {
			ClosePopup ();
		} else if (flag == "accessorywarning") {
			ClosePopup ();
			if (action == "yes") {
				StartCoroutine (MakeAccessory ());
			}
		}
		// Checked separately from the branches above, so a Retry flag reruns the recipe list
		// request.
		if (flag == "Retry") {
			StartCoroutine(GetGraftFlag ());
		}
	}
	
	private void PopupBack (int popupNum) {
		ClosePopup ();
	}
	//================================================================================
	// このSceneの終了直前に行う内容
	//================================================================================
	protected override void 
	CloseSessionDataScene (string nextSceneName){ 
		// Refreshes the user info on leaving, since a craft may have changed gold and items.
		staticObject.UpdateUserInfo ();
	}
}
