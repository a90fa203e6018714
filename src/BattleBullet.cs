/*
 * Drives one fired bullet from spawn to removal. Start plays the shot sound and setAttribute sets
 * its attribute and colour. When it touches a Monsters-tagged collider, it asks that monster's
 * BattleMonsterBase for a hit category, then spawns a hit effect chosen by gun type and plays a
 * hit sound. The same category, expected in the range 1 to 6, also picks the effect scale in the
 * scale helpers, and 3 and 6 take the large-effect branches. Most hits remove the bullet, as do a
 * shotgun fade-out and passing the end line.
 */
using UnityEngine;

public class BattleBullet : MonoBehaviour {

	private BattleGameManager battleGameManager;

	// 弾の属性
	public ConstValues.ATTRIBUTE attribute = ConstValues.ATTRIBUTE.BLUE;

	// 弾のタイプ
	public ConstTable.GunType thisBulletType;//正体は銃の種類を格納した変数

	// サウンド
	public GameObject _bulletSound;
	/// <summary>
	/// Fetched in Start and used only for the shot sound; hit sounds play on separately spawned
	/// copies of _bulletSound.
	/// </summary>
	private AudioSource mAudioSource;
	public AudioClip SOUND_SHOT;
	public AudioClip SOUND_HIT_LESS;
	public AudioClip SOUND_HIT_LEAST;
	public AudioClip SOUND_HIT_CRITICAL;
	public AudioClip SOUND_FINISH;

	// 弾の画像
	public Sprite[] bulletSprite;
	// 弾の色（エフェクトにも使用）
	private Color thisColor;//自分の弾の色を格納


	private SpriteRenderer mBulletSpriteRenderer;

	// 弾の威力
	public float impactValue;
	//属性によって整数が割り振られており、属性そのものではなく属性を示す整数を格納 ConstValues.cs参照
	public int atrColInt;
	
	/// <summary>
	/// Cached on first use by setAttribute, so it is filled even if not assigned in the inspector.
	/// </summary>
	public BulletColor mBulletColor;

	// あたった時のエフェクト
	private float explessScale = 5f;
	/// <summary>
	/// The exp* pair is used for explosion effects, the plain pair for penetration effects, and the
	/// Normal and Shotgun pairs for their gun types; the less value covers categories 1, 2 and 5,
	/// the more value 3 and 6.
	/// </summary>
	private float expmoreScale = 10f;
	private float lessScale = 0.4f;
	private float moreScale = 2f;
	private float lessNormalScale = 0.4f;
	private float moreNormalScale = 2.2f;
	private float lessShotgunScale = 0.4f;
	private float moreShotgunScale = 2.5f;

	public GameObject hitEffectObj;

	public GameObject hitEffectLessObj;
	private GameObject effect;
	public GameObject[] _normal_hit;
	public GameObject[] _shotgun_hit;

	// 爆発エフェクト
	public GameObject expPref;
	private Color expColor;
	private GameObject explosionObj;
	/// <summary>
	/// These least values are never assigned in this class except leastScale, so category 4 scales
	/// to the float default 0.
	/// </summary>
	private float expleastScale;
	private float leastScale;
	private float leastNormalScale;
	private float leastShotgunScale;

	// 敵クラス
	private bool mFlgHit;
	/// <summary>
	/// Holds only the most recent collider processed, so a repeated contact with the same object is
	/// skipped, but alternating between two objects counts each contact.
	/// </summary>
	private GameObject mGameObjectHit;
	
	// Use this for initialization
	void Start () {
	    mAudioSource = GetComponent<AudioSource>();

		// A bullet whose parent is named shotgunBullet keeps whatever clip its AudioSource already
		// has; every other bullet, parented or not, gets the shot clip, and Play runs in both
		// cases.
		if(transform.parent != null)//弾を発射したのが散弾銃でないのなら
		{
			if(transform.parent.name != "shotgunBullet")
				mAudioSource.clip = SOUND_SHOT;
		}
		else
		{
			mAudioSource.clip = SOUND_SHOT;
		}
		mAudioSource.volume = ConstValues.SOUND_SHOT_VOLUME;
		mAudioSource.Play ();	
	}

	void setBattleGameManager(BattleGameManager mManager)
	{
	}

