/*
 * Runs the team menu screen, sliding its list items and character art in and out with iTween and
 * opening sub-menus as children. Team edit and union slide the view out first; evolution and item
 * edit do not. Each then deactivates every child and instantiates its menu prefab under this
 * object. backTeamView destroys the sub-menu, reactivates all children, refreshes the girl art and
 * slides the view back in. The girl sprite and shadow depend on the costume of character id 3.
 */
using UnityEngine;
using System.Collections;

public class TeamMenuCtrl : MonoBehaviour {
	
	public GameObject[] _fadeInRight;
	public GameObject[] _fadeInLeft;

	public GameObject _TeamEditMenu;
	public GameObject _UnionMenu;
	public GameObject _EvolutionMenu;
	public GameObject _ItemEditMenu;
	public GameObject _FadeView;
	
	public GameObject _Girl;
	public GameObject _Shadow;
	public GameObject _Word;
	public Sprite[] _Girls;
	public Sprite[] _Shadows;
	public Sprite[] _Words;

	private GameCtrl _mGameCtrl;
	private Sc03HomeViewCtrl mMainCtrl;
	private GameObject mTeamMenu;
	private GameObject mFadeView;
	private float fadeSpeed = 0.4f;

	void Start() {
		// Requires an object named _GameControllers holding GameCtrl; setGirl reads characters
		// from it.
		_mGameCtrl = GameObject.Find("_GameControllers").GetComponent<GameCtrl>();
		fadeInView();

		// All three layers start at index 2; setGirl may then swap the girl sprite to index 3 and
		// hide the shadow.
		int id = 2;
		_Girl.GetComponent<SpriteRenderer>().sprite	= _Girls[id];
		_Shadow.GetComponent<SpriteRenderer>().sprite	= _Shadows[id];
		_Word.GetComponent<SpriteRenderer>().sprite	= _Words[id];

		setGirl();
	}
	/**
     * set MainCtrl 
     */
    public void setMainCtrl (GameObject pObj) {
        // Must be called before actionBtnHome, which calls backHome on this reference.
        mMainCtrl = pObj.GetComponent<Sc03HomeViewCtrl>();
    }
	/**
     * fadeIn TeamViewメニューリストのアニメーション
     */
	public void fadeInView(){
		for (int i = 0; i < _fadeInRight.Length; i++) {
			// MoveFrom starts each item at x 13 and slides it to its placed position. The delay
			// staggers the items, so item 3 starts at 0.3 s and lands at 0.7 s.
			iTween.MoveFrom (_fadeInRight[i], iTween.Hash(
				"x", 13f,
				"time", 0.4f,
				"delay", 0.1f * i,
				"easetype", iTween.EaseType.easeOutQuad));
			// Alpha rises from 0 over 0.2 s alongside the slide.
			iTween.FadeFrom(_fadeInRight[i], 0f, 0.2f);
		}
		for (int i = 0; i < _fadeInLeft.Length; i++) {
			iTween.MoveFrom (_fadeInLeft[i], iTween.Hash(
				"x", -13f,
				"time", 0.4f,
				"delay", 0.1f * i,
				"easetype", iTween.EaseType.easeOutQuad));
			iTween.FadeFrom(_fadeInLeft[i], 0f, 0.2f);
		}
	}
	/**
     * fade Out TeamViewメニューリストのアニメーション
     */
	public void fadeOutView(){
		for (int i = 0; i < _fadeInRight.Length; i++) {
			// Mirror of fadeInView: items slide out to x 13 (right list) or -13 (left list) with
			// the same stagger and fade to alpha 0.
			iTween.MoveTo (_fadeInRight[i], iTween.Hash(
				"x", 13f,
				"time", 0.4f,
				"delay", 0.1f * i,
				"easetype", iTween.EaseType.easeOutQuad));
			iTween.FadeTo(_fadeInRight[i], 0f, 0.2f);
		}
		for (int i = 0; i < _fadeInLeft.Length; i++) {
			iTween.MoveTo (_fadeInLeft[i], iTween.Hash(
				"x", -13f,
				"time", 0.4f,
				"delay", 0.1f * i,
				"easetype", iTween.EaseType.easeOutQuad));
			iTween.FadeTo(_fadeInLeft[i], 0f, 0.2f);
		}
	}
	/**
     * fade In チームメニュー関連のアニメーション
     */
	public void fadeInTeamView(){
		int cnt = this.transform.childCount;
		// Targets are picked by child name: Girl goes to x -3.8, TitleGroup to 0.6, TeamBackground
		// stays in place, and every other child goes to 3.3, all over fadeSpeed seconds.
		for (int i = 0; i < cnt; i++) {
			if (this.transform.GetChild(i).gameObject.name == "Girl") {
				iTween.MoveTo(this.transform.GetChild(i).gameObject, iTween.Hash(
					"x", -3.8f,
					"time", fadeSpeed,
					"easetype", iTween.EaseType.easeOutQuad));
			}else if (this.transform.GetChild(i).gameObject.name == "TitleGroup") {
				iTween.MoveTo(this.transform.GetChild(i).gameObject, iTween.Hash(
					"x", 0.6f,
					"time", fadeSpeed,
					"easetype", iTween.EaseType.easeOutQuad));
			}else if(this.transform.GetChild(i).gameObject.name != "TeamBackground"){
				iTween.MoveTo(this.transform.GetChild(i).gameObject, iTween.Hash(
					"x", 3.3f,
					"time", fadeSpeed,
					"easetype", iTween.EaseType.easeOutQuad));
			}
		}
	}
	/**
     * fade Out チームメニュー関連のアニメーション
     */
	public void fadeOutTeamView(){
		int cnt = this.transform.childCount;
		// Girl exits left to -12.5; TitleBar, BtnHome and the rest exit right, and TeamBackground
		// is not moved. easeInQuad accelerates them off screen.
		for (int i = 0; i < cnt; i++) {
			if (this.transform.GetChild(i).gameObject.name == "Girl") {
				iTween.MoveTo(this.transform.GetChild(i).gameObject, iTween.Hash(
					"x", -12.5f,
					"time", fadeSpeed,
					"easetype", iTween.EaseType.easeInQuad));
			}else if (this.transform.GetChild(i).gameObject.name == "TitleBar") {
				iTween.MoveTo(this.transform.GetChild(i).gameObject, iTween.Hash(
					"x", 12f,
					"time", fadeSpeed,
					"easetype", iTween.EaseType.easeInQuad));
			}else if (this.transform.GetChild(i).gameObject.name == "BtnHome") {
				iTween.MoveTo(this.transform.GetChild(i).gameObject, iTween.Hash(
					"x", 13f,
					"time", fadeSpeed,
					"easetype", iTween.EaseType.easeInQuad));
			}else if(this.transform.GetChild(i).gameObject.name != "TeamBackground"){
				iTween.MoveTo(this.transform.GetChild(i).gameObject, iTween.Hash(
					"x", 13f,
					"time", fadeSpeed,
					"easetype", iTween.EaseType.easeInQuad));
			}
		}
	}

