/*
 * Fills one news button or banner from a TNews record. setNewsItem clears setFlg, then writes the
 * date and title when both labels are wired, and shows the banner when a sprite renderer is wired.
 * Banner sprites are cached in GameCtrl by news id. On a cache miss, a coroutine downloads the
 * image, and the static loadObj makes each instance wait its turn so only one download runs at a
 * time.
 */
using UnityEngine;
using System.Collections;

public class BtnNewsItemCtrl : MonoBehaviour {
	public TNews mNews;
	public SpriteRenderer BANNER_SPRITE;
	public TextMesh LBL_DATE;
	public TextMesh LBL_TITLE;
	public bool setFlg = false;

	public static GameObject loadObj;


	public void setNewsItem(TNews pNews) {
		setFlg = false;
		mNews = pNews;
		if(LBL_DATE != null && LBL_TITLE != null) {
			setText();
		}
		
		if(BANNER_SPRITE != null) {
			setBannerSprite();
		}
	}

	private void setText() {
		if(mNews.created != null) {
			// created is parsed with the current culture, and month and day are not zero-padded,
			// so month 3 and day 5 print as -3-5 rather than -03-05.
			System.DateTime pDate = System.DateTime.Parse(mNews.created);

			string pDateStr = pDate.Year + "-" + pDate.Month + "-" + pDate.Day;
			LBL_DATE.text = pDateStr;
		} else {
			LBL_DATE.text = System.DateTime.Now.ToString("yyyy-MM-dd");
		}

        setFlg = true;
		LBL_TITLE.text = mNews.title;
	}

	private void setBannerSprite() {

		if(GameCtrl.GetInstance().getBannerImage(mNews.id) == null) {
			StartCoroutine(getBannerImageFromWeb(BANNER_SPRITE));
		} else {
			BANNER_SPRITE.sprite = GameCtrl.GetInstance().getBannerImage(mNews.id);
		}
	}

	private IEnumerator getBannerImageFromWeb(SpriteRenderer pSprite) {
		// Waits one frame at a time until whichever instance holds loadObj clears it at the end of
		// its download.
		while(loadObj != null) {
			yield return null;
		}
		loadObj = gameObject;
		string url = "http://banner-assets.example/game/banner/"+mNews.bannerPath;
		using(var www = new WWW(url)) {
			yield return www;
			if (www.error == null) {
				Texture2D tex = www.texture;
				// The texture goes through a string before it becomes a sprite, and the sprite is
				// stored in the GameCtrl cache before being read back into the renderer.
				string str = ConvertImg.convTex2DToStr(tex);
				GameCtrl.GetInstance().setBannerImage(ConvertImg.convStrToSprite(str),mNews.id);
				pSprite.sprite = GameCtrl.GetInstance().getBannerImage(mNews.id);
			}else{
				Debug.Log(www.error);
			}
			www.Dispose();
		}
		loadObj = null;
        setFlg = true;
	}
}