	// 弾の属性を設定
	//弾が発射された時にこのメソッドが呼び出され、属性に合わせて色が初期化される
	//コンストバリューズに色テーブルあり
	public void setAttribute(ConstValues.ATTRIBUTE pAttribute, bool pFeverFlg = false)
	{
		// Outside fever, the attribute and the colour index both come from pAttribute; in fever,
		// the bullet carries no attribute and gets a random sprite colour.
		if(!pFeverFlg)
		{
			attribute = pAttribute;//単にアトリビュートにattribute（弾の属性）を格納
			atrColInt = (int)(pAttribute);//attributeを整数化してatrColIntに格納
			// atrColInt is used directly as an index here, so every attribute value must have an
			// entry in ATTRIBUTE_COLORS.
			thisColor = ConstValues.ATTRIBUTE_COLORS[atrColInt];//属性に対応した色を格納

			if(mBulletColor == null)//キャッシュが入ってないなら
			{
				mBulletColor = GetComponent<BulletColor>();//キャッシュを格納
			}
			mBulletColor.setColor(atrColInt);//キャッシュの、属性に対応した色を指定（自分の保持する弾の色）
		}
		else
		{
			attribute = ConstValues.ATTRIBUTE.NONE;
			int tAttribute = (int)(pAttribute);
			
			// The effect colour still follows the passed attribute, even though the stored
			// attribute is NONE and the sprite colour is random.
			thisColor = ConstValues.ATTRIBUTE_COLORS[tAttribute];
			
			// The int overload of Random.Range excludes the upper bound, so the colour index is 1
			// to 5.
			int tColorNo = Random.Range(1, 6);
			if(mBulletColor == null)
			{
				mBulletColor = GetComponent<BulletColor>();
			}
			mBulletColor.setColor(tColorNo);
		}
	}
	
	// 弾の威力を設定
	void setImpact(float pImpact)
	{
		impactValue = pImpact;
	}
	
	
	// 敵にヒット時SE再生
	private void Sound(float number)
	{
		// A category of 0 becomes 1 or 2 at random, because the int Random.Range excludes 3; both
		// cases pick the lighter hit clip.
		if(number == 0)
		{
			number = Mathf.Round(Random.Range(1,3));
		}

		// Each hit spawns its own sound object, so the sound is not tied to this bullet's
		// lifetime.
		GameObject createBulletSorceObj = 
			Instantiate(_bulletSound, _bulletSound.transform.position, _bulletSound.transform.rotation) as GameObject;
		AudioSource createBulletSoundAudioSource = createBulletSorceObj.GetComponent<AudioSource>();
		createBulletSoundAudioSource.volume = ConstValues.SOUND_HIT_VOLUME;

		// FloorToInt turns, for example, 3.0 into case 3; a value outside 1 to 6 leaves whatever
		// clip the spawned AudioSource already had.
		switch(Mathf.FloorToInt(number))
		{
			case 1:
				createBulletSoundAudioSource.clip = SOUND_HIT_LESS;
				break;
			
			case 2:
				createBulletSoundAudioSource.clip = SOUND_HIT_LESS;
				createBulletSoundAudioSource.volume = ConstValues.SOUND_HIT_LESS_VOLUME;
				break;

			case 3:
				createBulletSoundAudioSource.clip = SOUND_HIT_CRITICAL;
				break;

			case 4:
				createBulletSoundAudioSource.clip = SOUND_HIT_LEAST;
				break;

			case 5:
				createBulletSoundAudioSource.clip = SOUND_FINISH;
				break;

			case 6:
				createBulletSoundAudioSource.clip = SOUND_FINISH;
				break;
		}
		
		createBulletSoundAudioSource.Play();
	}



	private void destroyBulletSound(GameObject obj)
	{
		Destroy(obj);
	}



