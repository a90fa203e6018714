/*
 * Runs once when started: over one second it grows the object to 1.2 times its x and y scale with
 * easeOutQuart and fades alpha to zero with easeInQuart. After that second it destroys the object.
 * The z scale is left as it was.
 */
using UnityEngine;
using System.Collections;

public class DokuroAnimation : MonoBehaviour
{
		Vector3 mDefaultScale;
		float scaleValue = 1.2f;

		void Start ()
		{
				mDefaultScale = this.transform.localScale;
				StartCoroutine (damageAnimation ());
		}

		IEnumerator damageAnimation ()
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
