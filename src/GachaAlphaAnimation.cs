/*
 * Pulses the alpha of a sprite, or of the object's material when there is no SpriteRenderer, up
 * and down forever at speed units per second.
 */
using UnityEngine;

public class GachaAlphaAnimation : MonoBehaviour {

	private SpriteRenderer _sprite;
	public float speed;
	private float timing;
	private bool alphaflg;
	private float alpha;
	public bool MaxSetFlg;
	public float maxAlpha;
	
	// Use this for initialization
	void Start () {
		alpha = 1.0f;
		if(MaxSetFlg){
			alpha = maxAlpha;
		}
		timing = 5.0f;
		alphaflg = true;
		_sprite = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if(alphaflg){
			alpha += Time.deltaTime*speed;
			// The rise stops at 1 or, when MaxSetFlg is set, at maxAlpha; for example, a maxAlpha
			// of 0.6 makes it pulse between 0 and about 0.6.
			if(alpha >= 1.0f ||(MaxSetFlg && alpha>=maxAlpha)){
				alphaflg = false;
			}
		}else{
			alpha -= Time.deltaTime*speed;
			if(alpha <= 0.0f){
				alphaflg = true;
			}
		}
		
		if(_sprite != null){
			_sprite.color = new Color(1.0f,1.0f,1.0f,alpha);
		}else{
			gameObject.renderer.material.color = new Color(1.0f,1.0f,1.0f,alpha);
		}
	}
}
