/*
 * A one-shot effect: for one second it scales the object up to 1.2 times on x and y while its
 * alpha drops to zero. Scale uses easeOutQuart and fade uses easeInQuart. When the second is over
 * the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class HeartAnimation : MonoBehaviour
{
		Vector3 mDefaultScale;
		float scaleValue = 1.2f;

		void Start ()
		{
				mDefaultScale = this.transform.localScale;
				StartCoroutine (recoverAnimation ());
		}

		IEnumerator recoverAnimation ()
		{
				float animationTime = 1.0f;

				iTween.ScaleTo (gameObject, iTween.Hash (
					"time", animationTime, "scale",
					new Vector3 (mDefaultScale.x * scaleValue, mDefaultScale.y * scaleValue, mDefaultScale.z), "easetype", iTween.EaseType.easeOutQuart));
				iTween.FadeTo (gameObject, iTween.Hash ("time", animationTime, "a", 0f, "easetype", iTween.EaseType.easeInQuart));

				yield return new WaitForSeconds (animationTime);
				Destroy (gameObject);
		}
}
