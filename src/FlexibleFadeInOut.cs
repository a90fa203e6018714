/*
 * Fades every child lane of this object as the team moves left and right. In one mode the opacity
 * follows how far the movement axis is pushed. In the other mode the lanes hide while moving and
 * blink once after the team stops. The lanes are collected once in Start, so children added later
 * are not faded.
 */
using UnityEngine;
using System.Collections;

public class FlexibleFadeInOut : MonoBehaviour
{
	public BattleGameCtrl _battleGameCtrl;
	public GameObject[] lanes;
	public float fadeTime = 0.2f;
	public bool isVisibleWhenMoving = false;
	float alphaFix = 0.5f;
	float alphaMax = 0.5f;
	float axisValueBefore;
	
	bool isPlaying = false;

	void Start ()
	{
		if (_battleGameCtrl == null)
		{
			// When no reference is assigned, it falls back to the object named "_GameCtrl".
			_battleGameCtrl = GameObject.Find("_GameCtrl").GetComponent<BattleGameCtrl>();
		}
		getLanes();
	}
	
	void getLanes()
	{
		int childSize = this.transform.childCount;
		lanes = new GameObject[childSize];
		for (int i = 0; i < childSize; i++)
		{
			lanes[i] = transform.GetChild(i).gameObject;
		}
	}
	
	void Update ()
	{
		if (lanes.Length <= 0)
		{
			return;
		}
		if (isVisibleWhenMoving)
		{
			showWhenMoving();
		}
		else
		{
			showWhenStopping();
		}
	}
	
	void showWhenMoving()
	{
		// Opacity is proportional to the axis value: an axis value of ±1 gives alpha 0.5, and 0
		// gives 0.
		float alpha = Mathf.Abs(_battleGameCtrl._teamGirlsCtrl.axisValue) * alphaFix;
		for (int i = 0; i < lanes.Length; i++)
		{
			iTween.FadeUpdate(lanes[i], alpha, fadeTime);
		}
		
	}
	
	void showWhenStopping()
	{
		// Any movement stops a running blink and fades all lanes out.
		if (_battleGameCtrl._teamGirlsCtrl.axisValue != 0)
		{
			if (isPlaying)
			{
				StopCoroutine("BlinkAnimation");
				isPlaying = false;		
			}
			for (int i = 0; i < lanes.Length; i++)
			{
				iTween.FadeUpdate(lanes[i], iTween.Hash("a", 0, "time", fadeTime));
			}
		}
		else if (!isPlaying)
		{
			StartCoroutine("BlinkAnimation");
			isPlaying = true;
		}
	}
	
	/// <summary>
	/// Fades the lanes up to alphaMax, waits one fade time, then fades them back to 0.
	/// </summary>
	IEnumerator BlinkAnimation()
	{
		for (int i = 0; i < lanes.Length; i++)
		{
			iTween.FadeTo(lanes[i], iTween.Hash("a", alphaMax, "time", fadeTime));
		}
		yield return new WaitForSeconds(fadeTime);
		
		for (int i = 0; i < lanes.Length; i++)
		{
			iTween.FadeTo(lanes[i], iTween.Hash("a", 0, "time", fadeTime));
		}
	}
}
