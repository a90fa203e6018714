/*
 * Plays a staggered slide-and-fade entrance for a set of objects and sends its buttons' events to
 * the parent object; the same objects can later slide back out.
 */
using MiniJSON;
using UnityEngine;

public class AgeButton : MonoBehaviour {	
	public GameObject[] _fadeInRight;
	public TouchUpCtrl[] _ButtonObj;
	// Use this for initialization
	void Start () {
		// Every button reports to this object's parent, so the parent must handle the buttons'
		// messages.
		for(int i=0;i<_ButtonObj.Length;i++){
			_ButtonObj[i]._RecvObject = transform.parent.gameObject;
		}
		fadeInView ();
	}
	
	public void fadeInView(){
		for (int i=0; i<_fadeInRight.Length; i++) {
			// Each object slides in from x = 13 over 0.4 s and starts 0.1 s after the one before
			// it; the third object (i = 2), for example, waits 0.2 s.
			iTween.MoveFrom (_fadeInRight [i], iTween.Hash (new object[] {
				"x",13.0f,
				"time", 0.4f,
				"delay", 0.1f*i,
				"easetype", iTween.EaseType.easeOutQuad
			}));
			iTween.FadeFrom(_fadeInRight[i],0,0.2f);
		}
	}
	
	public void fadeOutView(){
		for (int i=0; i<_fadeInRight.Length; i++) {
			iTween.MoveTo (_fadeInRight [i], iTween.Hash (new object[] {
				"x",13.0f,
				"time", 0.4f,
				"delay", 0.1f*i,
				"easetype", iTween.EaseType.easeOutQuad
			}));
			iTween.FadeTo(_fadeInRight[i],0,0.2f);
		}
	}
}
