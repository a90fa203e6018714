/*
 * Puts sprites from _backgrounds on a set of sprite renderers, either a given sprite on the first
 * renderer or one indexed sprite on all of them. setObjectsToBackgroundSpriteRenderers can refill
 * the renderer array from the children of _backgroundGroup.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour {
	public GameObject _backgroundGroup;
	public Sprite[] _backgrounds;
	public SpriteRenderer[]	_backgroundSpriteRenderers;
	public int bgNumber = 3;


	public void setBackgroundSprite(Sprite pSprite)
	{
		_backgroundSpriteRenderers[0].sprite = pSprite;
	}
	private void setObjectsToBackgroundSpriteRenderers ()
	{
		int length = _backgroundGroup.transform.childCount;
		
		_backgroundSpriteRenderers = new SpriteRenderer[length];
		for (int i = 0; i < length; i++) {
			_backgroundSpriteRenderers [i] = _backgroundGroup.transform.GetChild (i).GetComponent<SpriteRenderer> ();
		}
	}

	public void setBackground (int pSpriteNumber = 0)
	{
		int num = pSpriteNumber;

		// An index past the end falls back to the last sprite; with 4 backgrounds, 6 becomes 3.
		// Only the upper bound is checked.
		if (num >= _backgrounds.Length) {
			num = _backgrounds.Length -1;		//範囲外ならエラー回避のために最終番号のスプライトを
		}

		for (int i = 0; i < _backgroundSpriteRenderers.Length; i++) {
			_backgroundSpriteRenderers [i].sprite = _backgrounds [num];
		}
	}
}