	// 通常弾が当たった時
	private void NormalHitEffect(GameObject monster,float number = 2)
	{
		Vector3 tPos = transform.position;
		tPos -= new Vector3(0f, 0f, 1f);

		// Only categories 3 and 6 get the per-colour, per-gun effect; every other category gets
		// the small white effect.
		if(number == 3 || number == 6)
		{
			// Subtracting (-0.5, 0, 1) moves the effect 0.5 to the right and lowers z by another
			// 1, for a total z offset of -2 from the bullet.
			tPos -= new Vector3(-0.5f, 0f, 1f);

			// The effect arrays are indexed one below the attribute number, clamped at 0:
			// atrColInt 3 picks element 2, and atrColInt 0 picks element 0.
			int tNo = atrColInt - 1;
			
			if(tNo < 0)	tNo = 0;

			switch(thisBulletType)
			{
			case ConstTable.GunType.MACHINEGUN://弾の種類に依ってエフェクトを変える
				effect = (GameObject)Instantiate(_normal_hit[tNo],tPos,_normal_hit[tNo].transform.rotation);
				
				normalEffectScaleChange(effect,number);
				
				break;
			case ConstTable.GunType.DUALGUNS:
				effect = (GameObject)Instantiate(_normal_hit[tNo],tPos,_normal_hit[tNo].transform.rotation);
				
				normalEffectScaleChange(effect,number);
				
				break;
			case ConstTable.GunType.SHOTGUN:
				effect = (GameObject)Instantiate(_shotgun_hit[tNo],tPos,_shotgun_hit[tNo].transform.rotation);
				
				shotgunEffectScaleChange(effect,number);
				break;
			}
		}
		else
		{
			tPos = new Vector3(tPos.x - 1f,tPos.y,tPos.z);//左下の座標をとる

			effect = (GameObject)Instantiate(hitEffectLessObj,tPos, hitEffectObj.transform.rotation) ;

					
			effect.GetComponent<SpriteRenderer>().color = Color.white;

		}

		// The bullet is hidden at once and loses its collider so it cannot trigger again; the
		// object is destroyed after 0.5 s and the effect after 0.25 s.
		gameObject.SetActive(false);
		Destroy(gameObject.GetComponent<CapsuleCollider>());
		Destroy(gameObject,0.5f);
		Destroy(effect,0.25f);
	}
	
	private void PenetrationHitEffect(GameObject monster,float number = 2)//貫通
	{
		Vector3 tPos = transform.position;
		tPos -= new Vector3(1f, 0f, 1f);
	


		// On category 3 or 6 the bullet keeps its renderer and collider and is not destroyed, so
		// it flies on and can hit further targets; only the effect is removed after 0.4 s.
		if(number == 3 || number == 6)
		{
			effect = (GameObject)Instantiate(hitEffectObj,tPos, hitEffectObj.transform.rotation) ;
			
			effectScaleChange(effect,number);//エフェクト大きさ変更
			
			effect.GetComponent<SpriteRenderer>().color = thisColor;
		}
		else
		{
			// The total shift is 2.7 to the left of the bullet: 1 from the offset above plus 1.7
			// here.
			tPos = new Vector3(tPos.x - 1.7f, tPos.y, tPos.z); //左下座標取得

			effect = (GameObject)Instantiate(hitEffectLessObj,tPos, hitEffectObj.transform.rotation);
					
			effect.GetComponent<SpriteRenderer>().color = Color.white;
			
			gameObject.renderer.enabled = false; 

			Destroy(gameObject.GetComponent<CapsuleCollider>());
						
			gameObject.renderer.enabled = false; 
			
			Destroy(gameObject,0.5f);
			Destroy(effect,0.4f);
			return;
		}
		
		if(number == 4)
		{
			Destroy(gameObject.GetComponent<TrailRenderer>());

			gameObject.renderer.enabled = false; 

			Destroy(gameObject.GetComponent<CapsuleCollider>());
						
			gameObject.renderer.enabled = false; 
			
			Destroy(gameObject,0.5f);
		}
		Destroy(effect,0.4f);
	}
	
	private void ImpactHitEffect(GameObject monster,float number = 2)  //貫通じゃないヤツ
	{
		Vector3 tPos = transform.position;
		// The effect is placed 2.5 to the left of the bullet at the monster's z minus 0.5, so its
		// depth follows the target rather than the bullet.
		tPos = new Vector3(transform.position.x - 2.5f, transform.position.y, monster.transform.position.z - 0.5f);

		
		if(number == 3 || number == 6)
		{
			explosionObj = Instantiate(expPref,tPos,expPref.transform.rotation) as GameObject;
			
			expEffectScaleChange(explosionObj,number);
			
			if(attribute == ConstValues.ATTRIBUTE.PURPLE)
			{
				expColor = new Color(0.5f, 0.12f, 0.5f, 1f);
			}
			else
			{
				expColor = new Color(0.59f, 0.60f, 0.27f, 1);
			}

			// The explosion receives power, opaque bullet colour and attribute by SendMessage,
			// which by default reports an error if no component on it has a method of that name.
			explosionObj.SendMessage("setImpact",impactValue);

			explosionObj.SendMessage("setColor",changeColorAlpha(thisColor));
			explosionObj.SendMessage("setAttribute",attribute);

			Destroy(explosionObj,0.5f);

			gameObject.renderer.enabled = false; 
			
			Destroy(gameObject.GetComponent<CapsuleCollider>());

			Destroy(gameObject,0.5f);
		}
		else
		{
			// Here the shift is 2.7 to the left in total: 2.5 from the placement above plus 0.2.
			tPos = new Vector3(tPos.x - 0.2f, tPos.y, tPos.z); //左下座標取得

			explosionObj = (GameObject)Instantiate(hitEffectLessObj,tPos, hitEffectObj.transform.rotation);

			explosionObj.GetComponent<SpriteRenderer>().color = Color.white;

			gameObject.renderer.enabled = false; 
			
			Destroy(gameObject.GetComponent<CapsuleCollider>());
						
			gameObject.renderer.enabled = false; 
			
			Destroy(gameObject,0.5f);
			Destroy(explosionObj,0.4f);
		}
	}
	
