/*
 * Builds the news window. Start creates one scrollable button per news item from GameCtrl, stacked
 * downward, plus a horizontal banner for each item flagged isBannerShown and one indicator dot per
 * banner. Update advances the banner strip every five seconds through actionBtnArrowRight, while
 * counter tracks the shown banner and setLight highlights its dot. Tapping an item opens a detail
 * window with its title and content, with <br> turned into line breaks. The item camera and
 * scrolling stay disabled until CloseWindow restores them.
 */
using UnityEngine;
using System.Collections.Generic;


public class NewsWindowCtrl : MonoBehaviour {
	private Vector3 START_POSITION = new Vector3(0.0f,0.0f,-1.0f);
	private float DISTANCE_HEIGHT = 1.3f;

	private List<GameObject> banners = new List<GameObject>();
	private Vector3 BANNER_START_POSITION = new Vector3(0,2.5f,-0.8f);
	private float DISTANCE_WIDTH = 15;
	private float TIME_AUTO_SWITCH_BANNERS = 5;
	private float DOTS_DISTANCE_X = 1.0f;

	public const float MAX_RANGE_PER_LINE = 0.5f;

	public Sc03HomeViewCtrl _sc03HomeViewCtrl;
	public GameObject BTN_NEWS_ITEM;
	public GameObject NEWS_WINDOW;
	public Camera NEWS_ITEM_CAMERA;
	public GameObject[] mBtnNewsItemList;
	public GameObject NEWS_LIST;
	public GameObject BANNER_SPRITE;
	public GameObject BANNER_LIST;
	private Vector3 bannerListDefPos;
	private float timer = 0.0f;
	public GameObject DOT_LIST;
	public GameObject DOT;
	public GameObject[] mDots;
	private int counter = 0;
	private float moveTime = 0.2f;



	void Start () {
		if(_sc03HomeViewCtrl == null) {
			_sc03HomeViewCtrl = GameObject.Find("Sc03Home").GetComponent<Sc03HomeViewCtrl>();
		}
		initNewsBtn();
	}

	void Update()
	{
		timer += Time.deltaTime;
		if(timer < TIME_AUTO_SWITCH_BANNERS) {
			return;
		} else {
			actionBtnArrowRight();
			timer = 0.0f;
		}
	}

	private void initNewsBtn() {
		Debug.Log("initNewsBtn pushed!");
		DataCtrl pDk = new DataCtrl();
		List<TNews> pNewsList = GameCtrl.GetInstance().getNewsList();
		mBtnNewsItemList = new GameObject[pNewsList.Count];
		// Every button gets the same total scroll range, count × 1.3, so 10 items give 13.
		float newMaxRange = pNewsList.Count * DISTANCE_HEIGHT;
		for (var i = 0; i < pNewsList.Count; i++) {
			Vector3 pPos = START_POSITION;
			// Item i sits 1.3 × i below the start position, so item 2 is at y = -2.6.
			pPos.y -= DISTANCE_HEIGHT * i;


			GameObject btnNewsItem = MonoBehaviour.Instantiate(BTN_NEWS_ITEM) as GameObject;
			btnNewsItem.name = BTN_NEWS_ITEM.name;
			btnNewsItem.transform.parent = NEWS_LIST.transform;
			btnNewsItem.transform.localPosition = pPos;
			TouchUpCtrl pup = btnNewsItem.GetComponent<TouchUpCtrl>();
			pup._ActionCamera = NEWS_ITEM_CAMERA;

			BtnNewsItemCtrl btnCtrl = btnNewsItem.GetComponent<BtnNewsItemCtrl>();
			btnCtrl.setNewsItem(pNewsList[i]);
			btnNewsItem.GetComponent<TouchUpCtrl>()._RecvObject = gameObject;
			btnNewsItem.GetComponent<BtnScrollCtrl>().setMaxRange(newMaxRange);
			btnNewsItem.GetComponent<BtnScrollCtrl>()._ActionCamera = NEWS_ITEM_CAMERA;
			mBtnNewsItemList[i] = btnNewsItem;

			createBanners(pNewsList[i]);
		}

		createDots();
	}

	private void createBanners(TNews pTNews) {
		if(pTNews.isBannerShown != 1){
			return;
		}
		Vector3 pPos = BANNER_START_POSITION;
		float index;
		// Each banner goes one DISTANCE_WIDTH right of the previous one, so the third is at x = 30
		// in the list.
		if(banners.Count > 0) {
			index = banners.Count;
		} else {
			index = 0;
		}
		pPos.x += DISTANCE_WIDTH * index;

		GameObject _banner = MonoBehaviour.Instantiate(BANNER_SPRITE) as GameObject;
		_banner.name = BANNER_SPRITE.name;
		_banner.transform.parent = BANNER_LIST.transform;
		_banner.transform.localPosition = pPos;
		BtnNewsItemCtrl btnCtrl = _banner.GetComponent<BtnNewsItemCtrl>();

		btnCtrl.setNewsItem(pTNews);
		_banner.GetComponent<TouchUpCtrl>()._RecvObject = gameObject;
		banners.Add(_banner);
	}

