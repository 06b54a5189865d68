/*
 * Drives a paged thumbnail grid that holds three ThumPage slots (previous, current, next) and
 * recycles them as the user pages through `datas`, so only three pages of cells ever exist.
 * SetGrid builds the cells once, and SetData or SetNewData supplies the data and the page count.
 * Paging comes from arrow calls or from drags relayed by a UIThumDragEvent: the slots are rotated,
 * moved with SpringPosition, and Update finishes the move once the spring stops. Taps and long
 * presses are mapped to a list index and sent to `eventTarget` by SendMessage, using the data's
 * runtime type to pick the message.
 */
using UnityEngine;
using System.Collections;

public class UIThumGrid : MonoBehaviour {
	private GameObject eventTarget;
	[HideInInspector]	public UIThumList uithumlist;
	public GameObject thumPrefab;
	public int cellWidth, cellHeight;
	public Vector2 cellSize;
	public Vector3 pageSize;
	public UIRescaleLinear rescale;
	/// <summary>
	/// Slot 0 sits at -pageSize, slot 1 at zero and slot 2 at +pageSize; slot 1 is always the
	/// visible page.
	/// </summary>
	public ThumPage[] pages;
	private int _presentPageNum;
	private int maxPageNum;

	public string pageTitle;
	public LabelSet pageNumber;
	public IndicatorSet pageIndicator;
	public UIData[] datas;
	/// <summary>
	/// Set while an appear or sort animation runs; paging, dragging and a second animation are
	/// refused meanwhile.
	/// </summary>
	private bool animationBlock;
	public UIData[] tempData;
	public bool sortFlag;
	private bool arrow;
	/// <summary>
	/// The last spring started by RepositionPages; while it is non-null, new paging and drags are
	/// ignored.
	/// </summary>
	private SpringPosition reposition;
	private UIThumDragEvent eventcollider;
	[HideInInspector]	public int pressedIconId;
	private bool select;
	private bool canselect;
	private UITweener selectAnimation;
	private UIData selectedData;

	private int presentPageNum{
		get{
			return _presentPageNum;
		}
		set{
			// Only a real change is forwarded, and the setter dereferences `uithumlist`, so that
			// must be assigned first.
			if(_presentPageNum != value){
				_presentPageNum = value;
				uithumlist.lastPageNum = value;
				if(uithumlist.listFlag){uithumlist.controller.SendMessage("ChangePageNumber",value,SendMessageOptions.DontRequireReceiver);}
			}
		}

	}
		
	public void SetData(UIData[] data, GameObject target, UIThumList sender){
		eventTarget = target;
		datas = data;
		// Ceiling division, e.g. 25 items on a 4x5 grid: 24/20+1 = 2 pages; with 0 items, -1/20
		// truncates to 0, giving 1 page.
		maxPageNum = (datas.Length-1) / (cellWidth*cellHeight) + 1;
		ShowPageNumber();
		// Assigned after ShowPageNumber, so the first call skips the arrow update, but before
		// presentPageNum, whose setter needs it.
		uithumlist = sender;
		presentPageNum = 1;
	}

	public void SetNewData(UIData[] data){
		datas = data;
		maxPageNum = (datas.Length-1) / (cellWidth*cellHeight) + 1;
		ShowPageNumber();
		if(uithumlist.listFlag)StartAppearAnimation(Mathf.Min(presentPageNum,maxPageNum));
	}

	private void ShowPageNumber(){		
		// Four labels: current page, page count, title, and the current page again.
		pageNumber.SetLabels(new string[]{
			presentPageNum.ToString(),maxPageNum.ToString(),pageTitle,presentPageNum.ToString()
		});
		if(pageIndicator != null) pageIndicator.SetPageNum(presentPageNum,maxPageNum);
		if(uithumlist != null){
			if(presentPageNum==1){
				uithumlist.leftArrow.SetActive(false);				
			}else{
				uithumlist.leftArrow.SetActive(true);				
			}

			if(presentPageNum==maxPageNum){
				uithumlist.rightArrow.SetActive(false);				
			}else{
				uithumlist.rightArrow.SetActive(true);				
			}
		}
	}

	public void SetGrid(){
		for(int i=0; i<pages.Length;i++){
			pages[i].thums = new UIThum[cellWidth*cellHeight];
			for(int j=0;j<pages[i].thums.Length;j++){
				GameObject tw = UIUtils.MakeChildCell(thumPrefab,pages[i].page.transform);
				pages[i].thums[j] = tw.GetComponent<UIThum>();
				pages[i].thums[j].grid = this;
				// Initial ids assume slot i shows page i-1; ThumPage.pageNum later passes the real
				// page to each cell.
				pages[i].thums[j].listId = (i-1)*cellWidth*cellHeight + j;
			}
			pages[i].pageNum = i;
		}
	}

