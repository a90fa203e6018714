/*
 * Plays a fever cut-in: a white flash, background pieces that slide in from alternating sides,
 * then a second flash that hides the cut-in and brings the slot buttons back. Start records each
 * piece's resting position and an offset starting point, so startFeverCutin only works after Start
 * has run. The sequence slows Time.timeScale to 0.1 and scales some durations to match, then
 * restores normal speed at the very end.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class FeverCutin : MonoBehaviour {

	public GameObject _cutInObj;
	public GameObject[] _girlObj;
	public GameObject[] _fever_bgObj;
	public SpriteRenderer _whiteSprite;
	public GameObject _BtnSlotGroup;
	/// <summary>
	/// Overwritten in Start from the pieces' current local positions, so values set in the
	/// inspector are replaced.
	/// </summary>
	public Vector3[] setPosition;
	public Vector3[] startPosition;


	float flashTime;
	float inTime;
	float timingTime;
	float inbeforeTime;
	float delay;
	float outTime;
	float timeScale;

	void Start()
	{
		setPosition = new Vector3[_fever_bgObj.Length];
		startPosition =  new Vector3[_fever_bgObj.Length];
		for(int i = 0; i<_fever_bgObj.Length;i++){
			setPosition[i] = _fever_bgObj[i].transform.localPosition;
			// Even pieces start 35 units below their rest position, and odd pieces start 35 units
			// above it.
			if(i%2==0){
				startPosition[i] = setPosition[i] - new Vector3(0f, 35f, 0f);
			}else{
				startPosition[i] = setPosition[i] - new Vector3(0f, -35f, 0f);
			}
			cutInReset(_fever_bgObj[i], startPosition[i]);
		}
		_cutInObj.SetActive(false);

	}

	public void startFeverCutin(){
	
		StartCoroutine(startCutin());
	}

    IEnumerator startCutin()
    {
		flashTime = 1f;
		inTime = 0.4f;
		delay = 0f;
		inbeforeTime = 0.05f;
		timingTime = 0.01f;
		// With exactly two pieces, the stagger between them grows from 0.01 to 0.03.
		if(_fever_bgObj.Length == 2){
			timingTime = 0.03f;
		}
		outTime = 0.3f;
		timeScale = 0.1f;

		// This slows the whole game, not just the cut-in, until the last step of the coroutine
		// sets it back to 1.
		Time.timeScale = timeScale;

		// flashTime 1 becomes 0.1. WaitForSeconds counts scaled time, so at scale 0.1 this still
		// lasts about one real second. inbeforeTime and timingTime are not scaled.
		flashTime *= timeScale;
		inTime *= timeScale;
		delay *= timeScale;
		outTime *= timeScale;


		_whiteSprite.color = Color.white;
		iTween.ValueTo(gameObject, iTween.Hash ("from", 1, "to", 0, "time", flashTime,
		                                        "onupdate", "ChangeAlpha"));
		_BtnSlotGroup.SetActive(false);
		_cutInObj.gameObject.SetActive(true);

		for(int i = 0; i<_fever_bgObj.Length;i++){
			cutInReset(_fever_bgObj[i],startPosition[i]);
		}
		// The pieces start moving halfway through the flash fade.
		yield return new WaitForSeconds(flashTime/2);

		for(int i = 0; i<_fever_bgObj.Length;i++){
			// The sign flips per piece so that each piece overshoots toward its own starting side.
			if(i%2==0){
				cutInIn(_fever_bgObj[i],setPosition[i], inTime, 1f);
			}else{
				cutInIn(_fever_bgObj[i],setPosition[i], inTime, -1f);
			}
			yield return new WaitForSeconds(timingTime);
		}
		// Example with two pieces: 0.04 + 0 + 0.03×2 + 0.05 = 0.15 scaled seconds.
		yield return new WaitForSeconds(inTime+delay+timingTime*_fever_bgObj.Length + inbeforeTime);
		
		// White fades back in to cover the moment the cut-in is hidden and the buttons return,
		// then it fades out again.
		iTween.ValueTo(gameObject, iTween.Hash ("from", 0, "to", 1, "time", outTime,
		                                          "onupdate", "ChangeAlpha"));
		yield return new WaitForSeconds(outTime);

		_cutInObj.SetActive(false);
		_BtnSlotGroup.SetActive(true);
		iTween.ValueTo(gameObject, iTween.Hash ("from", 1, "to", 0, "time", outTime,
		                                        "onupdate", "ChangeAlpha"));
		yield return new WaitForSeconds(outTime);

		Time.timeScale = 1f;
		yield return null;
		
    }

	void ChangeAlpha(float value) {
		_whiteSprite.color = new Color(1, 1, 1, value);
	}

	void cutInReset(GameObject pObj, Vector3 startPosition){
		pObj.transform.localPosition = startPosition;
	}

	/// <summary>
	/// The first tween eases out to half a unit short of pPosition, shifted by -move×0.5 on y. The
	/// second tween starts after that one ends and moves linearly onto pPosition over inbeforeTime.
	/// </summary>
	void cutInIn(GameObject pObj, Vector3 pPosition, float pTime, float move){
		iTween.MoveTo(pObj, iTween.Hash("position", pPosition+new Vector3(0f, -move*0.5f, 0f), "time",pTime,
		                                          "delay",delay,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
		iTween.MoveTo(pObj, iTween.Hash("position", pPosition, "time",inbeforeTime,
		                                "delay",delay+pTime,"islocal",true,"easetype",iTween.EaseType.linear));
	}
	
}
