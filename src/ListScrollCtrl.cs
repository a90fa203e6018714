/*
 * Scrolls this object sideways with iTween on flicks and leaves all other touch handling to
 * ViewTouchCtrl.
 */
using UnityEngine;

public class ListScrollCtrl : ViewTouchCtrl {

	// Use this for initialization
	public override void Start () {

		base.Start();

	}
	
	// Update is called once per frame
	public override void Update () {

		base.Update();

	}
	
	public override void FlickLeftGesture( Vector3 pPosition ){
		Debug.Log( "FlickLeftGesture" );
		
		// A left flick moves 2 units left over 0.4 s only while local x is at least -5, so from x
		// = -5 it reaches -7 and further left flicks stop. Right flicks likewise move only while x
		// is at most -1.
		if( this.gameObject.transform.localPosition.x >= -5f ){
			iTween.MoveBy(this.gameObject , iTween.Hash("x" , -2f , "time" , 0.4f , "easetype" , iTween.EaseType.easeOutQuad));
		}

	}
	



	public override void FlickRightGesture( Vector3 pPosition ){
		Debug.Log( "FlickRightGesture" );
		
		if( this.gameObject.transform.localPosition.x <= -1f ){
			iTween.MoveBy( this.gameObject , iTween.Hash("x" , 2f , "time" , 0.4f , "easetype" , iTween.EaseType.easeOutQuad));
		}


	}


}