	/// <summary>
	/// Returns the colour with alpha forced to 1; for example, (0.2, 0.4, 0.6, 0.3) becomes (0.2,
	/// 0.4, 0.6, 1).
	/// </summary>
	private Color changeColorAlpha(Color pColor)
	{
		Color tmpColor = pColor;
		tmpColor = new Color(tmpColor.r, tmpColor.g, tmpColor.b, 1.0f);
		
		return tmpColor;
	}
	
	/// <summary>
	/// Sets the x and y scale from the floored category, with z always 0; categories outside 1 to 6
	/// keep the prefab's scale.
	/// </summary>
	private void expEffectScaleChange(GameObject pObj,float pNumber)
	{
		
		switch(Mathf.FloorToInt(pNumber))
		{
		case 1:
			pObj.transform.localScale = new Vector3(explessScale,explessScale,0);
			break;
		case 2:
			pObj.transform.localScale = new Vector3(explessScale,explessScale,0);
			break;
		case 3:
			pObj.transform.localScale = new Vector3(expmoreScale,expmoreScale,0);
			break;
		case 4:
			pObj.transform.localScale = new Vector3(expleastScale,expleastScale,0);
			break;
		case 5:
			pObj.transform.localScale = new Vector3(expmoreScale,expmoreScale,0);
			break;
		case 6:
			pObj.transform.localScale = new Vector3(expmoreScale,expmoreScale,0);
			break;
		default:
			break;
		}
		
	}
	
	private void effectScaleChange(GameObject pObj,float pNumber)
	{
		switch(Mathf.FloorToInt(pNumber))
		{
		case 1:
			pObj.transform.localScale = new Vector3(lessScale,lessScale,0);
			break;
		case 2:
			pObj.transform.localScale = new Vector3(lessScale,lessScale,0);
			break;
		case 3:
			pObj.transform.localScale = new Vector3(moreScale,moreScale,0);
			break;
		case 4:
			pObj.transform.localScale = new Vector3(leastScale,leastScale,0);
			break;
		case 5:
			pObj.transform.localScale = new Vector3(lessScale,lessScale,0);
			break;
		case 6:
			pObj.transform.localScale = new Vector3(moreScale,moreScale,0);
			break;
		}

		// The three fields are put back to their initial values after every call, so a change made
		// to them before a call affects only that one effect.
		leastScale = 0;
		lessScale = 0.4f;
		moreScale = 2;
	}
	
	/// <summary>
	/// Uses the same category-to-scale mapping as effectScaleChange, with 0.4 for small hits, 2.2
	/// for large ones and the unassigned least value for 4.
	/// </summary>
	private void normalEffectScaleChange(GameObject pObj,float pNumber)
	{
		switch(Mathf.FloorToInt(pNumber))
		{
		case 1:
			pObj.transform.localScale = new Vector3(lessNormalScale,lessNormalScale,0);
			break;
		case 2:
			pObj.transform.localScale = new Vector3(lessNormalScale,lessNormalScale,0);
			break;
		case 3:
			pObj.transform.localScale = new Vector3(moreNormalScale,moreNormalScale,0);
			break;
		case 4:
			pObj.transform.localScale = new Vector3(leastNormalScale,leastNormalScale,0);
			break;
		case 5:
			pObj.transform.localScale = new Vector3(lessNormalScale,lessNormalScale,0);
			break;
		case 6:
			pObj.transform.localScale = new Vector3(moreNormalScale,moreNormalScale,0);
			break;
		}
	}

