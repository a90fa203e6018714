/*
 * Runs a gun fusion screen as a sequence of steps tracked in pageCount. Step 0 picks a base gun
 * from all owned guns. Step 1 lets the player select several material guns, leaving out the base
 * and any gun a character holds. Step 2 shows the base and materials for confirmation, and step 3
 * follows the fusion. actionBtnGun moves forward one step by destroying the current step's spawned
 * frames, switching which container is active and building the next step, while actionBtnBack
 * tears down and rebuilds the previous step. mGunFrame and mPlusObj are reused by whichever step
 * is on screen, so every teardown destroys them before the next build assigns new instances.
 */
using System;
using UnityEngine;

public class EvolutionTopCtrl :MonoBehaviour
{
	
	public GameObject _GunBaseObj = null;

	public GameObject _AddGunListObj = null;
	
	public GameObject _GunFrame = null;

	public GameObject _ListGunFrame= null;

	public GameObject _ConfirmGunObj= null;

	public GameObject _GunConfirmPlus= null;

	public GameObject _GunAnimeObj= null;	

	public GameObject _GunUnionBtn= null;

	public GameObject _LabelGunUnionBtn= null;	

	/// <summary>
	/// Result animation instance spawned by the fusion and destroyed when the button is pressed at
	/// step 3.
	/// </summary>
	private GameObject mGunAnimeObj= null;
	
	private GameObject mPlusObj= null;

	/// <summary>
	/// Base gun chosen at step 0; it is kept through steps 1 to 3, and the fusion changes it in
	/// place.
	/// </summary>
	private GunEntity mSelectGun = null;

	private GameObject mGunFrame= null;

	private GameObject[] mListGunFrame = null;

	/// <summary>
	/// Material candidates, sized one less than the number of owned guns; slots for guns held by a
	/// character stay null, which is why step 1 checks each entry for null.
	/// </summary>
	private GameObject[] mAddListGunFrame = null;

	/// <summary>
	/// One read-only frame per chosen material, shown on the confirmation step.
	/// </summary>
	private GameObject[] mSelectListGunFrame = null;

	/// <summary>
	/// Characters, read only to find which guns they hold so those guns can be left out of the
	/// material list.
	/// </summary>
	private CharacterEntity[] mCharacterEntyty;

	public GameCtrl _mGameCtrl = null;
	
	private EvolutionMenuCtrl mMainCtrl=null;

	private GunEntity[] mGunList = null;

	private GunEntity[] mGunSelectList = null;

	/// <summary>
	/// tGunsId of each material, passed to removeGunList.
	/// </summary>
	private int[] setGunList = null;

	private DataCtrl mDataCtrl;

	/// <summary>
	/// Current step: 0 base, 1 materials, 2 confirm, 3 result.
	/// </summary>
	int pageCount = 0;


	// Use this for initialization
	void Start ()
	{
		// Both controllers are looked up by scene object name, so those names must match the
		// scene.
		_mGameCtrl = GameObject.Find ("_GameControllers").GetComponent<GameCtrl> ();

		// Only the base-selection container is visible when the screen opens.
		_AddGunListObj.SetActive (false);
		_ConfirmGunObj.SetActive (false);

		mMainCtrl=GameObject.Find ("EvolutionMenu").GetComponent ("EvolutionMenuCtrl") as EvolutionMenuCtrl;
		
		// Searches only direct children for the title bar.
		for (int i = 0; i < transform.childCount; i++) {

			if (transform.GetChild (i).gameObject.name == "TitleBar") {
				transform.GetChild (i).gameObject.GetComponent<TitleBarCtrl> ().setTitleLabel ("銃の強化・合成画面");
			}
		}

		initGunUnionView ();
	}

	/// <summary>
	/// Rebuilds the base-selection view from fresh data and creates a new DataCtrl each time it is
	/// called.
	/// </summary>
	public void initGunUnionView()
	{
		setLblSubTitle ();
		mDataCtrl=new DataCtrl ();
		getUnionGunData ();
		setUnionGunData ();
	}

	private void getUnionGunData()
	{
		// Step 3 calls this again after a fusion so that the lists are read anew.
		mCharacterEntyty = _mGameCtrl.getTCharacter ();		
		mGunList = _mGameCtrl.getTGun ();
		Debug.Log ("GunList" + mGunList.Length);
	}


