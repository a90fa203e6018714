/*
 * Fades the alpha of a SpriteRenderer, a TextMesh or otherwise the renderer's material, keeping
 * the RGB captured in Start. Start chooses that target and must run before any blink. With
 * _AlphaFlash set, Update ramps alpha back and forth between _AlphaFrom and _AlphaTo. With
 * _BlinkOnce and isBlinking set, it runs one rise and fall, then clears isBlinking. Both ramps
 * move the shared mAlpha by _AlphaSpeed per frame, so their speed depends on the frame rate.
 */
using UnityEngine;

public class BlinkAction : MonoBehaviour
{
	public float _AlphaSpeed = 0.02f;
	public float _AlphaTo = 0.7254902f;
	public float _AlphaFrom;
	public bool _AlphaFlash;
	public bool _AlphaFadeIn;
	public bool _AlphaFadeOut;
	public bool _BlinkOnce;
	private SpriteType spriteType;
	private Color baseColor;
	private float mAlpha;
	private bool mFlgFlash = true;
	public bool isBlinking;
	private bool isDoneWithBlinking;
	private bool isFadingIn = true;



	void Start ()
	{
		
		if (gameObject.GetComponent<SpriteRenderer> () != null) {
			
			spriteType = SpriteType.SPRITE_RENDERER;
			baseColor = gameObject.GetComponent<SpriteRenderer> ().color;
			
		}else if (gameObject.GetComponent<TextMesh> () != null) {
			
			spriteType = SpriteType.TEXT_MESH;
			baseColor = gameObject.GetComponent<TextMesh> ().color;
			
		}else { // renderer
			spriteType = SpriteType.MATERIAL;
			baseColor = gameObject.renderer.material.color;
			
		}
	}



	void setColor (Color pColor)
	{

		switch (spriteType) {
			
		case SpriteType.SPRITE_RENDERER:
			gameObject.GetComponent<SpriteRenderer> ().color = pColor;
			break;
			
		case SpriteType.TEXT_MESH:
			gameObject.GetComponent<TextMesh> ().color = pColor;
			break;
			
		case SpriteType.MATERIAL:
			gameObject.renderer.material.color = pColor;
			break;
		default:
			gameObject.renderer.material.color = pColor;
			break;
		}
	}


   // 常時フェードの点滅を行う
	public void startBlink(){

		Color tColor = new Color(baseColor.r, baseColor.g, baseColor.b, _AlphaFrom);
		setColor(tColor);
		
		// The ramp restarts rising from 0. With the default _AlphaSpeed 0.02 and _AlphaTo about
		// 0.725, it reaches the top after 37 frames.
		mAlpha = 0;
		mFlgFlash = true;
		_AlphaFlash = true;
	}
    // 常時フェードの点滅を行う停止する
	public void stopBlink(){
		Color tColor = new Color(baseColor.r, baseColor.g, baseColor.b, _AlphaTo);
		setColor(tColor);
		
		
		_AlphaFlash = false;
	}
	
	void Update(){
		
		if(_AlphaFlash){
			// フェードイン、アウトを繰り返す
			Color tColor = getAlphaColor();
			setColor(tColor);
		}
		
		if(_BlinkOnce){
			// フェードイン、アウトを一度行う
			if(!isBlinking){
				return;
			}
			
			Color tColor = getBlinkAlphaColor();
			setColor(tColor);
			
		}

	}
	
	private Color getAlphaColor(){
		
		if(mFlgFlash){
			mAlpha += _AlphaSpeed;
			if(mAlpha >= _AlphaTo){
				mAlpha = _AlphaTo;
				
				// With _AlphaFadeIn set, the direction never flips here, so alpha holds at
				// _AlphaTo. _AlphaFadeOut holds it at _AlphaFrom in the same way.
				if(!_AlphaFadeIn){
					mFlgFlash = false;
				}
			}
		}else{
			mAlpha -= _AlphaSpeed;
			if(mAlpha <= _AlphaFrom){
				mAlpha = _AlphaFrom;
				if(!_AlphaFadeOut){
					mFlgFlash = true;
				}
			}
		}
		
		return  new Color(baseColor.r, baseColor.g, baseColor.b, mAlpha);
	}
	
	
	
	private void StartBlink(){
		isBlinking = true;
	}
	
	/// <summary>
	/// mAlpha rises until it reaches _AlphaTo and then falls. Once it drops to _AlphaFrom, mAlpha
	/// is set back to _AlphaTo and isFadingIn is re-armed, so the next blink starts from that
	/// value.
	/// </summary>
	private Color getBlinkAlphaColor(){
		// フェードイン、アウトを一度行う
		
		if(isFadingIn){
			mAlpha += _AlphaSpeed;
			if(mAlpha >= _AlphaTo){
				mAlpha = _AlphaTo;
				isFadingIn =false;
			}
		}else{
			mAlpha -= _AlphaSpeed;
			if(mAlpha <= _AlphaFrom){
				mAlpha = _AlphaTo;
				isBlinking = false;
				isFadingIn = true;
			}
		}
		
		return new Color(baseColor.r, baseColor.g, baseColor.b, mAlpha);
	}
	
	
	
	
	enum SpriteType {
		SPRITE_RENDERER = 0,
		TEXT_MESH,
		MATERIAL,
	}}
