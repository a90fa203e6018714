/*
 * Pop-up animation: on each enable, the object jumps to positon, collapses to zero width and
 * height, and grows its local x and y scale back to scale over 0.2 seconds with iTween, ignoring
 * time scale. scale and positon then reset to 1 and the origin, so callers set them before each
 * enable.
 */
using UnityEngine;
using System.Collections;

/**
 * ﾎﾟｯﾌﾟｱｯﾌﾟのｱﾆﾒｰｼｮﾝｺﾝﾎﾟｰﾈﾝﾄ
 */
public class AlertWindowView : MonoBehaviour {
    public float scale = 1;
    bool scaleComp;
    public Vector3 positon = new Vector3(0, 0, 0);
    void OnEnable() {
		//位置は表示してすぐに戻す。
		gameObject.transform.localPosition = positon;
        scaleComp = false;
        gameObject.transform.localScale = new Vector3(0, 0, 1);
	    StartCoroutine(MoveStart());
        scale = 1;
        positon = new Vector3(0, 0, 0);
	}
	IEnumerator MoveStart ()
	{
		iTween miTween = gameObject.GetComponent<iTween> ();
		float targetScale = scale;
		iTween.Stop (gameObject);
		// Waits until the stopped tween component is destroyed, so the new ScaleTo does not
		// overlap it.
		while (miTween != null) {
			yield return null;	
		}
		iTween.ScaleTo (gameObject, iTween.Hash ("time", 0.2f
	                        , "x", targetScale
	                        , "y", targetScale
	                        , "islocal", true
    	                    , "ignoretimescale", true
	                        , "oncomplete", "scaleChangeComp"
	                        ));
    }
    /// <summary>
    /// ﾎﾟｯﾌﾟｱｯﾌﾟ表示完了のコールバック関数
    /// </summary>
    void scaleChangeComp() {
        scaleComp = true;
    }
}
