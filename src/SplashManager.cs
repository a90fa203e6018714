/*
 * Schedules playOneShot at 0.3 s and rogoDeleate at 2 s. rogoDeleate hides the logo, tweens star
 * to a fixed x over 0.9 s, then schedules startTitle 2 s later.
 */
using UnityEngine;

public class SplashManager : MonoBehaviour {

	public GameObject dalrimexLogo;
	public GameObject star;

	// Use this for initialization
	void Start () {
		Invoke ("playOneShot", 0.3f);

		Invoke ("rogoDeleate", 2.0f);
		
		
	}

	public void playOneShot()
	{
	}

	public void rogoDeleate(){

		dalrimexLogo.SetActive (false);
		iTween.MoveTo
			(
				star ,iTween.Hash("x",-1.648321f ,"time" ,0.9f,"easetype",iTween.EaseType.easeOutQuad));

		Invoke("startTitle",2f);
	}

	public void startTitle(){
	}
}