	public void StartSortAnimation(UIData[] sortedData, int sortedMonsterNum){
		tempData = sortedData;
		// Only the page count changes here; `datas` is swapped after the animation, or at once
		// when the list is not shown.
		maxPageNum = (sortedMonsterNum-1)/ (cellWidth*cellHeight)+1;

		if(uithumlist.listFlag){
			StartCoroutine(DoSortAnimation());
		}
		else{
			datas = tempData;
			LoadAllData();
            uithumlist.canSort = true;
		}
	}

	public void SetPage(int i){
		presentPageNum = i;
		pages[0].pageNum = i-1;
		pages[1].pageNum = i;
		pages[2].pageNum = i+1;
	}

	private IEnumerator DoSortAnimation(){
		yield return new WaitForSeconds(0.4f);
		SetPage(1);
		// If another animation holds the block, the staggered per-cell animation is skipped, but
		// the data is still swapped and sorting is re-enabled.
		if(!animationBlock){
			animationBlock = true;
			for(int i=0; i<pages[1].thums.Length && i<tempData.Length; i++){
				pages[1].thums[i].StartSortAnimation(tempData[i]);
				yield return new WaitForSeconds(0.008333334f);
			}
			yield return new WaitForSeconds(0.4f);
			animationBlock = false;
		}
		datas = tempData;
		pages[0].LoadDatas();
		pages[1].LoadDatas();
		pages[2].LoadDatas();
		ShowPageNumber();
		tempData = null;
        uithumlist.canSort = true;
	}

	public void StartAppearAnimation(int i){
		SetPage(i);
		LoadAllData();
		StartCoroutine(DoStartAnimation());
		if(i==1){
			uithumlist.leftArrow.SetActive(false);				
		}else{
			uithumlist.leftArrow.SetActive(true);				
		}
		
		if(i==maxPageNum){
			uithumlist.rightArrow.SetActive(false);				
		}else{
			uithumlist.rightArrow.SetActive(true);				
		}
	}

	public void LoadAllData(){
		foreach(ThumPage page in pages){
			page.LoadDatas();
		}
	}

	public void HideBlockBlink(){
		foreach(ThumPage page in pages){
			foreach(UIThum thum in page.thums){
				thum.blockBlink.Hide();
			}
		}
	}

	private IEnumerator DoStartAnimation(){
		if(!animationBlock){
			animationBlock = true;
			Vector3[] Thumtransform = new Vector3[pages[1].thums.Length];
			for(int i=0;i<pages[1].thums.Length;i++){
				Thumtransform[i]=pages[1].thums[i].transform.localPosition;
				// Each current-page cell is pushed 3000 units right and then sprung back one by
				// one to its saved position.
				pages[1].thums[i].transform.localPosition = pages[1].thums[i].transform.localPosition + new Vector3(3000.0f,0.0f,0.0f);
			}

			yield return new WaitForSeconds(0.4f);
			
			for(int i=0;i<pages[1].thums.Length;i++){
				// An earlier SpringPosition would keep pulling toward its old target, so it is
				// removed before the new one is added.
				if(pages[1].thums[i].gameObject.GetComponent <SpringPosition>()!=null) Destroy(pages[1].thums[i].gameObject.GetComponent<SpringPosition>());
				SpringPosition sp = pages[1].thums[i].gameObject.AddComponent<SpringPosition>();
				sp.target = Thumtransform[i];
				yield return new WaitForSeconds(0.008333334f);
			}
			
			yield return new WaitForSeconds(0.3f);
			animationBlock = false;
			uithumlist.listFlag = true;
		}
		arrow = false;
		ShowPageNumber();
	}

	private void GoNextPage(){
		if(presentPageNum < maxPageNum && !animationBlock && reposition==null){
			arrow = true;
			presentPageNum++;
			// Rotates left: the old previous page is recycled as the new next page and snapped
			// into place by RepositionPages(2), not animated.
			ThumPage temp = pages[0];
			pages[0] = pages[1];
			pages[1] = pages[2];
			pages[2] = temp;
			RepositionPages(2);
		}
		else if(presentPageNum >= maxPageNum && !animationBlock && reposition==null){
			RepositionPages(1);
		}
	}

