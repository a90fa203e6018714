/*
 * Plays once from Start: spiralingArrow turns to a z rotation of -180 degrees at a linear rate. At
 * the same time this object grows to 1.2 times its x and y scale and fades to transparent. All
 * three run for one second, and then the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class ReloadIconAnimation : MonoBehaviour
{
		public GameObject spiralingArrow;
		Vector3 mDefaultScale;
		float scaleValue = 1.2f;
	
		void Start ()
		{
				mDefaultScale = this.transform.localScale;
				StartCoroutine (reloadAnimation ());
		}
	
		IEnumerator reloadAnimation ()
		{
				float animationTime = 1.0f;
		
				iTween.RotateTo (spiralingArrow, iTween.Hash (
					"time", animationTime, "z", -180, "easetype", iTween.EaseType.linear));
				iTween.ScaleTo (gameObject, iTween.Hash (
					"time", animationTime, "scale",
					new Vector3 (mDefaultScale.x * scaleValue, mDefaultScale.y * scaleValue, mDefaultScale.z), "easetype", iTween.EaseType.easeOutQuart));
				iTween.FadeTo (gameObject, iTween.Hash ("time", animationTime, "a", 0f, "easetype", iTween.EaseType.easeInQuart));
		
				yield return new WaitForSeconds (animationTime);
				Destroy (gameObject);
		}
}
