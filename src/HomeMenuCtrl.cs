/*
 * Runs the home menu. Start instantiates a news banner button under this object, shows the first
 * news flagged for banner display, loads the team leader's costume sprite, slides the menu items
 * in, and wires taps from the mission, present-box and news buttons. Update rotates the banner
 * every five seconds, opens the present box when DataCtrl raises its static flag, and consumes the
 * shared error flag on GameMgr. A banner tap dispatches on the news link to a Sc03HomeViewCtrl
 * menu. Opening the present box fades this menu out and destroys it one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeMenuCtrl : MonoBehaviour
{

	// fadein animation
	public GameObject[] _fadeInRight;
	public GameObject[] _fadeInLeft;
	public GameObject[] _fadeInBottom;


	public GameObject _NewsTest;
	public GameObject _Girl;

	public GameObject gameCtrl;
	private GameObject apiObj;

	public GameObject _missionBtn;
	public GameObject _presentBoxBtn;
	public GameObject _newsBtn;

	private GameCtrl _mGameCtrl;
	public GameObject _presentViewRotate;

	public GameObject _presentFrame;
	private GameObject _presentList;
	public GameObject _PresentBoxMenu;
	public GameObject mMenuPresentBox;

	public GameObject _NewsWindow;
	public GameObject mNewsWindow;

	public List<PresentEntity> plist;
	public Sc03HomeViewCtrl _sc03HomeViewCtrl;

	private List<TNews> newsList;
	public int newsCount = 0;


	public GameObject BtnBanner;
	private GameObject mBtnBanner;

	private float countTime;
	public float FADE_IN_MOVE_TIME = 0.4f;
	public float FADE_IN_ALPHA_TIME = 0.2f;
	public float FADE_IN_POS_X = 13;
	public float FADE_IN_DELAY_PER_ITEM = 0.1f;


	/// <summary>
	/// Seconds between automatic banner changes in Update.
	/// </summary>
	private float time = 5f;
	private BtnNewsItemCtrl mBtnItmCtrl;

	/// <summary>
	/// Cleared before LoadAssetBundle and set by completeAssetBundle; loadAssetCutin waits on it
	/// before reading the bundle.
	/// </summary>
	private bool assetLoadFlg = false;

	/// <summary>
	/// Values compared with TNews.link in actionBtnNewsItem to pick the target menu.
	/// </summary>
	private const string newsBannewGacha    = "gacha";
	private const string newsBannewFriend   = "friend";
	private const string newsBannewFriendInvite = "friend_invite";
    private const string newsBannewEvent    = "event";



	void Start ()
	{
		mBtnBanner = Instantiate(BtnBanner) as GameObject;
        if(GameCtrl.GetInstance()._IsTutorial)
        {
            // During the tutorial the banner's collider is disabled so it cannot be tapped.
            mBtnBanner.collider.enabled = false;
        }
		mBtnItmCtrl = mBtnBanner.GetComponent<BtnNewsItemCtrl>();
		mBtnBanner.transform.localScale = new Vector3(0.85f,0.85f,1.0f);
		mBtnBanner.transform.localPosition = new Vector3(5.7f,2.2f,-3.0f);
		// The object has no parent until now, so the position set above is its world position,
		// which assigning the parent keeps.
		mBtnBanner.transform.parent = transform;
		mBtnBanner.name  = BtnBanner.name;
		mBtnBanner.GetComponent<TouchUpCtrl>()._RecvObject = gameObject;


		// setBanner reads both newsList and mBtnItmCtrl, so both must be set before it runs.
		newsList = GameCtrl.GetInstance().getNewsList();
		setBanner();


		_mGameCtrl = GameCtrl.GetInstance();
		_sc03HomeViewCtrl = GameObject.Find("Sc03Home").GetComponent<Sc03HomeViewCtrl>();

		setGirl();

		fadeInView();

		DataCtrl pDk = new DataCtrl();
		plist = pDk.getPresentList();

		gameCtrl = GameCtrl.GetInstance().gameObject;

		// Mission taps go to the grandparent object; present-box and news taps come back to this
		// component.
		_missionBtn.GetComponent<TouchUpCtrl>()._RecvObject = transform.parent.transform.parent.gameObject;
		_presentBoxBtn.GetComponent<TouchUpCtrl>()._RecvObject = transform.gameObject;
		_newsBtn.GetComponent<TouchUpCtrl>()._RecvObject = transform.gameObject;
	}

	/// <summary>
	/// Starts from newsCount and shows the next news marked for banner display; if none remains,
	/// the search wraps to the start of the list, and if the list has none newsCount is 0 and the
	/// current banner is kept.
	/// </summary>
	private void setBanner() {
		bool isShow = false;
		for (int i = newsCount; i < newsList.Count; i++) {
			if(newsList[i].isBannerShown == 1) {
				isShow = true;
				newsCount = i;
				break;
			}
		}
		if (!isShow) {
			// Example: flags at indexes 1 and 3 with newsCount 4 find nothing, so wrap is true,
			// newsCount becomes 0, and the recursive call picks index 1.
			bool wrap = newsCount > 0;
			newsCount = 0;
			if (wrap) {
				setBanner();
			}
			return;
		}
		
		mBtnItmCtrl.setNewsItem(newsList[newsCount]);
	}

	void Update ()
	{
		// With time 5, the banner advances on the first frame after more than 5 s accumulate;
		// newsCount++ steps past the current item so setBanner finds the next flagged one.
		countTime += Time.deltaTime;
		if(countTime > time) {
			newsCount++;
			setBanner();
			countTime = 0;
		}

		// The static flag is cleared before acting, so each raise opens the present box once.
		if(DataCtrl.getPresentFlg) {
			DataCtrl.getPresentFlg = false;
			actionBtnPresentBox(null);
		}

		if(gameCtrl.GetComponent<GameCtrl>()._GameMgr._isCommonErrorCallBack) {
			gameCtrl.GetComponent<GameCtrl>()._GameMgr._isCommonErrorCallBack = false;
			ErrorCallBack();
		}
	}

	public void ErrorCallBack() {
	}

	public void setGirl() {
		DataCtrl pDk = new DataCtrl();
		int mainTeamId = GameCtrl.GetInstance().getPlayer().mainTeamId;
		int pMCostumesId = pDk.getTeamLeadersMCostumesId(mainTeamId);
		_Girl.GetComponent<SpriteRenderer>().sprite = null;
		// With no leader costume (id 0), the girl sprite stays empty and no asset load starts.
		if(pMCostumesId == 0) {
			return;			
		}

		StartCoroutine(loadAssetCutin(pMCostumesId));
		apiObj = GameObject.Find("BGApi_news");
	}

	public IEnumerator setGirlCorountine() {
		yield return null;
	}

	private IEnumerator loadAssetCutin(int mID) {

		// Waits for DatabaseThread to resolve the costume's resource path before reading it from
		// ResourcesPath.
		yield return StartCoroutine(
			SingletonMonoBehaviour<DatabaseThread>.Instance.getCostumeResourcePath(mID)
			);

		string pPath = SingletonMonoBehaviour<DatabaseThread>.Instance.ResourcesPath;
		DLManager mDLManager = Singleton<DLManager>.GetInstance();
		string path = mDLManager.getFilePath("Costumes",pPath);

		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		// Waits while the shared loader reports a load in progress before requesting this bundle.
		while(assetCtrl.LoadAssetFlg) {
			yield return null;
		}

		assetLoadFlg = false;
		assetCtrl.LoadAssetBundle(path,gameObject);
		
		while(!assetLoadFlg) {
			yield return null;
		}
		
		_Girl.GetComponent<SpriteRenderer>().sprite = 
			(Sprite)assetCtrl.mAssetBundle.mainAsset;
		assetCtrl.assetUnLoad(false);
	}
	
	public void completeAssetBundle() {
		assetLoadFlg = true;
	}

	public void actionBtnPresentBox(GameObject pObject) {
		Debug.Log("action presentbox is called");
		_sc03HomeViewCtrl.menuUiFadeOut();
		fadeOutView();
		_mGameCtrl.setBgSprite(_sc03HomeViewCtrl.BackGroundSprite[1]);
		// The present-box menu is created once and reactivated later; each time it is re-parented,
		// linked back here and filled with a freshly fetched present list.
		if(mMenuPresentBox == null) {
			mMenuPresentBox = MonoBehaviour.Instantiate(_PresentBoxMenu) as GameObject;
		} else {
			mMenuPresentBox.SetActive(true);
		}
		mMenuPresentBox.transform.parent = transform.parent;
		mMenuPresentBox.GetComponent<PresentMenuCtrl>().setHomeMenuCtrl(this);

		DataCtrl pDk = new DataCtrl();
		plist = pDk.getPresentList();
		mMenuPresentBox.GetComponent<PresentMenuCtrl>().createPresentBoxList(plist);

	}

	public void actionPresentFrame(GameObject pObject) {

		DataCtrl pDk = new DataCtrl();
		PresentEntity pPresent = pObject.GetComponent<PresentFrameCtrl>().getValue();

		pDk.getPresent(pPresent.tPresentBoxItemId);
		Debug.Log("getPresent");

	}

	public void actionBtnNews(GameObject pObject = null) {

		// Each call instantiates a new news window, shifted by -6 on z.
		mNewsWindow = MonoBehaviour.Instantiate(_NewsWindow) as GameObject;
		mNewsWindow.transform.Translate( new Vector3(0,0,-6) );
	}

	public void actionBtnNewsItem() {
		Debug.Log(newsList[newsCount].link);
		// Acts on the news at newsCount, the one the banner is currently showing; a link matching
		// no constant does nothing.
		if (newsList[newsCount].link.Equals(newsBannewGacha)) {
			_sc03HomeViewCtrl.actionBtnMenuGacha(gameObject);
		} else if (newsList[newsCount].link.Equals(newsBannewFriend)) {
			_sc03HomeViewCtrl.actionBtnMenuFriends(gameObject);
		} else if (newsList[newsCount].link.Equals(newsBannewEvent)) {
			_sc03HomeViewCtrl.EventMission(gameObject);
		} else if (newsList[newsCount].link.Equals(newsBannewFriendInvite)) {
			_sc03HomeViewCtrl.actionBtnMenuFriendInvite(gameObject);
		}
	}

	/// <summary>
	/// Right-side items slide in from x = FADE_IN_POS_X, left-side items from its negative, and
	/// bottom items from y = -8. Item i starts i × FADE_IN_DELAY_PER_ITEM later, e.g. 0, 0.1 and
	/// 0.2 s, while fading in from alpha 0.
	/// </summary>
	public void fadeInView() {
		for(int i=0;i<_fadeInRight.Length;i++) {
			iTween.MoveFrom(_fadeInRight[i],iTween.Hash(
				"x",FADE_IN_POS_X,
				"time",FADE_IN_MOVE_TIME,
				"delay",FADE_IN_DELAY_PER_ITEM*i,
				"easetype",iTween.EaseType.easeOutQuad
			));
			iTween.FadeFrom(_fadeInRight[i],0,FADE_IN_ALPHA_TIME);
		}
		for(int i=0;i<_fadeInLeft.Length;i++) {
			iTween.MoveFrom(_fadeInLeft[i],iTween.Hash(
				"x",-FADE_IN_POS_X,
				"time",FADE_IN_MOVE_TIME,
				"delay",FADE_IN_DELAY_PER_ITEM*i,
				"easetype",iTween.EaseType.easeOutQuad
			));
			iTween.FadeFrom(_fadeInLeft[i],0,FADE_IN_ALPHA_TIME);

		}
		for(int i=0;i<_fadeInBottom.Length;i++) {
			iTween.MoveFrom(_fadeInBottom[i],iTween.Hash(
				"y",-8f,
				"time",FADE_IN_MOVE_TIME,
				"delay",FADE_IN_DELAY_PER_ITEM*i,
				"easetype",iTween.EaseType.easeOutQuad
			));
			iTween.FadeFrom(_fadeInBottom[i],0,FADE_IN_ALPHA_TIME);
		}

	}

	/// <summary>
	/// Sends every item back to fixed offsets, also moves the banner off to the right, and fades
	/// them all to alpha 0.
	/// </summary>
	public void fadeOutView() {
		for(int i=0;i<_fadeInRight.Length;i++) {
			iTween.MoveTo(_fadeInRight[i],iTween.Hash(
				"x",13f,
				"time",FADE_IN_MOVE_TIME,
				"delay",FADE_IN_DELAY_PER_ITEM*i,
				"easetype",iTween.EaseType.easeOutQuad
			));
			iTween.FadeTo(_fadeInRight[i],0,0.2f);
		}
		if(mBtnBanner != null) {
			iTween.MoveTo(mBtnBanner,iTween.Hash(
				"x",13f,
				"time",FADE_IN_MOVE_TIME,
				"delay",FADE_IN_DELAY_PER_ITEM,
				"easetype",iTween.EaseType.easeOutQuad
			));
			iTween.FadeTo(mBtnBanner,0,0.2f);
		}
		for(int i=0;i<_fadeInLeft.Length;i++) {
			iTween.MoveTo(_fadeInLeft[i],iTween.Hash(
				"x",-13f,
				"time",FADE_IN_MOVE_TIME,
				"delay",FADE_IN_DELAY_PER_ITEM*i,
				"easetype",iTween.EaseType.easeOutQuad
			));
			iTween.FadeTo(_fadeInLeft[i],0,0.2f);

		}
		for(int i=0;i<_fadeInBottom.Length;i++) {
			iTween.MoveTo(_fadeInBottom[i],iTween.Hash(
				"y",-8f,
				"time",FADE_IN_MOVE_TIME,
				"delay",FADE_IN_DELAY_PER_ITEM*i,
				"easetype",iTween.EaseType.easeOutQuad
			));
			iTween.FadeTo(_fadeInBottom[i],0,0.2f);
		}
		// The one-second delay lets the tweens play; OnDestroy then removes the BGApi_news object
		// found in setGirl.
		Destroy(gameObject,1.0f);
	}

	public void OnCallBack(IList iList)
	{
	}

	void OnDestroy () {
		Debug.Log(gameObject.name + "OnDestroy");
		if(apiObj != null) {
			Destroy(apiObj);
		}
	}
}