	/// <summary>
	/// Uses the same mapping with the shotgun sizes: 0.4 for small hits and 2.5 for large ones.
	/// </summary>
	private void shotgunEffectScaleChange(GameObject pObj,float pNumber)
	{
		switch(Mathf.FloorToInt(pNumber))
		{
		case 1:
			pObj.transform.localScale = new Vector3(lessShotgunScale,lessShotgunScale,0);
			break;
		case 2:
			pObj.transform.localScale = new Vector3(lessShotgunScale,lessShotgunScale,0);
			break;
		case 3:
			pObj.transform.localScale = new Vector3(moreShotgunScale,moreShotgunScale,0);
			break;
		case 4:
			pObj.transform.localScale = new Vector3(leastShotgunScale,leastShotgunScale,0);
			break;
		case 5:
			pObj.transform.localScale = new Vector3(lessShotgunScale,lessShotgunScale,0);
			break;
		case 6:
			pObj.transform.localScale = new Vector3(moreShotgunScale,moreShotgunScale,0);
			break;
		}
	}
	
	
	
	// 弾が敵と衝突判定
	void OnTriggerEnter(Collider collider){
			
		if(collider.gameObject.tag == "Monsters"
			|| collider.gameObject.tag == "Bullets" )
		{
			// Contact with the object hit last is ignored, so one monster collider is not damaged
			// twice in a row by the same bullet.
			if(mGameObjectHit == collider.gameObject)//過去にヒットしたのと同じのを格納しようとした場合
			{
				mFlgHit = true;//ヒットフラグを立てる
				return;
			}
			
			// A Bullets-tagged collider is only recorded here and takes no further action.
			mGameObjectHit = collider.gameObject;//ヒットしたオブジェクトをゲームオブジェクトに格納
			if(mGameObjectHit.tag == "Monsters")
			{
				
				// The BattleMonsterBase sits two levels above the hit collider, on the parent of
				// the collider's parent.
				Transform tMonsterTransform = mGameObjectHit.transform.parent;
				BattleMonsterBase mb = ((GameObject)(tMonsterTransform.parent).gameObject).GetComponent<BattleMonsterBase>();
				
				// The returned category drives the effect, the boss life check and the sound
				// below.
				float damageFactor = mb.hit(attribute, impactValue);
				
				// DUALGUNS and any other type not listed get no hit effect here, so the bullet is
				// not removed through this path.
				switch(thisBulletType)
				{
				case ConstTable.GunType.MACHINEGUN:
					NormalHitEffect(mGameObjectHit,damageFactor);
					break;
				case ConstTable.GunType.RIFLE:
					PenetrationHitEffect(mGameObjectHit,damageFactor);
					break;
				case ConstTable.GunType.BAZOOKA:
					ImpactHitEffect(mGameObjectHit,damageFactor);
					break;
				case ConstTable.GunType.SHOTGUN:
					NormalHitEffect(mGameObjectHit,damageFactor);
					break;
				default:
					break;
				}
				
				// Category 4 also makes the monster show its boss life effect.
				if(damageFactor == 4)
				{
					Debug.Log("Enemy life Up");
					mb.CreateBossLifeEffect();
				}
				
				Sound(damageFactor);//サウンド
			}
		}
	}

	
	
	
	/// <summary>
	/// Marks the bullet as a shotgun pellet, then fades its sprite alpha from the current value to
	/// 0 over pDeleteTime with easeInQuad; iTween calls bulletColorUpdate on each step and
	/// bulletDelete at the end.
	/// </summary>
	void shotGunDelete(float pDeleteTime)
	{
		thisBulletType = ConstTable.GunType.SHOTGUN;
		mBulletSpriteRenderer = GetComponent<SpriteRenderer>();
		
		iTween.ValueTo(this.gameObject, iTween.Hash("from", mBulletSpriteRenderer.color.a, "to", 0.0f, "time", pDeleteTime, "onupdate", "bulletColorUpdate", "oncomplete", "bulletDelete", "oncompletetarget", this.gameObject, "easetype", iTween.EaseType.easeInQuad));
	}
	
	/// <summary>
	/// Sets RGB to white and only varies alpha, so any sprite tint is replaced during the fade;
	/// relies on mBulletSpriteRenderer being set in shotGunDelete.
	/// </summary>
	void bulletColorUpdate(float value)
	{
		mBulletSpriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, value);
	}
	
	void bulletDelete()
	{
		Destroy (this.gameObject);
	}
	
	// Update is called once per frame

	void Update () {
		// Bullets travel toward smaller x, so reaching ENDLINE_POS or beyond removes them.
		if(transform.position.x <= BattleGameManager.ENDLINE_POS)//終了ラインを越えたら削除
		{
			Destroy(gameObject);
		}
	}
}
