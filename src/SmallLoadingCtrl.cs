/*
 * Shows and hides a small loading indicator made of a blinking text, a loading animation and a
 * half-transparent background. startBlinkAction turns on blinking, activates and fades in the
 * animation, and fades the background alpha from 0 to 0.5. stopBlinkAction fades the text and
 * animation out and fades the background back to 0, deactivating it when that tween completes.
 */
using UnityEngine;

public class SmallLoadingCtrl : MonoBehaviour
{
	
	public BlinkAction _text;
	public BlinkAction _cylinder;
	public GameObject _loadingAnimation;
	public bool isLoading = false;
	
	public GameObject bg;
	private SpriteRenderer bgRenderer;
	
	private float fadeTime = 0.4f;

	// Use this for initialization
	void Start ()
	{
		SetTransparent (_text);
		
		_loadingAnimation.SetActive (false);
		bg.SetActive (false);
	}
	
	private void showLoading(){

		iTween.FadeTo(_loadingAnimation,1, fadeTime);
	}
	
	private void hideLoading(){
		iTween.FadeTo(_loadingAnimation, 0, fadeTime);
	}
	
	/// <summary>
	/// Sets alpha 0 on the first of SpriteRenderer, TextMesh or the renderer's material that the
	/// object has.
	/// </summary>
	private void SetTransparent (BlinkAction blinkObj)
	{
		Color metColor;
		if (blinkObj.gameObject.GetComponent<SpriteRenderer> () != null) {
			metColor = blinkObj.gameObject.GetComponent<SpriteRenderer> ().color;
			metColor.a = 0;
			blinkObj.gameObject.GetComponent<SpriteRenderer> ().color = metColor;
		} else if (blinkObj.gameObject.GetComponent<TextMesh> () != null) {
			metColor = blinkObj.gameObject.GetComponent<TextMesh> ().color;
			metColor.a = 0;
			blinkObj.gameObject.GetComponent<TextMesh> ().color = metColor;
		} else {
			metColor = blinkObj.gameObject.renderer.material.color;
			metColor.a = 0;
			blinkObj.gameObject.renderer.material.color = metColor;
		}
	}

	private void flash(bool flg)
	{		
		_text._AlphaFlash = flg;
	}
	
	private void fadeOut(bool flg)
	{			
		_text._AlphaFadeOut = flg;
	}

	public void startBlinkAction(){
		flash (true);
		
		fadeOut(false);
		
		_loadingAnimation.SetActive(true);
		showLoading();

		bg.SetActive (true);
		// ignoretimescale keeps the fade running even when the game's time scale is 0.
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", 0.5f, "time", 0.2f, "onupdate", "bgColor", "ignoretimescale", true));
	}
	public void stopBlinkAction(){

		fadeOut (true);
		hideLoading();

		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0.5f, "to", 0, "oncomplete","setBgFalse", "time", 0.2f, "onupdate", "bgColor", "ignoretimescale", true));
	}

	/// <summary>
	/// Called by iTween on each update with the tweened value as the new alpha; the renderer is
	/// looked up on first use.
	/// </summary>
	private void bgColor (float value)
	{
		if (bgRenderer == null) {
			bgRenderer = bg.GetComponent<SpriteRenderer>();
		}
		bgRenderer.color = new Color(bgRenderer.color.r, bgRenderer.color.g, bgRenderer.color.b, value);
	}

	private void setBgFalse(){
		bg.SetActive (false);
	}
	
	
}