	public void setLblSubTitle()
	{
		string lblSubTitle =string.Empty;
		string lblBtnTitle=string.Empty;
		// Chooses the text for each step; any other step, such as 3, clears both labels because
		// lblBtnTitle keeps its empty starting value.
		if(pageCount==0)
		{
			lblSubTitle="ベースになる銃を選択してください。";
			lblBtnTitle="選択する";
		}
		else if(pageCount==1)
		{
			lblSubTitle="素材になる銃を選択してください。";
			lblBtnTitle="選択する";
		}
		else if(pageCount==2)
		{
			lblSubTitle="ベースと素材を確認してください。";
			lblBtnTitle=" 合　成";
		}
		else{
			lblSubTitle=string.Empty;
		}
		for (int i = 0; i < gameObject.transform.childCount; i++) {
			if(gameObject.transform.GetChild (i).gameObject.name=="LblSubTitle") {
				gameObject.transform.GetChild (i).gameObject.GetComponent<TextMesh> ().text = lblSubTitle;
			}
		}
		_LabelGunUnionBtn.GetComponent<TextMesh>().text=lblBtnTitle;
	}
	
	/// <summary>
	/// Builds step 0: an empty base frame plus one list frame per owned gun, with each list frame
	/// wired to report taps to this object.
	/// </summary>
	private void setUnionGunData()
	{
		mGunFrame=UnityEngine.Object.Instantiate (_GunFrame) as GameObject;
		mGunFrame.name = _GunFrame.name;
		mGunFrame.transform.parent = _GunBaseObj.transform;
		mGunFrame.GetComponent<GunFrameCtrl>().noSelectGun();
		mListGunFrame = new GameObject[mGunList.Length];

		Debug.Log ("haveGunList:" + mGunList.Length.ToString ());

		for (int i = 0; i < mListGunFrame.Length; i++) {
			mListGunFrame[i]=UnityEngine.Object.Instantiate (_ListGunFrame) as GameObject;
			mListGunFrame[i].name = _ListGunFrame.name;
			mListGunFrame[i].transform.parent = _GunBaseObj.transform;

			mListGunFrame[i].GetComponent<GunListFrameCtrl>().initValue(mGunList[i]);

			mListGunFrame[i].GetComponent<TouchUpCtrl>()._RecvObject=this.gameObject;
			mListGunFrame[i].GetComponent<TouchUpCtrl>()._RecvMethod="ListGunTap";
			// Lays frames out three to a row, with x taken from i % 3 and y from i / 3. For
			// example, i = 4 gives x = 1.7 × 1 + 1.0 = 2.7 and y = −1.6 × 1 + 1.3 = −0.3.
			int setRow = (i % 3);
			int setCol = (i / 3);
			mListGunFrame[i].transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
			mListGunFrame[i].transform.localPosition = new Vector3 (1.7f * setRow + 1.0f, -1.6f * setCol + 1.3f, -1f);
		}
		// Preselects the first gun so the base frame holds a gun when step 0 opens.
		actionListGunTap (mListGunFrame [0]);
	}
	
	/// <summary>
	/// Allows a single selection: it clears the mark on every list frame before marking the tapped
	/// one, then shows that gun in the base frame. Step 0 takes the base from this frame, not from
	/// the list.
	/// </summary>
	public void actionListGunTap(GameObject pObj)
	{
		//代わりに台座画面にベースの銃を作成する
		for (int i = 0; i < mListGunFrame.Length; i++) {
			if(mListGunFrame[i].GetComponent<GunListFrameCtrl>().isSelectGun)
			{
				mListGunFrame[i].GetComponent<GunListFrameCtrl>().setSelectGun(false);
			}
		}
		pObj.GetComponent<GunListFrameCtrl> ().setSelectGun(true);

		mGunFrame.GetComponent<GunFrameCtrl>().initValue(pObj.GetComponent<GunListFrameCtrl> ().getGun());
	}	
	
