/*
 * Runs the strengthening screen as a small state machine over COMPOSITION_STATE. Button handlers
 * create or reactivate a girls or guns sub-menu as a child of this object, hide the top buttons,
 * and call changeScene, which stores the state and swaps the title sprite, subtitle text and
 * background. actionBtnBack walks one step back through the same states, hiding the current
 * sub-menu and showing the previous one. mGameCtrl is fetched lazily by initMenu or changeLabels.
 * In tutorial mode, some hides are delayed 0.1 s and the tutorial advances depending on the
 * tutorial manager's scene name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Composition menu ctrl.
/// 合成（強化）画面のVIEWをコントロールするView
/// 
/// </summary>
public class CompositionMenuCtrl : MonoBehaviour {
	
	/// <summary>
	/// Hidden when a girls or guns sub-menu opens, and shown again when actionBtnBack returns to
	/// TOP.
	/// </summary>
	public GameObject mTopButtons;
	
  //leftメニュー
	public GameObject GUNS_UNION_MENU;
	public GameObject GIRLS_UNION_MENU;
	
	/// <summary>
	/// Animated by fadeInView and fadeOutView between their placed position and x = 13, staggered
	/// by array index.
	/// </summary>
	public GameObject[] _fadeInRight;
	/// <summary>
	/// Same as _fadeInRight, but using x = -13.
	/// </summary>
	public GameObject[] _fadeInLeft;
	
	public GameObject _FadeView;
	
	//メインコントロラー
	public Sc03HomeViewCtrl mMainCtrl;
	
	/// <summary>
	/// Null until initMenu or changeLabels fetches the GameCtrl instance.
	/// </summary>
	GameCtrl mGameCtrl;
	
	public Sprite TITLE_TOP;
	public Sprite TITLE_BASE;
	public Sprite TITLE_ITEM;
	public Sprite TITLE_MATERIAL;
	
	public SpriteRenderer mTitle;
	
	public GameObject mSubTitle;
	public TextMesh    mSubTitleLbl;
	
	/// <summary>
	/// Created on first use by actionBtnGirlsPowerUp and reused afterwards; actionBtnBack
	/// dereferences the item and material menus, so they must be set before backing out of those
	/// states.
	/// </summary>
	public GameObject mGirlsUnionMenu = null;
	public GameObject mGirlsItemSelectionMenu = null;
	public GameObject mGirlsMaterialSelectionMenu = null;
	
	/// <summary>
	/// Created on first use by actionBtnGunsUnion, which also caches its
	/// GunsUnionBaseSelectionMenuCtrl in mGunsUnionMenuCtrl.
	/// </summary>
	public GameObject mGunsUnionMenu = null;
	public GameObject mGunsItemSelectionMenu = null;
	public GameObject mGunsMaterialSelectionMenu = null;
	
	/// <summary>
	/// When true, backing out of GIRLS_ITEM_SELECTION destroys this whole menu and restores
	/// mMainCtrl.mViewCharacter, instead of returning to base selection.
	/// </summary>
	public bool TeamEditViewFlg = false;

	//化合画面のステータス
	public enum COMPOSITION_STATE {
		TOP	= 0,
		
		GIRLS_BASE_SELECTION,
		GIRLS_ITEM_SELECTION,
		GIRLS_MATERIAL_SELECTION,
		GIRLS_EFFECT_ANIMATION,
		
		GUNS_BASE_SELECTION,
		GUNS_ITEM_SELECTION,
		GUNS_MATERIAL_SELECTION,
		GUNS_EFFECT_ANIMATION,
	};
	
	/// <summary>
	/// Read by actionBtnBack to choose the step back; set it through changeScene so the labels stay
	/// in step.
	/// </summary>
	public COMPOSITION_STATE mCompState = COMPOSITION_STATE.TOP;
	
	public GunsUnionBaseSelectionMenuCtrl mGunsUnionMenuCtrl;
	
	string SUBTITLE_BASE = "強化する魔砲少女を選んでください。";
	string SUBTITLE_ITEM = "強化アイテムを選んでください。";
	string SUBTITLE_MATERIAL = "強化に使う素材を選んでください。";
	
	string SUBTITLE_GUN_BASE = "合成のベースにする銃を選んでください。";
	string SUBTITLE_GUN_ITEM = "合成に使う素材を選んでください。";
	
	/// <summary>
	/// Single slot read by disactiveTarget after an Invoke delay; every delayed hide in
	/// actionBtnBack writes here.
	/// </summary>
	GameObject mTargetObj;
	
	void Start () {
		// mGameCtrl is still null here unless initMenu ran first, so the tutorial is only advanced
		// in that case.
		if(mGameCtrl != null && mMainCtrl != null && mGameCtrl._IsTutorial)
		{
			if(mMainCtrl.mTutorialManager.mScene=="unionGirlStart")
			{
				mMainCtrl.goOnTutorial();
			}
			if(mMainCtrl.mTutorialManager.mScene=="unionGunStart")
			{
				mMainCtrl.goOnTutorial();
			}
		}
	}
	
	public void initMenu()
	{
		mMainCtrl.menuUiFadeOut();
		mGameCtrl = GameCtrl.GetInstance();
		
	  // Background index 1 is used for the top screen; changeLabels switches to index 3 for girl
	  // base selection and index 2 for item selection.
	  mGameCtrl.setBgSprite(mMainCtrl.BackGroundSprite[1]);
	}

	#region button_evt_method

	public void setMainCtrl( GameObject pObj ){
		mMainCtrl = pObj.GetComponent<Sc03HomeViewCtrl>();
	}
	
	
	/// <summary>
	/// Reached through SendMessage from EvolutionMenuCtrl. Destroy takes effect at the end of the
	/// frame, so the loop still counts and reactivates pObject as well as its siblings before the
	/// views fade in.
	/// </summary>
	public void backTeamView(GameObject pObject){

		Destroy(pObject);
		int childCnt = this.transform.childCount;
		for(int i=0;i<childCnt;i++){
			((GameObject)this.transform.GetChild(i).gameObject).SetActive(true);
		}
		fadeInView();
	}
	
	public void removeExceptMe(GameObject pObj){
		int childCnt = this.transform.childCount;
		for(int i=0;i<childCnt;i++){
			GameObject targetObj = ((GameObject)this.transform.GetChild(i).gameObject);
			if(targetObj != pObj){
				targetObj.SetActive (false);
			}
		}
	}
	
	
	//---ホームへ
	public void actionBtnHome( GameObject pObject ){
		Debug.Log ("MENU:"+ pObject.name);
		mMainCtrl.backHome();
	}
	
	
	//---進化
	public void actionBtnEvolution( GameObject pObject ){
		Debug.Log ("MENU:"+ pObject.name);
		// Hides every child, then instantiates GUNS_UNION_MENU anew on each call, without caching
		// it or changing mCompState.
		hiddenMyArea();
		GameObject gunsUnionMenu = (GameObject)Instantiate (GUNS_UNION_MENU);
		gunsUnionMenu.name = GUNS_UNION_MENU.name;
		gunsUnionMenu.transform.parent = this.transform;
		
  }
			
	//---そうび
	public void actionBtnGirlsPowerUp( GameObject pObject ){
		Debug.Log ("MENU:"+ pObject.name);
		changeScene(COMPOSITION_STATE.GIRLS_BASE_SELECTION);
		
		// The first visit instantiates the menu; later visits reactivate the cached instance,
		// keeping its state.
		if(mGirlsUnionMenu == null)
		{
			mGirlsUnionMenu = (GameObject)Instantiate (GIRLS_UNION_MENU);
			mGirlsUnionMenu.name = GIRLS_UNION_MENU.name;
			mGirlsUnionMenu.transform.parent = this.transform;
		}
		else
		{
			mGirlsUnionMenu.SetActive(true);
		}
		
		// In the tutorial, the top buttons are hidden 0.1 s later through disableMTopButtons;
		// otherwise they are hidden at once.
		if(mGameCtrl._IsTutorial){Invoke ("disableMTopButtons", 0.1f);}else
		{mTopButtons.SetActive (false);}

		
	}
			
	//---銃合成
	public void actionBtnGunsUnion( GameObject pObject ){
		Debug.Log ("MENU:"+ pObject.name);
		changeScene(COMPOSITION_STATE.GUNS_BASE_SELECTION);
		
		if(mGunsUnionMenu == null)
		{
			mGunsUnionMenu = (GameObject)Instantiate (GUNS_UNION_MENU);
			mGunsUnionMenu.name = GUNS_UNION_MENU.name;
			mGunsUnionMenu.transform.parent = this.transform;
			mGunsUnionMenuCtrl = mGunsUnionMenu.GetComponent<GunsUnionBaseSelectionMenuCtrl>();
		}
		else
		{
			mGunsUnionMenu.SetActive(true);
			// A reused base menu whose icon list is empty reloads its guns before it is shown.
			if(mGunsUnionMenuCtrl.mGunsListBaseSelection.mBtnGunIconList.Count<=0)
			{
				mGunsUnionMenuCtrl.mGunsListBaseSelection.reloadGuns();
			}
		}
		
		if(mGameCtrl._IsTutorial){Invoke ("disableMTopButtons", 0.1f);}else
		{mTopButtons.SetActive (false);}
		
	}
	
	#endregion
	
	void disableMTopButtons()
	{
		mTopButtons.SetActive (false);
	}
	
	public void changeScene( COMPOSITION_STATE pState )
	{
		mCompState = pState;
    changeLabels(mCompState);
		
	}
	
	void changeLabels()
	{
		changeLabels(mCompState);
	}
	
	void changeLabels( COMPOSITION_STATE pState )
	{
		// Lets changeScene work even if initMenu has not run yet.
		if(mGameCtrl == null)
		{
			mGameCtrl = GameCtrl.GetInstance ();
		}
		
		switch(pState)
		{
			case COMPOSITION_STATE.TOP:
			mTitle.sprite = TITLE_TOP;
			// Only TOP and the two base-selection states toggle the subtitle; the item and
			// material states assume it is still active from base selection.
			mSubTitle.SetActive(false);
			
			break;
		
			case COMPOSITION_STATE.GIRLS_BASE_SELECTION:
		  
				Debug.Log ("MOVE STATE GIRL BASE SELECTION");
				
				mTitle.sprite = TITLE_BASE;
				mSubTitle.SetActive(true);
				mSubTitleLbl.text = SUBTITLE_BASE;
				GameCtrl.GetInstance().setBgSprite(mMainCtrl.BackGroundSprite[3]);
			
			break;
		
			case COMPOSITION_STATE.GIRLS_ITEM_SELECTION:
				// At the tutorial steps "unionGirlItem" or "unionGirlFixUnion", entering item
				// selection advances the tutorial after 0.1 s.
				if(mGameCtrl._IsTutorial)
				{
				  if(mMainCtrl.mTutorialManager.mScene=="unionGirlItem")
				  {
					  mMainCtrl.goOnTutorialInSeconds(0.1f);
				  }
					if(mMainCtrl.mTutorialManager.mScene=="unionGirlFixUnion")
				  {
					  mMainCtrl.goOnTutorialInSeconds(0.1f);
				  }
				}
				mTitle.sprite = TITLE_ITEM;
				mSubTitleLbl.text = SUBTITLE_ITEM;
				GameCtrl.GetInstance().setBgSprite(mMainCtrl.BackGroundSprite[2]);
				
			break;
		
			case COMPOSITION_STATE.GIRLS_MATERIAL_SELECTION:
				mTitle.sprite = TITLE_MATERIAL;
				mSubTitleLbl.text = SUBTITLE_MATERIAL;
			break;
			
			case COMPOSITION_STATE.GUNS_BASE_SELECTION:
				mTitle.sprite = TITLE_BASE;
				mSubTitle.SetActive(true);
				mSubTitleLbl.text = SUBTITLE_GUN_BASE;
			break;
			
			case COMPOSITION_STATE.GUNS_ITEM_SELECTION:
				mTitle.sprite = TITLE_ITEM;
				mSubTitleLbl.text = SUBTITLE_GUN_ITEM;
			break;
			
			case COMPOSITION_STATE.GUNS_MATERIAL_SELECTION:
				mTitle.sprite = TITLE_MATERIAL;
				// Gun material selection reuses the gun item subtitle text.
				mSubTitleLbl.text = SUBTITLE_GUN_ITEM;
			break;
			
			// The effect-animation states leave the labels unchanged.
			default:
			
			break;
		}
	}
	
	
	/// <summary>
	/// Each case hides the current view, shows the previous one and calls changeScene with the
	/// previous state, e.g. GUNS_MATERIAL_SELECTION → GUNS_ITEM_SELECTION → GUNS_BASE_SELECTION →
	/// TOP.
	/// </summary>
	public void actionBtnBack()
	{
		switch( mCompState )
		{
			case COMPOSITION_STATE.TOP:
			  // From TOP, the screen is left through the main controller, passing the object found
			  // by the name "BtnMenuHome".
			  mMainCtrl.actionBtnMenuHome(GameObject.Find("BtnMenuHome"));
				mMainCtrl.menuUiFadeIn();
			break;
			
			case COMPOSITION_STATE.GIRLS_BASE_SELECTION:
			// During the "unionGirlItem" tutorial step, back is ignored entirely.
			if(mGameCtrl._IsTutorial&&mMainCtrl.mTutorialManager.mScene=="unionGirlItem")
			{
				return;
			}

			if(mGameCtrl._IsTutorial)
			{
				// At the "unionBackToUnionTop" step, the hide goes through disactiveTarget 0.1 s
				// later, which can also advance the tutorial.
				if(mMainCtrl.mTutorialManager.mScene=="unionBackToUnionTop")
				{
				mTargetObj = mGirlsUnionMenu;
				Invoke("disactiveTarget",0.1f);
				}
				else
				{
				mGirlsUnionMenu.SetActive(false);
				}
			}
			else
			{
				mGirlsUnionMenu.SetActive(false);
			}
			mTopButtons.SetActive (true);
			changeScene(COMPOSITION_STATE.TOP);
			
			break;
			
			case COMPOSITION_STATE.GIRLS_ITEM_SELECTION:
				if(TeamEditViewFlg)
				{
					// Destroy is deferred, so the following lines still run on this frame.
					Destroy(this.gameObject);
					mMainCtrl.mViewCharacter.SetActive(true);
					TeamEditViewFlg = false;
					mMainCtrl.mViewCharacter = null;
				}
				else
				{
					mGirlsItemSelectionMenu.SetActive(false);
					mGirlsUnionMenu.SetActive(true);
					changeScene(COMPOSITION_STATE.GIRLS_BASE_SELECTION);
				}	
			break;
		
			case COMPOSITION_STATE.GIRLS_MATERIAL_SELECTION:
				mGirlsItemSelectionMenu.SetActive(true);
        if(mGameCtrl._IsTutorial)
				{
					mTargetObj = mGirlsMaterialSelectionMenu;
				Invoke("disactiveTarget",0.1f);
				}
				else
				{
				mGirlsMaterialSelectionMenu.SetActive(false);
				}
				// The item screen is refreshed through showSetItems before the state returns to
				// item selection.
				mGirlsItemSelectionMenu.GetComponent<GirlsUnionItemSelectionCtrl>().showSetItems();
				changeScene(COMPOSITION_STATE.GIRLS_ITEM_SELECTION);
				break;
			
			case COMPOSITION_STATE.GUNS_BASE_SELECTION:
				mGunsUnionMenu.SetActive(false);
				mTopButtons.SetActive (true);
				changeScene(COMPOSITION_STATE.TOP);
				break;
			
			case COMPOSITION_STATE.GUNS_ITEM_SELECTION:
				mGunsItemSelectionMenu.SetActive(false);
				mGunsUnionMenu.SetActive(true);
				// Returning to gun base selection clears the chosen items, clears every selected
				// badge on the material icons if that menu exists, and reloads the base gun list.
				mGunsItemSelectionMenu.GetComponent<GunsUnionItemSelectionMenuCtrl>().emptySelectedItems();
				//素材もいじりに。わかりやすく…
				if(mGunsMaterialSelectionMenu != null)
				{
					GunsUnionMaterialSelectionMenuCtrl matSelCtrl;
					matSelCtrl = mGunsMaterialSelectionMenu.GetComponent<GunsUnionMaterialSelectionMenuCtrl>();
					
					List<GameObject> mBtnIcons;
					mBtnIcons = matSelCtrl.mGunListBase.mBtnGunIconList;
					for(int i = 0;i<mBtnIcons.Count;i++)
					{
						mBtnIcons[i].GetComponent<BtnGunIcon>().setSelectedBadge(false);
					}
				}
				GunsUnionBaseSelectionMenuCtrl gUnCtrl;
				gUnCtrl = mGunsUnionMenu.GetComponent<GunsUnionBaseSelectionMenuCtrl>();
				gUnCtrl.mGunsListBaseSelection.reloadGuns();
			
				changeScene(COMPOSITION_STATE.GUNS_BASE_SELECTION);
			break;
			
			case COMPOSITION_STATE.GUNS_MATERIAL_SELECTION:
				
				mGunsItemSelectionMenu.SetActive(true);
        if(mGameCtrl._IsTutorial)
				{
					mTargetObj = mGunsMaterialSelectionMenu;
				Invoke("disactiveTarget",0.1f);
				}
				else
				{
				mGunsMaterialSelectionMenu.SetActive(false);
				}
				changeScene(COMPOSITION_STATE.GUNS_ITEM_SELECTION);
				break;
			
			default:
			break;
		}
	}
	
	/// <summary>
	/// Hides whatever mTargetObj held when the Invoke fired, then checks three tutorial scene names
	/// in separate ifs, advancing the tutorial for each match.
	/// </summary>
	void disactiveTarget()
	{
		mTargetObj.SetActive(false);
		if(mMainCtrl.mTutorialManager.mScene=="unionGirlFixUnion")
		{
		  mMainCtrl.goOnTutorial();
		}
		if(mMainCtrl.mTutorialManager.mScene=="unionGunStart")
		{
		  mMainCtrl.goOnTutorial();
		}
		if(mMainCtrl.mTutorialManager.mScene=="unionGunFixUnion")
		{
		  mMainCtrl.goOnTutorial();
		}
	}
	
	#region view_control
	/// <summary>
	/// Deactivates every child of this object, including the sub-menus parented here.
	/// </summary>
	public void hiddenMyArea(){
		int childCnt = this.transform.childCount;
		for(int i=0;i<childCnt;i++){
			((GameObject)this.transform.GetChild(i).gameObject).SetActive(false);
		}
	}
	
	public void fadeInView(){
		for(int i=0;i< _fadeInRight.Length;i++){
			// MoveFrom starts at the x offset and slides back to the placed position; item i waits
			// 0.1·i s, so with three items the last one starts 0.2 s in, while its alpha rises
			// from 0 over 0.2 s.
			iTween.MoveFrom (_fadeInRight[i],iTween.Hash("x",13.0f,"time",0.4f,"delay",0.1f*i,"easetype",iTween.EaseType.easeOutQuad));
			iTween.FadeFrom (_fadeInRight[i],0.0f,0.2f);
		}
		for(int i=0;i< _fadeInLeft.Length;i++){
			iTween.MoveFrom (_fadeInLeft[i],iTween.Hash("x",-13.0f,"time",0.4f,"delay",0.1f*i,"easetype",iTween.EaseType.easeOutQuad));
			iTween.FadeFrom (_fadeInLeft[i],0.0f,0.2f);
		}
	}
	public void fadeOutView(){
		for(int i=0;i< _fadeInRight.Length;i++){
			// Moves the objects out to the offset and fades them to alpha 0; they stay active
			// afterwards.
			iTween.MoveTo (_fadeInRight[i],iTween.Hash("x",13.0f,"time",0.4f,"delay",0.1f*i,"easetype",iTween.EaseType.easeOutQuad));
			iTween.FadeTo (_fadeInRight[i],0.0f,0.2f);
		}
		for(int i=0;i< _fadeInLeft.Length;i++){
			iTween.MoveTo (_fadeInLeft[i],iTween.Hash("x",-13.0f,"time",0.4f,"delay",0.1f*i,"easetype",iTween.EaseType.easeOutQuad));
			iTween.FadeTo (_fadeInLeft[i],0.0f,0.2f);
		}
	}
	#endregion
}