	private void createDots() {
		int len = banners.Count;
		mDots = new GameObject[len];
		Vector3 pPos = DOT_LIST.transform.position;
		// Centres the dot row on world x = 0: with 3 banners and spacing 1, the dots sit at -1, 0
		// and 1.
		pPos.x = - DOTS_DISTANCE_X * 0.5f * (len-1);

		for (var i = 0; i < len; i++) {
			Vector3 dPos = pPos;
			dPos.x += DOTS_DISTANCE_X  * i;


			GameObject dot = MonoBehaviour.Instantiate(DOT) as GameObject;
			dot.name = DOT.name;
			dot.transform.parent = DOT_LIST.transform;
			dot.transform.position = dPos;
			mDots[i] = dot;
		}
		setLight();
	}

	private void setLight() {
		for (var i = 0; i < banners.Count; i++) {
			if(i == counter) {
				mDots[i].GetComponent<SelectedCtrl>().select();
			} else {
				mDots[i].GetComponent<SelectedCtrl>().unselect();
			}
		}
	}

	/// <summary>
	/// Counts occurrences of text in str from how much shorter str gets when they are removed,
	/// divides by text's length, and adds one. For example, two &lt;br&gt; shorten content by 8,
	/// giving 8 / 4 + 1 = 3 lines. text must be non-empty.
	/// </summary>
	private int countLines(string str,string text) {
		int pTextLen = (text.Length);
		Debug.Log("countText:"+pTextLen);
		int countBr = (str.Length - str.Replace(text,string.Empty).Length);
		Debug.Log("countBr:"+countBr);
		countBr = countBr / pTextLen;
		countBr++;
		return countBr;
	}

	private void actionBtnNewsItem(GameObject pObj) {
		BtnNewsItemCtrl bnic = pObj.GetComponent<BtnNewsItemCtrl>();
		string[] str = {bnic.mNews.title,bnic.mNews.content};

		LineBreak lb = new LineBreak();
		int count = countLines(str[1],"<br>");
		Debug.Log("count:"+count);
		float maxRange = 0.0f;
		// Fewer than 8 lines leave the detail window's scroll range at 0; 10 lines give 5.
		if(count >= 8) {
			maxRange = count * 0.5f;
			Debug.Log("maxRange:"+maxRange);
		}

		string pStr = str[1].Replace("<br>","\n");
		str[1] = pStr;

		GameObject _old = MonoBehaviour.Instantiate(NEWS_WINDOW) as GameObject;
		_old.transform.parent = transform;
		_old.SendMessage("setHelpWindow",str);
		_old.SendMessage("setCallWindow",gameObject);
		_old.GetComponent<menuWindowCtrl>().setMaxRange(maxRange);
		// The list camera and every item's scrolling are switched off while the detail window is
		// open; CloseWindow switches them back on.
		NEWS_ITEM_CAMERA.enabled = false;
		for (var i = 0; i < mBtnNewsItemList.Length; i++) {
			mBtnNewsItemList[i].GetComponent<BtnScrollCtrl>().enabled = false;
		}
	}

	private void resetPosition() {
		// Counter 0 returns the strip to bannerListDefPos.x; otherwise it jumps to show the last
		// banner, e.g. x = -30 for 3 banners.
		if(counter == 0) {
			iTween.MoveTo(BANNER_LIST,iTween.Hash(
				"x",bannerListDefPos.x,
				"time",moveTime
				));
		} else {
			iTween.MoveTo(BANNER_LIST,iTween.Hash(
				"x",- ((banners.Count - 1) * DISTANCE_WIDTH),
				"time",moveTime
				));
		}
	}

	private void actionBtnArrowRight() {
		timer = 0.0f;
		// Moving past the last banner wraps to the first, snapping back instead of sliding
		// further.
		if(counter >= banners.Count - 1) {
			counter = 0;
			setLight();
			resetPosition();
			return;
		}
		iTween.MoveAdd(BANNER_LIST,iTween.Hash(
			"x",-DISTANCE_WIDTH,
			"time",moveTime
			));

		counter++;
		setLight();
	}

	private void actionBtnArrowLeft() {
		timer = 0.0f;
		// Moving before the first banner wraps to the last.
		if(counter <= 0) {
			counter = banners.Count-1;
			setLight();
			resetPosition();
			return;
		}
		iTween.MoveAdd(BANNER_LIST,iTween.Hash(
			"x",DISTANCE_WIDTH,
			"time",moveTime
			));
		counter--;
		setLight();
	}

	/// <summary>
	/// Shrinks the window over 0.1 s, destroys it when the tween ends, and tells the home view the
	/// window has closed.
	/// </summary>
	void actionBtnClose() {
		iTween.ScaleTo(gameObject,iTween.Hash(
			"scale",0,
			"time",0.1f
			));
		Destroy(gameObject,0.1f);
		_sc03HomeViewCtrl.closeNewsWindow();
	}

	void CloseWindow()
	{
		for (var i = 0; i < mBtnNewsItemList.Length; i++) {
			mBtnNewsItemList[i].GetComponent<BtnScrollCtrl>().enabled = true;
		}
		NEWS_ITEM_CAMERA.enabled = true;
	}
}
