/*
 * Plays the union effect once, as soon as the object starts. Start takes the egg effect renderers,
 * parents them to this object and starts nine alpha tweens, whose onupdate callbacks ValueChange1
 * to ValueChange9 each set one renderer's alpha. It also spawns one copy each of the O and X flash
 * objects, then scales, rotates and fades them. When the X flash's fade ends, deleteEffect
 * destroys the egg effect objects.
 */
using UnityEngine;

public class UnionEffect : MonoBehaviour {

	public GameObject[] _eggEffect;

	public GameObject _flashX;
	public GameObject _flashO;

	SpriteRenderer[] mEffectSpriteRender;

	// Use this for initialization
	void Start () {
		// Nine slots, one per ValueChange callback. Each callback reads its own slot directly, so
		// every tween needs a filled slot to find a renderer.
		mEffectSpriteRender = new SpriteRenderer[9];
		effectCreate ();
	}
	 
	// Update is called once per frame
	void Update () {
	}

	//エフェクトセットメソッド
	void effectCreate(){
		for (int i = 0; i < _eggEffect.Length; i++) {
			mEffectSpriteRender [i] = _eggEffect [i].GetComponent<SpriteRenderer> ();
			mEffectSpriteRender [i].transform.parent = transform;
		}
		effectAction ();
	}

	//エフェクトクリエイトメソッド
	void effectAction(){

		// The fade-ins are staggered. Renderers 0 to 2 start at once, 3 to 6 after 0.2 s, and 7
		// and 8 after 0.4 s, each over 0.8 s. The last two stop at alpha 0.7 instead of 1.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.8f, "onupdate", "ValueChange1",
		                                       "easetype", iTween.EaseType.easeOutQuad));
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.8f, "onupdate", "ValueChange2",
		                                       "easetype", iTween.EaseType.easeOutQuad));
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.8f, "onupdate", "ValueChange3",
		                                       "easetype", iTween.EaseType.easeOutQuad));
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.8f, "delay", 0.2, "onupdate", "ValueChange4",
		                                       "easetype", iTween.EaseType.easeOutQuad));
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.8f, "delay", 0.2, "onupdate", "ValueChange5",
		                                       "easetype", iTween.EaseType.easeOutQuad));
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.8f, "delay", 0.2, "onupdate", "ValueChange6",
		                                       "easetype", iTween.EaseType.easeOutQuad));
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.8f, "delay", 0.2, "onupdate", "ValueChange7",
		                                       "easetype", iTween.EaseType.easeOutQuad));
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 0.7, "time", 0.8f, "delay", 0.4, "onupdate", "ValueChange8",
		                                       "easetype", iTween.EaseType.easeOutQuad));
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 0.7, "time", 0.8f, "delay", 0.4, "onupdate", "ValueChange9",
		                                       "easetype", iTween.EaseType.easeOutQuad));

		// The O flash is tweened to twice its size over 1.3 s. From 1.1 s it scales to 85 and
		// turns to z 335 over 0.5 s, and from 2.2 s it fades out over 0.9 s.
		GameObject flashOClone = Instantiate (_flashO, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		flashOClone.transform.parent = transform;

		iTween.ScaleTo(flashOClone, iTween.Hash("x", 2f, "y", 2f, "time", 1.3f, "easetype", iTween.EaseType.linear));
		iTween.ColorTo(flashOClone, iTween.Hash("a", 1.000f, "time", 1.3, "easetype", iTween.EaseType.linear));

		iTween.ScaleTo(flashOClone, iTween.Hash("x", 85f, "y", 85f, "time", 0.5f, "delay", 1.1, "easetype", iTween.EaseType.easeInPower));
		iTween.RotateTo(flashOClone, iTween.Hash("z", 335.0f, "time", 0.5f, "delay", 1.1, "easetype", iTween.EaseType.easeInPower));

		// The X flash scales to 20 and turns to z 335 over 1.1 s, starting at 0.3 s. It then fades
		// out in 0.1 s from 2.0 s, and that fade's completion calls deleteEffect on this object.
		GameObject flashXClone = Instantiate (_flashX, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		flashXClone.transform.parent = transform;
		iTween.ScaleTo (flashXClone,iTween.Hash("x", 20f, "y", 20f, "time", 1.1f, "delay", 0.3, "easetype", iTween.EaseType.easeInPower));
		iTween.RotateTo (flashXClone,iTween.Hash("z", 335f, "time", 1.1f, "delay", 0.3, "easetype", iTween.EaseType.easeInPower));

		iTween.ColorTo (flashOClone, iTween.Hash("a", 0.000f, "time", 0.9f, "delay", 2.2, "easetype", iTween.EaseType.linear));
		
		iTween.ColorTo (flashXClone, iTween.Hash("a", 0.000f, "time", 0.1f, "delay", 2.0, "easetype", iTween.EaseType.linear,
		                                         "oncompletetarget", gameObject, "oncomplete", "deleteEffect"));
	}

	/// <summary>
	/// Uses the tweened value as the alpha of renderer 0 over white; the other eight callbacks do
	/// the same for their own slot.
	/// </summary>
	void ValueChange1(float value){
		mEffectSpriteRender[0].color = new Color(1f,1f,1f,value);
	}

	void ValueChange2(float value){
		mEffectSpriteRender[1].color = new Color(1f,1f,1f,value);
	}

	void ValueChange3(float value){
		mEffectSpriteRender[2].color = new Color(1f,1f,1f,value);
	}

	void ValueChange4(float value){
		mEffectSpriteRender[3].color = new Color(1f,1f,1f,value);
	}

	void ValueChange5(float value){
		mEffectSpriteRender[4].color = new Color(1f,1f,1f,value);
	}

	void ValueChange6(float value){
		mEffectSpriteRender[5].color = new Color(1f,1f,1f,value);
	}

	void ValueChange7(float value){
		mEffectSpriteRender[6].color = new Color(1f,1f,1f,value);
	}

	void ValueChange8(float value){
		mEffectSpriteRender[7].color = new Color(1f,1f,1f,value);
	}

	void ValueChange9(float value){
		mEffectSpriteRender[8].color = new Color(1f,1f,1f,value);
	}

	/// <summary>
	/// Only the egg effect objects are destroyed here; the flash copies stay as children of this
	/// object.
	/// </summary>
	void deleteEffect(){
		for (int i = 0; i < _eggEffect.Length; i++) {
			Destroy(_eggEffect[i]);
		}
	}
}
