/*
 * Removes a hit effect one second after it spawns and stops its iTween animations.
 */
using UnityEngine;

public class FrameHitFx : MonoBehaviour {
	
	private float timeToDead = 1.0f;

	void Start () {
		Destroy(this.gameObject,timeToDead);	
	}
	
	void OnDestroy()
	{
		iTween.Stop(this.gameObject);
	}

}