	/// <summary>
	/// Builds step 1: a plus sign, a base frame marked as base, and tappable frames for the
	/// material candidates.
	/// </summary>
	private void setAddListGunData()
	{	
		//GetGunの配列を見て、次に表示する画面を作成する
		mPlusObj=UnityEngine.Object.Instantiate (_GunConfirmPlus) as GameObject;
		mPlusObj.name = _GunConfirmPlus.name;
		mPlusObj.transform.parent = _AddGunListObj.transform;
		mGunFrame=UnityEngine.Object.Instantiate (_GunFrame) as GameObject;
		mGunFrame.name = _GunFrame.name;
		mGunFrame.transform.parent = _AddGunListObj.transform;
		mGunFrame.GetComponent<GunFrameCtrl>().initValue(mSelectGun);
		mGunFrame.GetComponent<GunFrameCtrl>().setBase(true);

		mAddListGunFrame = new GameObject[mGunList.Length-1];
		Debug.Log (mGunList.Length.ToString());
		int addIndex=0;
		// Keeps every gun except the base (matched by tGunsId) and any gun a character holds;
		// addIndex packs the kept guns into the front slots.
		for (int i = 0; i < mGunList.Length; i++) {
			bool hasGun=false;
			for (int j = 0; j < mCharacterEntyty.Length; j++)
			{
				if(mCharacterEntyty[j].gunEntity.tGunsId == mGunList[i].tGunsId)
				{
					hasGun=true;
					break;
				}
			}

			if(mSelectGun.tGunsId!=mGunList[i].tGunsId && hasGun==false)
			{
				mAddListGunFrame[addIndex]=UnityEngine.Object.Instantiate (_ListGunFrame) as GameObject;
				mAddListGunFrame[addIndex].name = _ListGunFrame.name;
				mAddListGunFrame[addIndex].transform.parent = _AddGunListObj.transform;
				mAddListGunFrame[addIndex].GetComponent<GunListFrameCtrl>().initValue(mGunList[i]);
				
				mAddListGunFrame[addIndex].GetComponent<TouchUpCtrl>()._RecvObject=this.gameObject;
				mAddListGunFrame[addIndex].GetComponent<TouchUpCtrl>()._RecvMethod="AddListGunTap";
				int setRow = (addIndex % 3);
				int setCol = (addIndex / 3);
				mAddListGunFrame[addIndex].transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
				mAddListGunFrame [addIndex].transform.localPosition = new Vector3 (1.7f * setRow + 1.0f, -1.6f * setCol + 1.3f, -1f);
				addIndex++;
			}
		}
	}
	
	/// <summary>
	/// Toggles the tapped frame, so any number of materials can be marked.
	/// </summary>
	public void actionAddListGunTap(GameObject pObj)
	{
		Debug.Log ("素材リスト銃タップ");
		GunListFrameCtrl gunListFrameCtrl = pObj.GetComponent<GunListFrameCtrl> ();
		if (gunListFrameCtrl.isSelectGun) {
			gunListFrameCtrl.setListSelectGun (false);
		} else {
			gunListFrameCtrl.setListSelectGun (true);
		}
	}
	
	/// <summary>
	/// Builds step 2 as a read-only view: each material frame is shown selected, with no scale-up
	/// and no tap receiver.
	/// </summary>
	private void setConfirmGunData()
	{
		mPlusObj=UnityEngine.Object.Instantiate (_GunConfirmPlus) as GameObject;
		mPlusObj.name = _GunConfirmPlus.name;
		mPlusObj.transform.parent = _ConfirmGunObj.transform;
		mGunFrame=UnityEngine.Object.Instantiate (_GunFrame) as GameObject;
		mGunFrame.name = _GunFrame.name;
		mGunFrame.transform.parent = _ConfirmGunObj.transform;
		mGunFrame.GetComponent<GunFrameCtrl>().initValue(mSelectGun);
		mGunFrame.GetComponent<GunFrameCtrl>().setBase(true);
		mSelectListGunFrame = new GameObject[mGunSelectList.Length];
		for (int i = 0; i < mSelectListGunFrame.Length; i++) {
			mSelectListGunFrame[i]=UnityEngine.Object.Instantiate (_ListGunFrame) as GameObject;
			mSelectListGunFrame[i].transform.parent = _ConfirmGunObj.transform;
			mSelectListGunFrame[i].GetComponent<GunListFrameCtrl>().initValue(mGunSelectList[i]);
			mSelectListGunFrame[i].GetComponent<GunListFrameCtrl>().setListSelectGun(true);
			mSelectListGunFrame[i].GetComponent<TouchUpCtrl>()._ScaleUp=false;
			mSelectListGunFrame[i].GetComponent<TouchUpCtrl>()._RecvObject=null;
			mSelectListGunFrame[i].GetComponent<TouchUpCtrl>()._RecvMethod=null;
			int setRow = (i % 3);
			int setCol = (i / 3);
			mSelectListGunFrame[i].transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
			mSelectListGunFrame[i].transform.localPosition = new Vector3 (1.7f * setRow + 1.0f, -1.6f * setCol + 1.3f, -1f);
		}
	}
	
