/*
 * Drives the gun-union screen, where a chosen base gun absorbs selected material guns. setBaseGun
 * fills the base gun's stats, and showSetItems places a marker for each selected material on the
 * hexagon slots and totals the experience, coin cost, evolution and limit-break preview. Once the
 * union is confirmed, unionComplete runs a chain of coroutines. It computes the new gun, saves it,
 * deletes the materials, deducts coins, downloads an evolved sprite if needed and then plays the
 * result animation. Each remote step polls a bool field that only its callback sets, so the steps
 * run strictly in order.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GunsUnionItemSelectionMenuCtrl : CompositionMenuBase
{
	public TextMesh mLevel;
	public TextMesh mLimitBreakCountLeft;
	public TextMesh mAttack;
	public TextMesh mBullet;
	public TextMesh mDartleSpeed;
	public TextMesh mReloadSpeed;
	public TextMesh mExpToGo;
	public SpriteRenderer mBaseGunSprite;
	public GameObject mGaugeExp;
	public GameObject mGaugeExpToGet;
	
	public TextMesh mCoin;
	public TextMesh mExpToGet;
	public TextMesh mCoinToSpend;
	
	private int mExpToGetValue = 0;
	private int mCoinToSpendValue = 0;
	private int mLimitBreakingCount = 0;
	
	public bool mIsEvolving = false;
	public bool mIsBreakingLimit = false;
	
	private bool hasRare = false;
	
	public GameObject BTN_GUNS_CHANGE;
	public GameObject BTN_UNION;
	public GameObject BTN_EVOLVING_UNION;
	public GameObject LBL_LIMIT_BREAK;
	
	public GameObject POSITION_LIST;
	public GameObject[] HEXAGON;
	
	/// <summary>
	/// Offsets added to each hexagon slot position so a selected-item marker sits slightly above
	/// and in front of its slot.
	/// </summary>
	private float FIX_Z = -1f;
	private float FIX_Y = 0.6f;
	
	public GameObject ITEM_SELECTED_CONTAINER;
	public GameObject SELECTED_GUN_OBJECT;
	
	public GameObject _UnionAnimeObj;
	public GameObject mUnionAnimeObj;
	public GameObject UNION_RESULT;
	public GameObject mUnionResult;
	
	public GunEntity mBaseGun;
	
	public GameObject _MaterialSelectionMenu;
	private GunsUnionMaterialSelectionMenuCtrl mMaterialSelectionmenuCtrl;
	
	public GunsUnionBaseSelectionMenuCtrl mGunsUnionBaseSelectionMenuCtrl;
	
	private bool isDownloadCompleted = false;
	private List<TResourcesManager> mUncompletedResources;
	private string mResourceType;
	
	private GunEntity gunBefore;
	private GunEntity gunAfter;
	
	/// <summary>
	/// Set by updateGunParam's level loop and read later by startUnionAnimation to decide whether
	/// to play the level-up effect.
	/// </summary>
	private bool isLevelUpOccured = false;
	
	/// <summary>
	/// Snapshot of the base gun's stats taken before the union is applied, copied into gunBefore so
	/// the result screen can show old against new values.
	/// </summary>
	private int beforeMGunsId;
	private int beforeTGunsId;
	private int beforeTGunsLevel;
	private int beforeMGunLevelsAttack;
	private int beforeMGunLevelsBullet;
	private float beforeMGunLevelsDartleSpeed;
	private float beforeMGunLevelsReloadSpeed;
	private int beforeTGunsLimitBreakCount;
	private int beforeTGunsLimitBreakCountMax;
	
	private bool isTGunsUpdateSucceed = false;
	private bool useItemsSucceed = false;
	
	private bool mIsUpdateTUsersParamsDone = false;
	
	/// <summary>
	/// Seconds the union animation plays before the lists are cleared and the result effects begin.
	/// </summary>
	private float animationTime = 4f;
	
    private static Dictionary<string, int>	so; 

	
	// Use this for initialization
	void Start () {
		setHexagon();
	}
	
	private void setHexagon(){
		// Caches the children of POSITION_LIST in child order; showSetItems indexes this array by
		// selection position, so there must be at least as many slots as selected materials.
		HEXAGON = new GameObject[POSITION_LIST.transform.childCount];
		for(int i=0;i<POSITION_LIST.transform.childCount;i++){
			HEXAGON[i] = POSITION_LIST.transform.GetChild(i).gameObject;
		}
	}
	
	public void setParentCtrl( GunsUnionBaseSelectionMenuCtrl pCtrl ){
		mGunsUnionBaseSelectionMenuCtrl = pCtrl;
	}
	
	public void setBaseGun( GunEntity pGunEntity ){
		mBaseGun = pGunEntity;
		
		// Shown as "current/max", for example level 12 of 30 reads "12/30".
		mLevel.text = mBaseGun.tGunsLevel + "/" + mBaseGun.maxLevel;
		
		// Remaining limit breaks, for example a max of 4 with 1 already used gives 3.
		int limitBreakCountLeft = mBaseGun.limitBreakCountMax - mBaseGun.tGunsLimitBreakCount;
		mLimitBreakCountLeft.text = "残り" + limitBreakCountLeft + "回";
		
		mAttack.text = "" + mBaseGun.mGunLevelsAttack;
		mBullet.text = "" + mBaseGun.mGunLevelsBullet;
		mDartleSpeed.text = "" + mBaseGun.mGunLevelsDartleSpeed;
		mReloadSpeed.text = "" + mBaseGun.mGunLevelsReloadSpeed;
		
		mExpToGo.text = "" + (mBaseGun.mGunLevelsMaxExp - mBaseGun.tGunsExp);
		
		// A max exp of 0 marks a gun at its level cap (updateGunParam sets it that way), so the
		// gauge is drawn empty instead of dividing by zero.
		if(mBaseGun.mGunLevelsMaxExp != 0){
			// Fill ratio of the current level, for example 30 exp out of 100 gives 0.3; values
			// over 1 are clamped so the gauge never overflows.
			float expScale = (float)mBaseGun.tGunsExp/(float)mBaseGun.mGunLevelsMaxExp;
			if(expScale>=1.0f)
				expScale = 1.0f;
			
			setPercentageScale( mGaugeExp, expScale );
		} else {
			setPercentageScale( mGaugeExp, 0f );		
		}
	}
	
	public void showSetItems(){
		
		// The material menu controller exists only after actionBtnHexagon has opened the material
		// menu once, so until then the preview is just zeroed.
		if( mMaterialSelectionmenuCtrl == null ){
			Debug.Log("Nothing selected yet");
			resetBoxUpParams();
			return;	
		}
		
		// Old markers are destroyed first so that re-entering with a different selection does not
		// stack duplicates.
		emptySelectedItemsContainer();
		
			List<GameObject> btnGunIconList = mMaterialSelectionmenuCtrl.mBtnItemIconSelected;
			
			for(int i=0;i<btnGunIconList.Count;i++){
				GameObject objSelected = Instantiate(SELECTED_GUN_OBJECT) as GameObject;
				
				// Material i is placed on hexagon slot i, so the marker order follows the
				// selection order.
				Vector3 objPosition = HEXAGON[i].transform.position;
				objPosition.y += FIX_Y;
				objPosition.z += FIX_Z;
				objSelected.transform.position = objPosition;
				
				objSelected.name = "ItemsSelected";
				objSelected.transform.parent = ITEM_SELECTED_CONTAINER.transform;
				
				BtnGunIcon btnGunIcon = btnGunIconList[i].GetComponent<BtnGunIcon>();
				setItemSelectedObjectParams( objSelected, btnGunIcon );
			}
			
			setBoxUpParams( btnGunIconList );
	}
	
	public void setItemSelectedObjectParams( GameObject pObj, BtnGunIcon pBtnGunIcon ){
		// Copies the icon's gun sprite, level number and type sprite onto a marker; the marker
		// prefab must have children named "ItemLevel" and "ItemGunType".
		pObj.GetComponent<SpriteRenderer>().sprite = pBtnGunIcon.mGunSprite.sprite;
		pObj.transform.FindChild( "ItemLevel" ).GetComponent<BmpFontNum>().ChangeNum( pBtnGunIcon.mGunEntity.tGunsLevel );
		pObj.transform.FindChild( "ItemGunType" ).GetComponent<SpriteRenderer>().sprite = pBtnGunIcon.mGunType.sprite;
	}
	
	private void resetBoxUpParams(){
		mExpToGet.text = "0";
		setPercentageScale( mGaugeExpToGet, 0f );
		mCoinToSpend.text = "0";
		// The coin label is refreshed from the player here, and actionBtnUnion later parses it to
		// check affordability.
		mCoin.text = "" + GameCtrl.GetInstance().getPlayer().coins;
		
		LBL_LIMIT_BREAK.SetActive(false);
		unableBtnEvolvingUnion();
	}
	
	private void setBoxUpParams( List<GameObject> pSelectedItemList ){
		
		float totalExpToGet = 0f;
		float totalCoinToSpend = 0f;
		
		GunDataCtrl mGunDataCtrl = new GunDataCtrl();
		
		bool isEvolving = false;
		bool isBreakingLimit = false;
		
		// The summary flags and counters are reset on every call, so each call rebuilds the
		// preview from the current selection alone.
		hasRare = false;
		
		mLimitBreakingCount = 0;
		
		// Accumulates exp and cost for each material against the base gun; isEvolving latches once
		// any material triggers evolution, while limit breaks are counted one per qualifying
		// material.
		for(int i=0; i<pSelectedItemList.Count; i++){
			
			isBreakingLimit = false;
			
			GunEntity evolveBase = pSelectedItemList[i].GetComponent<BtnGunIcon>().mGunEntity;
			
			float newExp = mGunDataCtrl.getExpFromGunEntity( mBaseGun, evolveBase );
			totalExpToGet += newExp;
			if( !isEvolving ){
				isEvolving = mGunDataCtrl.checkIsEvolving( mBaseGun, evolveBase );
			}
			
			isBreakingLimit = mGunDataCtrl.checkIsBreakingLimit( mBaseGun, evolveBase );
			
			if( isBreakingLimit ){
				mLimitBreakingCount++;
			}
			
			if(evolveBase.mGunRarity>1){
				hasRare = true;
			}
			
			totalCoinToSpend += mGunDataCtrl.getCostFromGunEntity( mBaseGun, evolveBase );
			
		}
		
		Debug.Log("isBreakingLimit: " + isBreakingLimit + " mLimitBreakingCount: " + mLimitBreakingCount);
		
		// The final limit-break flag comes from the count, so it is true if any material
		// qualified, not just the last one checked.
		if( mLimitBreakingCount > 0 )
			isBreakingLimit = true;
		
		// Totals are rounded up, for example 10.2 plus 5.5 exp gives 15.7, which becomes 16.
		mExpToGetValue = Mathf.CeilToInt( totalExpToGet );
		mCoinToSpendValue = Mathf.CeilToInt( totalCoinToSpend );
		
		mExpToGet.text = "" + mExpToGetValue;
		mCoinToSpend.text = "" + mCoinToSpendValue;
		
		if(mBaseGun.mGunLevelsMaxExp != 0){
			// The preview gauge shows current plus incoming exp, for example 30 plus 80 against
			// 100 gives 1.1, clamped to a full bar.
			float expScale = (float)(mExpToGetValue+mBaseGun.tGunsExp)/(float)mBaseGun.mGunLevelsMaxExp;
			if(expScale>=1.0f)
				expScale = 1.0f;
			
			setPercentageScale( mGaugeExpToGet, expScale );
		} else {
			setPercentageScale( mGaugeExpToGet, 0f );		
		}
		
		if(isBreakingLimit){
			LBL_LIMIT_BREAK.SetActive(true);
		} else {
			LBL_LIMIT_BREAK.SetActive(false);			
		}
		
		if( isEvolving ){
			enableBtnEvolvingUnion();
		} else {
			unableBtnEvolvingUnion();
		}
		
		// These public flags are what updateGunParam and startUnionAnimation use after
		// confirmation, so they must reflect the last preview.
		mIsEvolving = isEvolving;
		mIsBreakingLimit = isBreakingLimit;
		
	}
	
	private void enableBtnEvolvingUnion(){
		// The enabled state of TouchUpCtrl records whether the button is already lit, so the
		// colour is only restored once; dividing by 0.2 undoes the dimming, for example 0.2 back
		// to 1.0.
		if( !BTN_EVOLVING_UNION.GetComponent<TouchUpCtrl>().enabled ){
			Color alpha = BTN_EVOLVING_UNION.GetComponent<SpriteRenderer>().color;
			alpha = new Color( alpha.r/0.2f, alpha.g/0.2f, alpha.b/0.2f, 1f );
			BTN_EVOLVING_UNION.GetComponent<SpriteRenderer>().color = alpha;
			BTN_EVOLVING_UNION.GetComponent<TouchUpCtrl>().enabled = true;
		}
	}
	
	private void unableBtnEvolvingUnion(){
		// Dims the colour to 20 percent and disables touches, only when currently enabled, so
		// repeated calls do not darken it further.
		if( BTN_EVOLVING_UNION.GetComponent<TouchUpCtrl>().enabled ){
			Color alpha = BTN_EVOLVING_UNION.GetComponent<SpriteRenderer>().color;
			alpha = new Color( alpha.r*0.2f, alpha.g*0.2f, alpha.b*0.2f, 1f );
			BTN_EVOLVING_UNION.GetComponent<SpriteRenderer>().color = alpha;
			BTN_EVOLVING_UNION.GetComponent<TouchUpCtrl>().enabled = false;
		}		
	}
	
	private void emptyBaseItemsSelectionList(){
		// Destroys the base-selection menu's icons and clears its list so it holds no references
		// to destroyed objects; this runs after a union because the gun list has changed.
		int listCount = mGunsUnionBaseSelectionMenuCtrl.mGunsListBaseSelection.mBtnGunIconList.Count;
		for(int i=0; i<listCount; i++){
			GameObject obj = mGunsUnionBaseSelectionMenuCtrl.mGunsListBaseSelection.mBtnGunIconList[i];
			Destroy( obj );
		}
		mGunsUnionBaseSelectionMenuCtrl.mGunsListBaseSelection.mBtnGunIconList.Clear();
	}
	
	public void emptySelectedItems(){
		emptySelectedItemsContainer();
		emptySelectedItemsList();
	}
	
	private void emptySelectedItemsContainer(){
		int childCount = ITEM_SELECTED_CONTAINER.transform.childCount;
		if(childCount>0){
			// Destroy is deferred to the end of the frame, so childCount and indexing stay stable
			// while this loop runs.
			for(int i=0;i<childCount;i++){
				Destroy( ITEM_SELECTED_CONTAINER.transform.GetChild(i).gameObject );
			}
		}
	}
	
	private void emptySelectedItemsList(){
		// Clears only the selection list; the marker objects are removed by
		// emptySelectedItemsContainer.
		if( mMaterialSelectionmenuCtrl != null ){
			mMaterialSelectionmenuCtrl.mBtnItemIconSelected.Clear();
		}
	}
	
	private void emptyMaterialItemsList(){
		int listCount = mMaterialSelectionmenuCtrl.mGunListBase.mBtnGunIconList.Count;
		for(int i=0; i<listCount; i++){
			Destroy( mMaterialSelectionmenuCtrl.mGunListBase.mBtnGunIconList[i] );
		}
		mMaterialSelectionmenuCtrl.mGunListBase.mBtnGunIconList.Clear();
	}
	
	IEnumerator unionCoroutine(){
		
		// The loading indicator covers the save and download steps and is stopped before the
		// animation starts.
		GameCtrl.GetInstance().startSmallLoading();
		yield return StartCoroutine( updateGunParam() );
		
		// An evolved gun has a new master id, so its sprite bundle is fetched before the result
		// screen tries to show it.
		if( mIsEvolving ){
			Debug.Log("Evolving! Get new sprite");
			
			yield return StartCoroutine( getEvolvedGunSprite( gunAfter ) );
		} else {
			Debug.Log("NOT evolving");
		}
		
		GameCtrl.GetInstance().stopSmallLoading();
		
		// By this point mBaseGun already refers to the updated gun, because updateGunParam
		// assigned it.
		yield return StartCoroutine( startUnionAnimation(mBaseGun) );
	}
	
	IEnumerator getEvolvedGunSprite( GunEntity pGunEntity ){
		Debug.Log("download id: "+pGunEntity.mGunsId);
		List<int> numbers = new List<int>();
		numbers.Add( pGunEntity.mGunsId );
		yield return StartCoroutine ( assetBundleDownload( "Guns", numbers ) );
	}
	
	IEnumerator assetBundleDownload( string pString, List<int> pNumbers ){

		GameCtrl gameCtrl = GameCtrl.GetInstance();

		gameCtrl.startSmallLoading();
		mResourceType = pString;
		isDownloadCompleted = false;
		ResourcesManager resourcesManager = gameCtrl.gameObject.GetComponent<ResourcesManager>();
		// The callback is named by string on this GameObject; the loop below waits until
		// completeAssetBundleDownload sets isDownloadCompleted.
		resourcesManager.checkAndDownload( pString, pNumbers, this.gameObject, "completeAssetBundleDownload" );
		while(!isDownloadCompleted){
			yield return null;
		}

		Debug.Log( "DownloadCompleted!" );
		
		gameCtrl.stopSmallLoading();
	}
	
	private void completeAssetBundleDownload( List<TResourcesManager> pList ){
		// The flag is set even when files failed, so the waiting coroutine continues; failures are
		// reported through an alert that offers a retry.
		isDownloadCompleted = true;
		Debug.Log( pList.Count + " Files failed" );
		
		if(pList.Count>0){
			// Keeps the failed entries so retryDownloading can rebuild the id list from them.
			mUncompletedResources = new List<TResourcesManager>();
			mUncompletedResources = pList;
			
			string[] messageArray = new string[1] { pList.Count + "つのファイルがダウンロードできませんでした。" };
			
			string[] methodName = new string[1] { "retryDownloading" };
			string[] btnTitle = new string[1] { "リトライ" };
			AlertViewCtrl.Instance.OpenView( 
											messageArray,
											this.gameObject,
											btnTitle,
											methodName,
											60,50,1.5f,-16
											);
		}
	}
	
	private void retryDownloading(){
		List<int> numbers = new List<int>();
		
		// Picks the id field that matches the resource type of the last download; any other type
		// adds nothing.
		for(int i=0;i<mUncompletedResources.Count;i++){
			switch( mResourceType ){
			case "Costumes":
				numbers.Add( mUncompletedResources[i].mCostumesId );
				break;
			case "Guns":
				numbers.Add( mUncompletedResources[i].mGunsId );
				break;
			case "Monsters":
				numbers.Add( mUncompletedResources[i].mMonstersId );
				break;
			default:
				break;
			}
		}
		
		// Starts a separate download coroutine, so the union sequence that ran the first attempt
		// is not waiting on this retry.
		StartCoroutine ( assetBundleDownload( mResourceType, numbers ) );
	}

	private IEnumerator updateGunParam(){

		GunEntity baseGun = this.mBaseGun;
		
		// gunBefore is a separate entity filled from copied values, so later changes to the base
		// gun do not alter the "before" data shown on the result screen.
		gunBefore = new GunEntity();
		
		beforeMGunsId = baseGun.mGunsId;
		beforeTGunsId = baseGun.tGunsId;
		beforeTGunsLevel = baseGun.tGunsLevel;
		beforeMGunLevelsAttack = baseGun.mGunLevelsAttack;
		beforeMGunLevelsBullet = baseGun.mGunLevelsBullet;
		beforeMGunLevelsDartleSpeed = baseGun.mGunLevelsDartleSpeed;
		beforeMGunLevelsReloadSpeed = baseGun.mGunLevelsReloadSpeed;
		beforeTGunsLimitBreakCount = baseGun.tGunsLimitBreakCount;
		beforeTGunsLimitBreakCountMax = baseGun.limitBreakCountMax;
		
		gunBefore.mGunsId = beforeMGunsId;
		gunBefore.tGunsId = beforeTGunsId;
		gunBefore.tGunsLevel = beforeTGunsLevel;
		gunBefore.mGunLevelsAttack = beforeMGunLevelsAttack;
		gunBefore.mGunLevelsBullet = beforeMGunLevelsBullet;
		gunBefore.mGunLevelsDartleSpeed = beforeMGunLevelsDartleSpeed;
		gunBefore.mGunLevelsReloadSpeed = beforeMGunLevelsReloadSpeed;
		gunBefore.tGunsLimitBreakCount = beforeTGunsLimitBreakCount;
		gunBefore.limitBreakCountMax = beforeTGunsLimitBreakCountMax;
		
		
		GunDataCtrl mGunDataCtrl = new GunDataCtrl();
		
		if( mIsEvolving ){
			baseGun = mGunDataCtrl.evolveGun( baseGun );
		}
		// Adds one break per qualifying material and caps the total at the max, for example 3 used
		// plus 2 with a max of 4 gives 4; the level cap is then recomputed from the new count.
		if( mIsBreakingLimit ){
			baseGun.tGunsLimitBreakCount += mLimitBreakingCount;
			if( baseGun.tGunsLimitBreakCount >= baseGun.limitBreakCountMax ){
				baseGun.tGunsLimitBreakCount = baseGun.limitBreakCountMax;
			}
			int newMaxLevel = mGunDataCtrl.getMaxLevel( baseGun );
			baseGun.maxLevel = newMaxLevel;
		}
		
		
		baseGun.tGunsExp += mExpToGetValue;
		
		// Guns already at their level cap only accumulate exp; otherwise exp is converted into
		// levels below.
		if( baseGun.tGunsLevel < baseGun.maxLevel ){
			isLevelUpOccured = false;
			int levelMaxExp = baseGun.mGunLevelsMaxExp;
			
			// Each pass spends one level's worth of exp, for example 180 exp with a max of 100
			// becomes level +1 with 80 left, and continues with the next level's requirement as
			// long as the remainder still covers it.
			while( baseGun.tGunsExp >= levelMaxExp ){
				
				isLevelUpOccured = true;
				
				baseGun.tGunsExp -= levelMaxExp;
				baseGun.tGunsLevel++;
				GunEntity newLevelGun = mGunDataCtrl.getMGunLevelsParam( baseGun );
				
				// On reaching the cap, exp and max exp are zeroed and the loop ends without taking
				// newLevelGun; the zero max exp is what setBaseGun treats as a full-level gun.
				if(baseGun.tGunsLevel == baseGun.maxLevel){
					baseGun.tGunsExp = 0;
					baseGun.mGunLevelsMaxExp = 0;
					break;
				}

				levelMaxExp = newLevelGun.mGunLevelsMaxExp;
				
				baseGun = newLevelGun;
				// Yields once per level gained, so a long chain of level-ups is spread over
				// frames.
				yield return null;
			}
		}
		
		gunAfter = new GunEntity();
		gunAfter = baseGun;
		
		// From here on the screen and the result animation use the updated gun as the base gun.
		mBaseGun = gunAfter;
		
		// The save, the material deletion and the coin deduction run one after another, each
		// finishing before the next starts.
		yield return StartCoroutine( updateTGuns( baseGun ) );

		yield return StartCoroutine( useItems() );

		yield return StartCoroutine( spendCoin() );
		
	}
	
	
	IEnumerator updateTGuns( GunEntity pGunEntity ){
		
		// Reset before the request so that an earlier success cannot end this wait at once.
		isTGunsUpdateSucceed = false;
		
		GunEntity[] updatedGunEntity = new GunEntity[1];
		updatedGunEntity[0] = new GunEntity();
		updatedGunEntity[0] = pGunEntity;
		
		// The change is written both to DatabaseThread and to BGApi_gun, and only the API callback
		// releases the wait.
		SingletonMonoBehaviour<DatabaseThread>.Instance.GunUpdate( updatedGunEntity );
		SingletonMonoBehaviour<BGApi_gun>.Instance.UpdateGunList( updatedGunEntity, updateTGunsCallBack );
		
		while( !isTGunsUpdateSucceed ){
			yield return null;
		}
	}
	
	private void updateTGunsCallBack( IDictionary ret ){
		Debug.Log("updateTGunsCallBack");
		isTGunsUpdateSucceed = true;
	}
	
	IEnumerator useItems(){
		
		List<GameObject> selectedItemsList = mMaterialSelectionmenuCtrl.mBtnItemIconSelected;
		
		// Collects the entities of every selected material so all of them are deleted in a single
		// request.
		GunEntity[] updatedGunEntityArray = new GunEntity[ selectedItemsList.Count ];
		
		for(int i=0; i<selectedItemsList.Count; i++){
			GunEntity usedGun = new GunEntity();
			usedGun = selectedItemsList[i].GetComponent<BtnGunIcon>().mGunEntity;
			
			updatedGunEntityArray[i] = usedGun;
			Debug.Log("updatedGunEntityArray["+i+"] = "+updatedGunEntityArray[i].tGunsId);
		}
		
		useItemsSucceed = false;
		
		SingletonMonoBehaviour<DatabaseThread>.Instance.GunDelete( updatedGunEntityArray );
		SingletonMonoBehaviour<BGApi_gun>.Instance.DeleteGunList( updatedGunEntityArray, useItemsCallBack );
		
		while( !useItemsSucceed ){
			yield return null;
		}
		
		yield return null;
	}
	
	public void useItemsCallBack( IDictionary ret ){
		Debug.Log("useItemsCallBack!");
		useItemsSucceed = true;
	}
	
	IEnumerator spendCoin(){
		
		mIsUpdateTUsersParamsDone = false;
		
		PlayerEntity newPlayer = GameCtrl.GetInstance().getPlayer();
		
		// Subtracts the previewed cost from the player entity returned by GameCtrl, then sends
		// that entity to the server.
		newPlayer.coins -= mCoinToSpendValue;
		
		SingletonMonoBehaviour<BGApi_user>.Instance.updateUserParamData( newPlayer, updateCoinsCallBack );
		
		while( !mIsUpdateTUsersParamsDone ){
			yield return null;
		}
	}
	
	private void updateCoinsCallBack( IDictionary iDict ){
		mIsUpdateTUsersParamsDone = true;
	}
	
	IEnumerator startUnionAnimation( GunEntity pGunEntity ){

		
		mUnionResult = Instantiate( UNION_RESULT ) as GameObject;
		
		GunUnionResultCtrl resultCtrl = mUnionResult.GetComponent<GunUnionResultCtrl>();
		resultCtrl.setGunUnionItemSelectionMenuCtrl( this );
		resultCtrl.setResultValues( gunAfter, gunBefore );
		
		
		// The animation object is placed 5 units lower on z than the result object.
		mUnionAnimeObj = Instantiate( _UnionAnimeObj ) as GameObject;
		
		Vector3 actionPosition = mUnionResult.transform.position;
		actionPosition.z -= 5;
		mUnionAnimeObj.transform.position = actionPosition;
		
		yield return new WaitForSeconds( animationTime );
		
		// After the animation, all lists and markers are cleared and the screen is rebound to the
		// new gun, while the result overlay stays on top.
		emptyBaseItemsSelectionList();
		emptySelectedItems();
		emptyMaterialItemsList();
		resetBoxUpParams();
		setBaseGun( gunAfter );
		
		
		mUnionResult.GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
		mUnionResult.GetComponent<TouchUpCtrl>()._RecvMethod = "BackFromResult";
		// Touch on the result overlay stays off while the effects play and is turned back on after
		// the fade-in, which prevents BackFromResult from firing early.
		mUnionResult.GetComponent<TouchUpCtrl>().enabled = false;
		resultCtrl.moveTarget();
		
		yield return new WaitForSeconds( 0.5f );
		
		// Effects play in a fixed order (evolution, limit break, level up) and each waits the
		// controller's waitingTime before the next.
		if( mIsEvolving ){
			resultCtrl.levelUpEffect(false);
			resultCtrl.changeSpriteEvolving( gunAfter );
			yield return new WaitForSeconds( resultCtrl.waitingTime );
		}
		
		if( mIsBreakingLimit ){
			resultCtrl.limitBreakEffect();
			yield return new WaitForSeconds( resultCtrl.waitingTime );	
		}
		
		if( isLevelUpOccured ){
			Debug.Log("LEVEL UP");
			resultCtrl.levelUpEffect(true);
			yield return new WaitForSeconds( resultCtrl.waitingTime );
		}
		
		resultCtrl.successEffect();
		
		yield return new WaitForSeconds( 0.5f );
		
		resultCtrl.resultScreenFadeIn();
		
		mUnionResult.GetComponent<TouchUpCtrl>().enabled = true;
		
		// In the "unionGunComplete" tutorial scene the tutorial advances as soon as the result is
		// shown.
		if(GameCtrl.GetInstance()._IsTutorial && mMainCtrl.mMainCtrl.mTutorialManager.mScene == "unionGunComplete")
		{
			mMainCtrl.mMainCtrl.goOnTutorial();
		}
		
	}
	
	private void alertNoItemSelected(){
		
		string[] messageArray = new string[1] { "素材が選択されていません。" };

		string[] methodName = new string[1] { "OKMethod" };
		
		string[] btnTitle = new string[1] { "OK" };
		AlertViewCtrl.Instance.OpenView( 
			messageArray,
			this.gameObject,
			btnTitle,
			methodName,
			60,50,1.5f,-16
		);

	}
	
	private void alertLackOfCoin(){
		
		string[] messageArray = new string[1] { "コインが足りません。" };

		string[] methodName = new string[1] { "OKMethod" };
		
		string[] btnTitle = new string[1] { "OK" };
		AlertViewCtrl.Instance.OpenView( 
			messageArray,
			this.gameObject,
			btnTitle,
			methodName,
			60,50,1.5f,-16
		);
	}
	
	private void OKMethod(){
		Debug.Log("OK");
	}

	
	/// <summary>
	/// Nothing happens here; the confirmation is opened by actionBtnUnion.
	/// </summary>
	private void alertConfirmUnion(){
	}
	
	
	private void actionBackFromResult(){
		if(GameCtrl.GetInstance()._IsTutorial)
		{
			// In "unionGunComplete" the result cannot be dismissed; in "unionGunDescription" it
			// closes and the tutorial moves on.
			if(mMainCtrl.mMainCtrl.mTutorialManager.mScene == "unionGunComplete") return;
			
			if(mMainCtrl.mMainCtrl.mTutorialManager.mScene == "unionGunDescription")
			{
				Destroy( mUnionResult );
				mMainCtrl.mMainCtrl.goOnTutorial();
				return;
			}
		}
		
		// Updates the level number on the base gun sprite to the post-union level before the
		// overlay is removed.
		mBaseGunSprite.gameObject.transform.FindChild("ItemLevel").GetComponent<BmpFontNum>().ChangeNum( mBaseGun.tGunsLevel );
		
		Destroy( mUnionResult );
	}
	
	private void actionBtnHexagon(){
		
		// The material menu is created on first use and parented to the main controller; later
		// visits reuse it.
		if( mMainCtrl.mGunsMaterialSelectionMenu == null ){
			mMainCtrl.mGunsMaterialSelectionMenu = Instantiate( _MaterialSelectionMenu ) as GameObject;
			mMainCtrl.mGunsMaterialSelectionMenu.name = _MaterialSelectionMenu.name;
			mMainCtrl.mGunsMaterialSelectionMenu.transform.parent = mMainCtrl.transform;
			
			mMaterialSelectionmenuCtrl = mMainCtrl.mGunsMaterialSelectionMenu.GetComponent<GunsUnionMaterialSelectionMenuCtrl>();
		
			mMaterialSelectionmenuCtrl.mGunListBase.setBaseGun( mBaseGun );
			mMaterialSelectionmenuCtrl.setUnionItemSelectionCtrl( this.gameObject );
		
		} else {
			mMainCtrl.mGunsMaterialSelectionMenu.SetActive( true );
			GunsUnionMaterialSelectionMenuCtrl tempCtrl = mMainCtrl.mGunsMaterialSelectionMenu.GetComponent<GunsUnionMaterialSelectionMenuCtrl>();
			
			Debug.Log("Selected Before: " + tempCtrl.mGunListBase.mBaseGun.tGunsId + " Now Selecting: " + mBaseGun.tGunsId);
			
			// The material list is reloaded when it is empty or was built for a different base gun
			// (compared by tGunsId).
			if(tempCtrl.mGunListBase.mBtnGunIconList.Count <= 0 || tempCtrl.mGunListBase.mBaseGun.tGunsId != mBaseGun.tGunsId){
				Debug.Log("reload!");
				mMaterialSelectionmenuCtrl.mGunListBase.setBaseGun( mBaseGun );
				mMaterialSelectionmenuCtrl.mGunListBase.reloadGuns();
			}
		}
		
		mMainCtrl.changeScene( CompositionMenuCtrl.COMPOSITION_STATE.GUNS_MATERIAL_SELECTION );

		if(GameCtrl.GetInstance()._IsTutorial)
		{
			// During the tutorial, hiding this menu is delayed 0.1 seconds through Invoke instead
			// of happening at once.
			Invoke("disactiveSelf", 0.1f);
		}
		else
		{
			this.gameObject.SetActive( false );
		}
		
	}
	
	private void disactiveSelf()
	{
		this.gameObject.SetActive( false );
	}
	
	private void actionBtnChangeGun(){
		mMainCtrl.actionBtnBack();
	}
	
	private void actionBtnUnion(){
		
		if( mMaterialSelectionmenuCtrl == null ){
			alertNoItemSelected();
			return;
		}
		
		// A union needs at least one selected material.
		if( mMaterialSelectionmenuCtrl.mBtnItemIconSelected.Count <= 0 ){
			alertNoItemSelected();
			return;
		}
		
		
		if(GameCtrl.GetInstance()._IsTutorial)
		{
			if(mMainCtrl.mMainCtrl.mTutorialManager.mScene == "unionGunFixUnion")
			{
				mMainCtrl.mMainCtrl.mTutorialManager.mScene = "unionGunConfirm";
			}
			
			// In the tutorial, the cost is forced to 0 and the confirmation opens without the coin
			// check.
			if(mMainCtrl.mMainCtrl.mTutorialManager.mScene == "unionGunConfirm")
			{
				mCoinToSpendValue = 0;
				AlertViewCtrl.Instance.OpenGunUnionConfirmWindow( this.gameObject, mCoinToSpendValue, hasRare );
				mMainCtrl.mMainCtrl.goOnTutorialInSeconds(0.3f);
				return;
			}
		}
		
		// Compares the previewed cost with the coin count shown in mCoin.
		if( mCoinToSpendValue > int.Parse(mCoin.text) ){
			alertLackOfCoin();
			return;
		}
		
		AlertViewCtrl.Instance.OpenGunUnionConfirmWindow( this.gameObject, mCoinToSpendValue, hasRare );
	}
	
	private void unionCancel(){
		Debug.Log("DO NOTHING");
	}

	private void unionComplete(){
		// Starts the whole union sequence: compute, save, delete materials, deduct coins, optional
		// download, then the animation.
		StartCoroutine( unionCoroutine() );		
	}
}
