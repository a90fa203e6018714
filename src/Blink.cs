/*
 * Makes the attached object flash between gray and white, toggled by left clicks, and each click
 * that turns flashing on also spawns a copy of pnl that plays a magic-circle effect. One endless
 * coroutine, started in Start, checks isBlinking each pass, while Update flips that flag on click,
 * so the loop idles rather than stops.
 */
using UnityEngine;
using System.Collections;

public class Blink : MonoBehaviour
{
	private bool isBlinking;
	public GameObject pnl;
	public float blinkTime = 0.6f;

	void Start ()
	{
		// 点滅動作を開始. 
		StartCoroutine (BlinkAnimation());
	}

	void Update ()
	{
		// クリックされたら魔法陣出現. 
		if(Input.GetMouseButtonDown(0)){
			// A click while flashing only turns it off, and a gray/white cycle already under way
			// still finishes its remaining steps before the loop sees the flag.
			if(isBlinking) {
				isBlinking = false;
			}else{
				StartCoroutine(MahoujinAnimation());
				isBlinking = true;
			}
		}
	}

	/// <summary>
	/// テキストを点滅させる
	/// </summary>
	private IEnumerator BlinkAnimation()
	{

		while (true) {
			if(isBlinking) {
				// blinkTime秒かけて、グレーに変化する
				iTween.ColorTo(gameObject, iTween.Hash("color", Color.gray, "time", blinkTime));
				yield return new WaitForSeconds(blinkTime);

				// blinkTime秒かけて、白に変化する
				iTween.ColorTo(gameObject, iTween.Hash("color", Color.white, "time", blinkTime));
				yield return new WaitForSeconds(blinkTime);
			}else{
				// Waits one frame so the endless loop does not freeze the game while idle.
				yield return 0;
			}
		}

	}
	
	/// <summary>
	/// 魔法陣の出現.
	/// </summary>
	/// <returns>The animation.</returns>
	private IEnumerator MahoujinAnimation()
	{	
		float circleTime = 0.3f;
		iTween.EaseType eType = iTween.EaseType.easeInOutExpo;

		// 魔法陣の生成.
		GameObject circle = (GameObject)Instantiate(pnl, pnl.transform.position, pnl.transform.rotation);
		// 魔法陣の画像の読み込みと変更. 
		circle.renderer.material.mainTexture = (Texture2D)Resources.Load("magic_circle", typeof(Texture2D));
		// 魔法陣の透明度の変更.
		Color col = circle.renderer.material.color;
		// Starts fully transparent so the fade to 0.5 alpha rises from zero.
		circle.renderer.material.color = new Color(col.r, col.g, col.b, 0);

		// 魔法陣の半透明化とサイズの拡大. 
		iTween.FadeTo(circle, iTween.Hash("alpha", 1.0f/2.0f, "time", circleTime, "easetype", eType));
		iTween.ScaleTo(circle, iTween.Hash("x", 0.7f, "y", 0.7f, "time", circleTime, "easetype", eType));

		yield return new WaitForSeconds(circleTime);

		// 魔法陣の回転. 
		iTween.RotateTo(circle, iTween.Hash("z", 180, "time", circleTime, "easetype", eType));

		yield return new WaitForSeconds(circleTime);
		
		// 魔法陣の透明化とサイズの拡大後削除. 
		iTween.FadeTo(circle, iTween.Hash("alpha", 0, "time", circleTime, "easetype", eType));
		iTween.ScaleTo(circle, iTween.Hash("x", 3.0f, "y", 3.0f, "time", circleTime, "easetype", eType));

		// The copy lives three steps of 0.3 s, about 0.9 s, before it is destroyed.
		yield return new WaitForSeconds(circleTime);
		Destroy (circle);
		Resources.UnloadUnusedAssets();
	}

}