	private void GoBeforePage(){
		if(presentPageNum > 1 && !animationBlock && reposition==null){
			arrow = true;
			presentPageNum--;
			// Mirror of GoNextPage: the old next page is recycled as the new previous page and
			// snapped to slot 0.
			ThumPage temp = pages[2];
			pages[2] = pages[1];
			pages[1] = pages[0];
			pages[0] = temp;
			RepositionPages(0);	
		}
		else if(presentPageNum <= 1&& !animationBlock && reposition==null){
			RepositionPages(1);	
		}
	}

	/// <summary>
	/// Index j is placed instantly; every other slot gets a spring of strength 14 toward
	/// pageSize*(i-1). -1 springs all three.
	/// </summary>
	private void RepositionPages(int j=-1){
		for(int i = 0; i < pages.Length; i++){
			
			if(i != j){
				SpringPosition sp = pages[i].page.AddComponent<SpringPosition>();
				sp.target = Vector3.zero + pageSize*(float)(i-1);
				sp.strength = 14.0f;
				// Keeps the last spring added; Update treats that one being disabled as the end of
				// the whole move.
				reposition = sp;
			}else{
				pages[i].page.transform.localPosition = Vector3.zero + pageSize*(float)(i-1);
			}
		}
		// The slots get their new page numbers and reload at once, so data is in place while the
		// springs run.
		pages[0].pageNum = presentPageNum-1;
		pages[1].pageNum = presentPageNum;
		pages[2].pageNum = presentPageNum+1;
		pages[0].LoadDatas();
		pages[1].LoadDatas();
		pages[2].LoadDatas();
	}

	private void Update(){
		// Once the tracked spring stops, all page springs are removed, the labels refreshed and
		// the drag collider released.
		if(reposition != null && !reposition.enabled){
			for(int i = 0; i < pages.Length; i++){
				SpringPosition sp = pages[i].page.GetComponent<SpringPosition>();
				if(sp != null) Destroy(sp);
			}
			reposition = null;
			arrow = false;
			ShowPageNumber();
			EndPageLoad();
		}
		if(select && arrow){
			// Cancels a pending SelectThum if the page moved during its short delay.
			canselect = false;
		}
	}

	public void StartDrag(UIThumDragEvent sender){
		if(!animationBlock && reposition==null) eventcollider = sender;
	}
	public void OnDrag(Vector3 moving){
		if(eventcollider != null){
			moving = -1*moving;
			// Past either end, movement is scaled to 30% as resistance.
			if((presentPageNum==1 && moving.x < 0.0f) || (presentPageNum==maxPageNum && moving.x > 0.0f)){
				moving = 0.3f*moving;
			}

			pages[0].page.transform.localPosition = Vector3.zero - pageSize - moving;
			pages[1].page.transform.localPosition = Vector3.zero - moving;
			pages[2].page.transform.localPosition = Vector3.zero + pageSize - moving;
		}
	}

	public void DragEndEvent(Vector3 moved, float speed){
		if(eventcollider != null){
			eventcollider.blocked = true;
			moved = -1*moved;
			float x = pageSize.x/2;
			// Threshold is half a page, e.g. 320 for a 640-wide page, but a flick faster than 5
			// needs only 5 units.
			if(speed>5.0f)x=5.0f;
			if(moved.x > x){
				GoNextPage();
			}else if(moved.x < -1 * x){
				GoBeforePage();
			}else{
				RepositionPages(-1);
			}
		}

	}

	public void EndPageLoad(){
		if(eventcollider != null) eventcollider.blocked = false;
		eventcollider = null;
	}

	public void positionToListid(Vector3 position){
		position -= transform.localPosition;
		// Converts to the grid's unscaled local space so it matches the cells' localPosition.
		position /= rescale.transform.localScale.x;
		int id = -1;
		// cellSize.y is used as negative (rows go down), so -cellSize.y is the cell height; no
		// cell farther than this is picked.
		float closest = Mathf.Max(cellSize.x, cellSize.y * -1);
		// 一番近い物を探す
		foreach(UIThum tw in pages[1].thums){
			float distance = (tw.transform.localPosition - position).magnitude;
			if(distance < closest){
				id = tw.listId;
				closest = distance;
			}
		}
		if(id != -1 && id < datas.Length && datas[id] != null){
			// listId modulo cells per page gives the cell's index on the current page, e.g. id 27
			// on a 20-cell page is cell 7; the point must also lie inside that cell's half-width
			// and half-height box.
			if(Mathf.Abs(position.y - pages[1].thums[id%(cellWidth*cellHeight)].transform.localPosition.y) < (cellSize.y * -1) / 2){
				if(Mathf.Abs(position.x - pages[1].thums[id%(cellWidth*cellHeight)].transform.localPosition.x) < cellSize.x * 1 / 2){
					pressedIconId = id;
				}else{
					pressedIconId = -1;
				}
			}else{
				pressedIconId = -1;
			}
		}else{
			pressedIconId = -1;
		}
		if(pressedIconId != -1 && pages[1].thums[id%(cellWidth*cellHeight)].hideFlag) pressedIconId = -1;
	}

