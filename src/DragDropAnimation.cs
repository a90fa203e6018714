/*
 * Puts the object at pFrom, then has iTween move it to pTo over pMoveTime after pDelayTime,
 * repeating from the start in a loop.
 */
using UnityEngine;

public class DragDropAnimation : MonoBehaviour {
	public DragDropAnimation() {}
	
	public void ddAnimation(float pMoveTime, float pDelayTime, Vector3 pFrom, Vector3 pTo, iTween.EaseType pEaseType = iTween.EaseType.easeOutCubic) {
		transform.gameObject.transform.position = pFrom;
		
		iTween.MoveTo(gameObject, iTween.Hash("time", pMoveTime, "delay", pDelayTime, "position", pTo, "loopType", iTween.LoopType.loop, "easetype", pEaseType));
	}
}