	public void actionBtnGun(GameObject pObject)
	{
		Debug.Log ("MENU:" + pObject.name);
		Debug.Log ("CreateGun" + pageCount.ToString ());

		//ベース銃を作成する
		if (pageCount == 0) {
			// A base frame with no gun keeps the screen at step 0; the return also skips the
			// pageCount increment.
			if (mGunFrame.GetComponent<GunFrameCtrl> ().getGun () == null) {
				Debug.Log ("CreateGunError");
				return;
			}
			mSelectGun = mGunFrame.GetComponent<GunFrameCtrl>().getGun();
			// Step 0 objects are destroyed before setAddListGunData assigns new instances to
			// mGunFrame.
			UnityEngine.Object.Destroy (mGunFrame);
			for (int i = 0; i < mListGunFrame.Length; i++) {
				UnityEngine.Object.Destroy (mListGunFrame [i]);
			}
			_GunBaseObj.SetActive (false);
			_AddGunListObj.SetActive (true);
			setAddListGunData ();
		}
		//作成が終わっていたら、次に表示する画面を作成する
		else if (pageCount == 1) {
			// The first pass counts marked frames to size mGunSelectList, and the second pass
			// fills it in the same order.
			int selectGunCount = 0;
			for (int i = 0; i < mAddListGunFrame.Length; i++) {
				if (mAddListGunFrame [i] != null) {
					if (mAddListGunFrame [i].GetComponent<GunListFrameCtrl> ().isSelectGun) {	
						selectGunCount++;
					}
				}
			}

			//素材はどれか1つ選ばないとエラー
			if (selectGunCount == 0) {
				return;
			}

			mGunSelectList = new GunEntity[selectGunCount];
			int gsIndex = 0;
			for (int i = 0; i < mAddListGunFrame.Length; i++) {
				if (mAddListGunFrame [i] != null) {
					if (mAddListGunFrame [i].GetComponent<GunListFrameCtrl> ().isSelectGun) {
						mGunSelectList [gsIndex] = mAddListGunFrame [i].GetComponent<GunListFrameCtrl> ().getGun ();
						gsIndex++;
					}
				}
			}

			UnityEngine.Object.Destroy (mPlusObj);
			UnityEngine.Object.Destroy (mGunFrame);
			for (int i = 0; i < mAddListGunFrame.Length; i++) {
				UnityEngine.Object.Destroy (mAddListGunFrame [i]);
			}
			_AddGunListObj.SetActive (false);
			_ConfirmGunObj.SetActive (true);
			setConfirmGunData ();
		}
		//実行する	
		else if (pageCount == 2) {
			// Hides the button while the fusion plays; step 3 shows it again.
			_GunUnionBtn.SetActive(false);

			int AddExp = 0;
			bool pushBack = false;
			// Read before mGunFrame is destroyed below.
			GunEntity unionGun = mGunFrame.GetComponent<GunFrameCtrl> ().getGun ();
			setGunList=new int[mGunSelectList.Length];
			for (int i = 0; i < setGunList.Length; i++) {
				// Each material adds its rarity × 20; two rarity-3 materials give 120.
				AddExp = AddExp + mGunSelectList[i].mGunRarity * 20;
				setGunList[i]=mGunSelectList[i].tGunsId;
				// pushBack is set if any material shares the base's mGunsId, and the limit break
				// count then rises by one no matter how many materials match.
				if(mGunSelectList[i].mGunsId==mSelectGun.mGunsId)
				{
					pushBack=true;
				}
			}

			if(pushBack)
			{
				mSelectGun.tGunsLimitBreakCount++;
				// The cap follows the gun's rarity and limit breaks, as everywhere else.
				mSelectGun.maxLevel=new GunDataCtrl().getMaxLevel(mSelectGun);
			}

			mDataCtrl.removeGunList(setGunList);
			mSelectGun.tGunsExp=mSelectGun.tGunsExp+AddExp;
			// Experience for the next level is 30 × level × (rarity + 1); rarity 3 at level 2
			// needs 240.
			int nextLvUpExp=mSelectGun.mGunRarity*30*mSelectGun.tGunsLevel + (mSelectGun.tGunsLevel*30);
			// Several levels can be gained at once, with leftover experience carried over;
			// levels stop at maxLevel.
			while(mSelectGun.tGunsExp>=nextLvUpExp && mSelectGun.tGunsLevel<mSelectGun.maxLevel)
			{
				// At level 0 the cost is 0, so the loop condition would always hold; this branch
				// ends the loop.
				if(nextLvUpExp>0)
				{
					mSelectGun.tGunsExp=mSelectGun.tGunsExp-nextLvUpExp;
					mSelectGun.tGunsLevel++;
					nextLvUpExp=mSelectGun.mGunRarity*30*mSelectGun.tGunsLevel + (mSelectGun.tGunsLevel*30);
				}
				else{
					break;
				}
			}
			// Saved after the level loop so the stored gun includes its new level and leftover
			// experience.
			mDataCtrl.UpdateGun(mSelectGun);
			
			UnityEngine.Object.Destroy (mPlusObj);
			UnityEngine.Object.Destroy (mGunFrame);
			for (int i = 0; i < mSelectListGunFrame.Length; i++) {
				UnityEngine.Object.Destroy (mSelectListGunFrame [i]);
			}	
			_ConfirmGunObj.SetActive (false);

			// The result animation receives this object through setMainCtrl.
			mGunAnimeObj=UnityEngine.Object.Instantiate (_GunAnimeObj) as GameObject;
			mGunAnimeObj.GetComponent<GunUnionActionCtrl> ().setMainCtrl (this.gameObject);
			mGunAnimeObj.GetComponent<GunUnionActionCtrl>().initValue (unionGun);
			mGunAnimeObj.GetComponent<GunUnionActionCtrl>().unionResult (unionGun);
			mGunAnimeObj.GetComponent<GunUnionActionCtrl>().startUnionAnimetion ();

		}
		else if (pageCount == 3) {
			// Step 3 clears the animation, reloads data and restores step 0; pageCount is set to
			// −1 so the increment below lands on 0.
			UnityEngine.Object.Destroy (mGunAnimeObj);
			getUnionGunData ();
			_GunBaseObj.SetActive (true);
			pageCount = -1;
			_GunUnionBtn.SetActive(true);
			setUnionGunData ();
		}
		// Every branch that does not return reaches this point, so the labels follow the new step.
		pageCount++;
		setLblSubTitle ();
	}
	
