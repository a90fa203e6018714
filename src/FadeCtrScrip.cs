/*
 * Fades a white sprite's alpha from nowAlpha toward TargetAlpha at Speed per second. Start picks
 * the direction, and it stops once the value passes the target. At that point CallBackObj, if set,
 * receives AlphaAnimationComplete with this object.
 */
using UnityEngine;

public class FadeCtrScrip : MonoBehaviour
{
	public float TargetAlpha;
	public float nowAlpha;
	public int AlphaType = -1;
	public float Speed;
	SpriteRenderer mSprite;
	public GameObject CallBackObj;
	
	void Start ()
	{
		if (mSprite == null) {
			mSprite = GetComponent<SpriteRenderer> ();
		}
		if (TargetAlpha > nowAlpha) {
			AlphaType = 0;
		} else {
			AlphaType = 1;	
		}
	}
	
	void Update ()
	{
		if (AlphaType == 0) {	
			nowAlpha += Time.deltaTime * Speed;
			if (nowAlpha > TargetAlpha) {
				if (CallBackObj != null) {
					CallBackObj.SendMessage ("AlphaAnimationComplete", gameObject);
				}
				AlphaType = -1;

			}
		} else if (AlphaType == 1) {
			nowAlpha -= Time.deltaTime * Speed;
			if (nowAlpha < TargetAlpha) {
				if (CallBackObj != null) {
					CallBackObj.SendMessage ("AlphaAnimationComplete", gameObject);
					// On fade-out, the object deactivates itself, but only when a callback object
					// is set.
					gameObject.SetActive (false);
				}
				AlphaType = -1;
			}

		}	
		if (mSprite != null) {
			mSprite.color = new Color (1, 1, 1, nowAlpha);
		}
	}
}
