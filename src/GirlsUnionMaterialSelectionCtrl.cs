/*
 * Lists every owned item as a selectable icon, one icon per unit of volume. The icons are laid out
 * in pages of 18 (six columns by three rows) that slide horizontally with the arrow buttons.
 * showItemsFromItemBox builds the icons once, across several frames, and advances the tutorial if
 * it is waiting on this screen. Tapping icons toggles selection of up to eight, with numbered
 * badges kept in tap order, and a long tap opens a shared detail window. OK tells the
 * GirlsUnionItemSelectionCtrl given through setGirlsUnionItemSelectionCtrl to show the set items,
 * then returns to the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GirlsUnionMaterialSelectionCtrl : CompositionMenuBase {
	public GameObject _BtnItemIcon;
	public GameObject _BtnArrow;
	public GameObject BtnArrowRight;
	public GameObject BtnArrowLeft;

	public GameObject BtnItemIconsContainer;

	/// <summary>
	/// Grid origin on page 0. Columns are DIST_X apart, rows are DIST_Y apart, and each page starts
	/// DIST_PAGE_X further right.
	/// </summary>
	Vector3 START_POSITION = new Vector3(-5.8f, 1.65f, 0.0f);
	float DIST_X = 2.3f;
	float DIST_Y = 2.25f;

	float DIST_PAGE_X = 25.0f;
	/// <summary>
	/// Equal to DIST_PAGE_X, so one arrow tap shifts the icons by exactly one page.
	/// </summary>
	float SLIDE_VALUE = 25.0f;

	public List<GameObject> mBtnItemIcon;

	public GirlsUnionItemSelectionCtrl mGirlsUnionItemSelectionCtrl;
	
	public List<GameObject> mBtnItemIconSelected;

	/// <summary>
	/// 1-based number of the visible page. It is set to 1 only when the icons fill more than one
	/// page, and the arrows change it after that.
	/// </summary>
	public int paging;
	int itemsPerPage = 18;

	ItemDataCtrl mItemDataCtrl;

	bool isMoving;
	
	public void setGirlsUnionItemSelectionCtrl(GameObject pObj){
		mGirlsUnionItemSelectionCtrl = pObj.GetComponent<GirlsUnionItemSelectionCtrl>();
	}

	public void showItemsFromItemBox(){
		StartCoroutine( showItemsCoroutine() );
	}

	IEnumerator showItemsCoroutine(){
		// Existing icons mean the list was already built, so a second call does nothing rather
		// than adding duplicates.
		if(mBtnItemIcon.Count > 0){
			Debug.Log ("Already Exists!");
			yield break;
		}

		mItemDataCtrl = new ItemDataCtrl();
		List<TItems> aTItemsList = mItemDataCtrl.getTItemsList();

		// With no items, an alert opens whose OK button leads back to the main menu through
		// OKMethod.
		if( aTItemsList.Count <= 0){
			Debug.Log ("NO ITEM YOU HAVE!");
			alertNoItem();
			yield break;
		}

		Debug.Log ("aTItemsList.Count : " + aTItemsList.Count);

		yield return StartCoroutine(getItemList(aTItemsList));

		yield return StartCoroutine ( displayBtnItemIcons () );

		yield return null;

		if (GameCtrl.GetInstance()._IsTutorial) {
			if (mMainCtrl.mMainCtrl.mTutorialManager.mScene.Equals ("unionGirlSelectMaterial")) {
				mMainCtrl.mMainCtrl.mTutorialManager.goOn (string.Empty);
			}
		}

	}

	IEnumerator getItemList ( List<TItems> pTItemsList) {
		List<PowerUpItemEntity> aItemEntityList = new List<PowerUpItemEntity>();
		
		for(int i = 0; i < pTItemsList.Count; i++){

			MItems mItemData = mItemDataCtrl.getItemMasterData(pTItemsList[i].mItemsId);

			// One icon is made per unit, so an entry with volume 3 yields three icons that share
			// the same tItemsId.
			for(int j = 0; j < pTItemsList[i].volume; j++){

				PowerUpItemEntity aItemEntity = new PowerUpItemEntity();
				aItemEntity.mItemsId = pTItemsList[i].mItemsId;
				aItemEntity.tItemsId = pTItemsList[i].id;
				aItemEntity.mItemsName = mItemData.name;
				aItemEntity.mItemsDescription = mItemData.description;
				aItemEntity.mItemsType = mItemData.type;
				aItemEntity.mItemsEffect = mItemData.effect;

				createItemIcon (aItemEntity);
				aItemEntityList.Add (aItemEntity);
				
			}
			
			// Yielding after each item entry spreads the instantiation over several frames.
			yield return null;
		}
		
		// The arrows are switched on here only when more than 18 icons exist; otherwise their
		// state is left as it was.
		if(aItemEntityList.Count > itemsPerPage){
			paging = 1;
			BtnArrowLeft.SetActive(false);
			BtnArrowRight.SetActive(true);
		}
	}

	void createItemIcon (PowerUpItemEntity pItemEntity) {
		GameObject aBtnItemIcon = Instantiate( _BtnItemIcon ) as GameObject;
		aBtnItemIcon.name = "BtnItemIcon";
		// Icons stay inactive until displayBtnItemIcons positions them.
		aBtnItemIcon.SetActive(false);

		BtnItemIconCtrl aBtnItemIconCtrl =  aBtnItemIcon.GetComponent<BtnItemIconCtrl>();
		aBtnItemIconCtrl.setItemEntity(pItemEntity);
		
		TouchUpCtrl aTouchUpCtrl = aBtnItemIcon.GetComponent<TouchUpCtrl>();
		aTouchUpCtrl._RecvObject  = this.gameObject;

		LongTapCtrl aLongTapCtrl = aBtnItemIcon.GetComponent<LongTapCtrl>();
		aLongTapCtrl._RecvObject = this.gameObject;
		aLongTapCtrl._RecvMethod = "BtnItemIconLongTap";
		
		mBtnItemIcon.Add ( aBtnItemIcon );
	}

	IEnumerator displayBtnItemIcons () {
		int page = 0;
		int itemIndex = 0;
		for(int i = 0; i < mBtnItemIcon.Count; i++ ){
			
			Vector3 position = START_POSITION;
			// Worked example: itemIndex 7 on page 0 lands in column 1, row 1, at x = -5.8 + 2.3 =
			// -3.5 and y = 1.65 - 2.25 = -0.6.
			position.x += (DIST_X * (itemIndex % 6) );
			position.x += DIST_PAGE_X * page;

			if(itemIndex <= 5){
				position.y = position.y;
			} else if ( itemIndex <= 11){
				position.y -= DIST_Y * 1.0f;
			} else {
				position.y -= DIST_Y * 2.0f;
			}
			
			mBtnItemIcon[i].SetActive(true);
			mBtnItemIcon[i].transform.position = position;
			mBtnItemIcon[i].transform.parent = BtnItemIconsContainer.transform;
			
			itemIndex++;
			// After 18 icons the index wraps to 0, and the following icons are placed one page (25
			// units) further right.
			if(itemIndex >= itemsPerPage){
				itemIndex = 0;
				page++;
			}
		}
		yield return null;
	}

	void alertNoItem(){
		string[] aMessageArray = new string[] {"アイテムがありません。"};
		string[] aRetValArray = new string[] {"OKMethod"};
		string[] aNameArray = new string[] {"OK"};


		AlertViewCtrl.Instance.OpenView(aMessageArray, this.gameObject, aNameArray, aRetValArray, 60, 50, 1.5f, -16.0f);
	}

	void OKMethod(){
		mMainCtrl.actionBtnBack();
	}


	void actionBtnArrowRight () {
		
		for(int i = 0; i < mBtnItemIcon.Count; i++ ){
			iTween.MoveBy(mBtnItemIcon[i], iTween.Hash("x", -SLIDE_VALUE, "time", 0.2f) );
		}
		
		paging++;
		
		arrowCheck();
		
	}


	
	void arrowCheck () {
		// With 40 icons, paging 2 covers 36, so the right arrow stays shown. Paging 3 reaches 54
		// and hides it. The left arrow shows only past page 1.
		if ( (paging * itemsPerPage) >= mBtnItemIcon.Count ){
			BtnArrowRight.SetActive(false);
		} else {
			BtnArrowRight.SetActive(true);
		}
		
		if(paging <= 1){
			BtnArrowLeft.SetActive(false);
		} else {
			BtnArrowLeft.SetActive(true);
		}
	}

	void actionBtnArrowLeft () {
				
		for(int i = 0; i < mBtnItemIcon.Count; i++ ){
			iTween.MoveBy(mBtnItemIcon[i], iTween.Hash("x", SLIDE_VALUE, "time", 0.2f) );
		}
		
		paging--;
		
		arrowCheck();
	}

	void actionBtnItemIcon (GameObject pObj) {

		BtnItemIconCtrl aBtnItemIconCtrl = pObj.GetComponent<BtnItemIconCtrl>();

		// An unselected icon is added only while fewer than eight are selected, and it gets the
		// next number. Deselecting renumbers the remaining icons 1, 2, 3 in their selection order.
		if( !aBtnItemIconCtrl.checkIsSelected()){
			if(!checkAbleToAddItem()){
				Debug.Log ("Can't Add");
				return;
			}


			aBtnItemIconCtrl.setSelectedBadge(true);
			
			mBtnItemIconSelected.Add (pObj);
			aBtnItemIconCtrl.setSelectedNumber(mBtnItemIconSelected.Count);
		} else {
			aBtnItemIconCtrl.setSelectedBadge(false);

			mBtnItemIconSelected.Remove (pObj);

			if(mBtnItemIconSelected.Count > 0 ){
				resetSelectedNumbers();
			}

		}
	}
	
	void actionBtnItemIconLongTap (GameObject pObj) {
		
		BtnItemIconCtrl aBtnItemIconCtrl = pObj.GetComponent<BtnItemIconCtrl>();
		
		showItemDetailWindow(aBtnItemIconCtrl);
	}
	
	public GameObject _ItemDetail;
	public GameObject mItemDetail;

	void actionItemDetail () {
		mItemDetail.SetActive (false);
	}

	void actionBtnOK() {
		Debug.Log ("FIXED!");

		mGirlsUnionItemSelectionCtrl.showSetItems();
		mMainCtrl.actionBtnBack();
	}

	void actionBtnDisplayOrder () {
		Debug.Log ("DISPLAY ORDERING");
	}

	void showItemDetailWindow(BtnItemIconCtrl pBtnItemIconCtrl) {
		// The detail window is created once and then reused. actionItemDetail hides it, and this
		// method shows it again.
		if(mItemDetail == null){
			mItemDetail = Instantiate(_ItemDetail) as GameObject;
			mItemDetail.name = "ItemDetail";
			mItemDetail.transform.parent = this.transform;

			mItemDetail.GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
		} else {
			mItemDetail.SetActive (true);
		}

		ItemDetailCtrl aItemDetailCtrl = mItemDetail.GetComponent<ItemDetailCtrl>();

		aItemDetailCtrl.mName.text = pBtnItemIconCtrl.mItemEntity.mItemsName;
		aItemDetailCtrl.mDescription.text = pBtnItemIconCtrl.mItemEntity.mItemsDescription;
		// Item master ids start at 1 while ITEM_SPRITES starts at 0, so item id 1 uses sprite 0.
		aItemDetailCtrl.mSprite.sprite = pBtnItemIconCtrl.ITEM_SPRITES[pBtnItemIconCtrl.mItemEntity.mItemsId - 1];
	}

	void resetSelectedNumbers () {
		for(int i = 0; i < mBtnItemIconSelected.Count; i++){
			BtnItemIconCtrl aBtnItemIconCtrl = mBtnItemIconSelected[i].GetComponent<BtnItemIconCtrl>();
			aBtnItemIconCtrl.setSelectedNumber(i+1);
			
		}
	}

	//追加可能かう数個
	bool checkAbleToAddItem () {
		// Eight is the most icons that can be selected at once.
		if(mBtnItemIconSelected.Count >= 8){
			return false;
		}

		return true;
	}


}