	/// <summary>
	/// Step 0 hands control back to the evolution menu, steps 1 and 2 tear down and rebuild the
	/// previous step, and any other step does nothing.
	/// </summary>
	public void actionBtnBack(GameObject pObject)
	{
		Debug.Log ("MENU:" + pObject.name);
		Debug.Log ("pageCount:" + pageCount);
		//ベース画面では、戻る（進化トップへ遷移）
		if (pageCount == 0) {
			mMainCtrl.backEvolutionBtn(pObject);
		} else if (pageCount == 1) {	//ベース作成画面から、ベース画面に戻る
			UnityEngine.Object.Destroy(mPlusObj);
			UnityEngine.Object.Destroy (mGunFrame);
			for (int i = 0; i < mAddListGunFrame.Length; i++) {
				UnityEngine.Object.Destroy (mAddListGunFrame [i]);
			}
			_AddGunListObj.SetActive (false);
			pageCount--;
			setLblSubTitle ();
			_GunBaseObj.SetActive (true);
			// Rebuilds from the mGunList already loaded, without reading it again.
			setUnionGunData ();
		}  else if (pageCount == 2) { //確認画面から素材作成画面に戻る
			UnityEngine.Object.Destroy(mPlusObj);
			UnityEngine.Object.Destroy (mGunFrame);
			for (int i = 0; i < mSelectListGunFrame.Length; i++) {
				UnityEngine.Object.Destroy (mSelectListGunFrame [i]);
			}	
			_ConfirmGunObj.SetActive (false);
			pageCount--;		
			setLblSubTitle ();

			_AddGunListObj.SetActive (true);
			setAddListGunData ();
		}		
	}
}
