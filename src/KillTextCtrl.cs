/*
 * Shows a kill banner: the text picks one of three sprites, the banner pops up and rises, begins
 * shrinking back, and is destroyed 0.61 s after it appears.
 */
using UnityEngine;
using System.Collections;

public class KillTextCtrl : MonoBehaviour
{
	public void setText(string pText)
	{
		
		if (pText == "ComboKILL")
		{
			GetComponent<SpriteRenderer>().sprite = _KillSprites[0];
		}
		else if (pText == "ColorKILL")
		{
			GetComponent<SpriteRenderer>().sprite = _KillSprites[1];
		}
		else
		{
			// Any other text uses the third sprite, so _KillSprites needs at least three entries.
			GetComponent<SpriteRenderer>().sprite = _KillSprites[2];
		}
		

		iTween.ScaleTo(gameObject, iTween.Hash("x", 4f, "y", 4f, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveBy(gameObject, iTween.Hash("y", 2, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad));
		
		// The shrink starts at 0.21 s and lasts 1 s, but the object is destroyed at 0.61 s, about
		// 0.4 s into the shrink.
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 1f, "delay", 0.21f, "easetype", iTween.EaseType.easeOutQuad));
		
		StartCoroutine("removeSelf");
	}
	
	public IEnumerator removeSelf()
	{
		yield return new WaitForSeconds(0.61f);
		Destroy (gameObject);
	}

	public  Sprite[] _KillSprites;

}