	public void setGirl() {
		DataCtrl mDataCtrl = new DataCtrl();
		TeamList[] TeamLists = _mGameCtrl.getTeams();
		int CharactersListId = 0;
		CharacterEntity[] Characters = _mGameCtrl.getTCharacter();
		CharacterEntity MelissaCharactor = null;
		// If more than one character has id 3, the last one found is used.
		for(int i = 0 ; i < Characters.Length ; i++) {
			if(Characters[i].mCharactersId == 3) {
				MelissaCharactor = Characters[i];
			}
		}
		// With no character id 3, MelissaCharactor stays null and the default art is used. Costume 3 uses
		// sprite 3 with no shadow; every other costume uses sprite 2 with its shadow.
		if(MelissaCharactor != null && MelissaCharactor.costumeEntity.mCostumesId == 3) {
			_Girl.GetComponent<SpriteRenderer>().sprite = _Girls[3];
			_Shadow.SetActive(false);
		}else{
			_Girl.GetComponent<SpriteRenderer>().sprite = _Girls[2];
			_Shadow.SetActive(true);
		}
	}
	/**
     * hide MyArea
     * 各画面移動前にOFFにする
     */
	public void hiddenMyArea(){
		int cnt = transform.childCount;
		for (int i = 0; i < cnt; i++){
			// Deactivates every direct child, including any sub-menu already placed under this
			// object.
			this.transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	/**
     * BtnTeamEditのアクション
     */
	public void actionBtnTeamEdit(GameObject pObject) {
		Debug.Log("MENU:" + pObject.name);
		fadeOutTeamView();
		// The coroutine is started by name, so renaming createTeamEdit must be matched here. The
		// 0.41 s wait lets the 0.4 s slide-out finish before the view is hidden.
		StartCoroutine("createTeamEdit", 0.41f);
	}
	// チーム編成画面をOPENする
	private IEnumerator createTeamEdit(float pTime) {
		yield return new WaitForSeconds(pTime);

		hiddenMyArea();
		GameObject obj = Instantiate(_TeamEditMenu) as GameObject;
		// Assigning the prefab name drops the (Clone) suffix that Instantiate adds.
		obj.name = _TeamEditMenu.name;
		obj.transform.parent = this.transform;
	}
	/**
     * BtnUnionのアクション
     */
	public void actionBtnUnion(GameObject pObject) {
		Debug.Log("MENU:" + pObject.name);
		fadeOutTeamView();
		// Same 0.41 s wait as team edit, matching the 0.4 s slide-out.
		StartCoroutine("createUnion", 0.41f);
	}
	// 合体メニューをOPENする
	private IEnumerator createUnion(float pTime) {
		yield return new WaitForSeconds(pTime);
		
		hiddenMyArea();
		GameObject obj = Instantiate(_UnionMenu) as GameObject;
		obj.name = _UnionMenu.name;
		obj.transform.parent = this.transform;
		GirlUnionMenuCtrl myintCtrl = obj.GetComponent<GirlUnionMenuCtrl>();
		// The union menu receives this object through setMainCtrl.
		myintCtrl.setMainCtrl(this.gameObject);
	}

	// Fadeの削除
	public void delFadeView() {
		Destroy(mFadeView);
	}
	/**
     * BtnEvolutionのアクション
     */
	public void actionBtnEvolution(GameObject pObject) {
		Debug.Log("MENU:" + pObject.name);
		// Evolution opens immediately with no slide-out, so children are hidden at their current
		// positions.
		hiddenMyArea();
		GameObject obj = Instantiate(_EvolutionMenu) as GameObject;
		obj.name = _EvolutionMenu.name;
		obj.transform.parent = this.transform;
	}
	/**
     * BtnItemEditのアクション
     */
	public void actionBtnItemEdit(GameObject pObject) {
		Debug.Log("MENU:" + pObject.name);
		hiddenMyArea();
		GameObject obj = Instantiate(_ItemEditMenu) as GameObject;
		obj.name = _ItemEditMenu.name;
		obj.transform.parent = this.transform;
	}
	/**
     * BtnHomeのアクション
     */
	public void actionBtnHome(GameObject pObject) {
		Debug.Log("MENU:" + pObject.name);
		// ホームに戻るボタン
		mMainCtrl.backHome();
	}
	/**
     * ActionのBackView
     */
	public void backTeamView(GameObject pObject) {
		string myname = pObject.name;
		Destroy(pObject);
		int cnt = transform.childCount;
		for (int i = 0; i < cnt; i++){
			this.transform.GetChild(i).gameObject.SetActive(true);
		}
		// setGirl is re-run so the art follows the current character data before the view slides
		// back in.
		setGirl();
		// チーム表示メニュー
		fadeInTeamView();
	}
	
}
