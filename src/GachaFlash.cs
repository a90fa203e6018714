/*
 * Grows three lights to double scale, each starting 0.2s after the last, while fading them out in
 * turn, then deactivates its own object when the last scale tween ends. Because the effect starts
 * in Awake, re-enabling the object does not replay it.
 */
using UnityEngine;

public class GachaFlash : MonoBehaviour {
	public GameObject Light1;
	public GameObject Light2;
	public GameObject Light3;
	
	private SpriteRenderer _spriteLight1;
	private SpriteRenderer _spriteLight2;
	private SpriteRenderer _spriteLight3;
	
	void Awake(){
		_spriteLight1 = Light1.GetComponent<SpriteRenderer>();
		_spriteLight2 = Light2.GetComponent<SpriteRenderer>();
		_spriteLight3 = Light3.GetComponent<SpriteRenderer>();
		Light1.transform.localScale = new Vector3(0.0f,0.0f,1.0f);
		Light2.transform.localScale = new Vector3(0.0f,0.0f,1.0f);
		Light3.transform.localScale = new Vector3(0.0f,0.0f,1.0f);
		// One value tween from 3 to 0 over 1s drives all three alphas with offsets. Light1 uses
		// value-2, so it reaches 0 first, once the value is 2; Light2 reaches 0 at a value of 1,
		// and Light3 at 0.
		iTween.ValueTo(gameObject,iTween.Hash("from",3,"to",0,"time",1,"onupdate","LightAlpha"));
		iTween.ScaleTo(Light1,iTween.Hash("x",2,"y",2,"time",1.0f));
		iTween.ScaleTo(Light2,iTween.Hash("x",2,"y",2,"time",1.0f,"delay",0.2f));
		iTween.ScaleTo(Light3,iTween.Hash("x",2,"y",2,"time",1.0f,"delay",0.4f,"oncomplete","endLightEfect","oncompletetarget",gameObject));
	}
	
	
	private void endLightEfect(){
		this.gameObject.SetActive(false);
	}
	
	private void LightAlpha(float value){
		_spriteLight1.color = new Color(1.0f,1.0f,1.0f,value-2);
		_spriteLight2.color = new Color(1.0f,1.0f,1.0f,value-1);
		_spriteLight3.color = new Color(1.0f,1.0f,1.0f,value);	
	}
	
	void Update () {
	}
}
