/*
 * Plays a timed battle intro from Start. After 1.2 s the white line appears and the top and bottom
 * bars snap inward. At 2.0 s both slide off screen over 1.5 s, and at 2.5 s LightObj is switched
 * on.
 */
using UnityEngine;
using System.Collections;

public class battleStartAnimation : MonoBehaviour {

	public GameObject top;
	public GameObject bottom;
	public GameObject circle;

	private SpriteRenderer _top;
	private SpriteRenderer _bottom;

	public GameObject LightObj;
	public GameObject Obj;
	public GameObject whiteline;

	private float startTime = 2.0f;
	private float endtime = 2.0f;

	// Use this for initialization
	void Start () 
	{
		// whitelineを非表示する
		whiteline.SetActive(false);

		// 上下のRectを隠すため
		_top = top.GetComponent<SpriteRenderer>();
		_bottom = bottom.GetComponent<SpriteRenderer>();

		// 動く
		StartCoroutine("animation");
	}

	/// <summary>
	/// Started by its name string, so renaming this method stops the animation; MoveBy is relative,
	/// so the top bar ends 16 units right of its start and the bottom bar 18 units left.
	/// </summary>
	private IEnumerator animation(){
		// 動き始める
		yield return new WaitForSeconds(1.2f);
		// 最初をWhiteに
		whiteline.SetActive(true);
		// 中央に
		iTween.MoveBy(top,iTween.Hash("x",2.5f,"time",0.05f,"easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveBy(bottom,iTween.Hash("x",-4.5f,"time",0.05f,"easetype", iTween.EaseType.easeOutQuad));
		
		// しばし静止
		yield return new WaitForSeconds(startTime - 1.2f);
				
		// 画面外に再度動く
		iTween.MoveBy(top,iTween.Hash("x",13.5f,"time",1.5f,"delay",0.1f,"easetype",iTween.EaseType.easeOutQuad));
		iTween.MoveBy(bottom,iTween.Hash("x",-13.5f,"time",1.5f ,"delay",0.1f,"easetype", iTween.EaseType.easeOutQuad));
			
		// 少し待つ
		yield return new WaitForSeconds(0.5f);
		LightObj.SetActive(true);
		// 少し待つ
		yield return new WaitForSeconds(endtime);
	}
}