	public void Select(){
		// A tap counts only on an existing item whose gray value is nonzero, with no -1 or -2 in
		// blockData, while StaticManager allows clicks and the scene has not already taken a
		// click.
		if(pressedIconId != -1 && pressedIconId < datas.Length && datas[pressedIconId] != null && datas[pressedIconId].gray != 0.0f && !datas[pressedIconId].blockData.Contains(-1) && !datas[pressedIconId].blockData.Contains(-2) && FindObjectOfType<StaticManager>().canClick && !eventTarget.GetComponent<UIStateScene>().onClicked){
			select = true;
			canselect = true;
			selectedData = datas[pressedIconId];
			selectAnimation = pages[1].thums[pressedIconId%(cellHeight*cellWidth)].clickAnimation;
			selectAnimation.PlayForward();
			// The short delay lets Update cancel the selection if a page move begins.
			Invoke ("SelectThum", 0.02f);
		}
	}
	private void SelectThum(){
		selectAnimation.ResetToBeginning();
		if(canselect){
			UICharacterData md=selectedData as UICharacterData;
			if(md != null){
				eventTarget.SendMessage("SelectMonster",md);
			}
			AccessoryData acc=selectedData as AccessoryData;
			ItemData it=selectedData as ItemData;
			// If a value is both AccessoryData and ItemData, only SelectAccessory is sent; the
			// other type checks are independent and can each send.
			if(acc != null){
				eventTarget.SendMessage("SelectAccessory",acc);
			}
			else if(it != null){
				eventTarget.SendMessage("SelectItem",it);
			}
			ApiGetGifListResult.ApiGetGifListResultItem gd=selectedData as ApiGetGifListResult.ApiGetGifListResultItem;
			if(gd != null){
				eventTarget.SendMessage("ClickReceive",gd);
			}
			RecipeData rd=selectedData as RecipeData;
			if(rd != null){
				eventTarget.SendMessage("SelectRecipe",rd);
			}
			ApiGetCrystalListResult.Data cd=selectedData as ApiGetCrystalListResult.Data;
			if(cd != null){
				eventTarget.SendMessage("SelectShopItem",cd);
			}
			UIProfileData uid=selectedData as UIProfileData;
			if(uid != null){
				eventTarget.SendMessage("SelectProfile",uid);
			}
			ApiGetUserList.ApiGetUserListResult ud=selectedData as ApiGetUserList.ApiGetUserListResult;
			if(ud != null){
				eventTarget.SendMessage("SelectSupport",ud);
			}
			QuestRoomData rm=selectedData as QuestRoomData;
			if(rm != null){
				eventTarget.SendMessage("SelectRoom",rm);
			}
			select = false;
		}
	}

	public void LongPress(){
		if(pressedIconId != -1 && pressedIconId < datas.Length && datas[pressedIconId] != null){
			// Long presses skip the gray and block checks of Select but are ignored while a popup
			// is showing.
			if(GameManager.staticManager.popupManager.showingPopup == null){
				UICharacterData md=datas[pressedIconId] as UICharacterData;
				if(md != null){
					eventTarget.SendMessage("SelectMonsterLongPress",md);
				}
				AccessoryData acc=datas[pressedIconId] as AccessoryData;
				ItemData it=datas[pressedIconId] as ItemData;
				if(acc != null){
					eventTarget.SendMessage("SelectAccessoryLongPress",acc);
				}
				else if(it != null){
					eventTarget.SendMessage("SelectItemLongPress",it);
				}
			}
		}
	}
}

[System.Serializable]
public class ThumPage{
	public GameObject page;
	[HideInInspector]	public UIThum[] thums;
	private int _pageNum;
	public int pageNum{
		get{
			return _pageNum;
		}
		set{
			// Only a change renames the page object and passes the page number to every cell; cell
			// data is not reloaded here.
			if(_pageNum != value){
				_pageNum = value;
				page.name = "Page " + value;
				foreach(UIThum thum in thums){
					thum.SetPage(value);
				}
			}
		}
	}

	public void LoadDatas(){
		foreach(UIThum thum in thums){
			thum.LoadData();
		}
	}
}
