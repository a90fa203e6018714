/*
 * Drives a dropped item: it drifts left and slows, turns back and speeds up to the right, and is
 * destroyed when it goes off screen at x = 10 or when a girl's panel touches it. Movement is
 * applied to the parent object, while rotation and scale act on the item itself. On contact the
 * item plays a sound, shrinks to nothing, and then hands itself to the girl's controller, either
 * as an item type or, for type 3, as a treasure box.
 */
using UnityEngine;
using System;
using System.Collections;

public class Item : MonoBehaviour
{
	private float value = 2f;
	private bool sw = true;

	private float angleValue = 30f;
	GameObject _mItemParent;
	Vector3 dir;
	float angle;

	public Sprite[] _ItemSprite;

	public MTreasureBoxes mMTreasureBox;

	public AudioClip[] sounds;

    int mItemType;

	bool isJustCreated = true;

	bool isGotGirl = false;

	float upDownValue;
	GameObject targetObj;

	public GameObject _itemGetSound;

	float catchingActionTime = 1.0f;

	/// <summary>
	/// Particle colors by item type; the index must match mItemType from 0 to 3.
	/// </summary>
	Color[] mParticleColor = new Color[]{
		new Color(0,207, 255,0.5f),
		new Color(0,50,255,0.5f),
		new Color(0,50,255,0.5f),
		Color.red
	};

	void Start()
	{
		// Caches the parent because all movement and destruction act on it.
		_mItemParent = transform.parent.gameObject;
		upDownValue = UnityEngine.Random.Range(-5, 5);
	}

	public void initValue( int pItemType){
		mItemType = pItemType;
		gameObject.GetComponent<SpriteRenderer> ().sprite = _ItemSprite [mItemType];
		SetupColor(mItemType);
	}

	public void initValue(int pItemType, float pValue, MTreasureBoxes pTreasureBox = null)
	{
		// The starting speed factor is capped at 5.
		if (pValue >= 5)
		{
			value = 5;
		}
		else
		{
			value = pValue;
		}
		
		mItemType = pItemType;
		if (pTreasureBox != null)
		{
			mMTreasureBox = pTreasureBox;
		}
		gameObject.GetComponent<SpriteRenderer>().sprite = _ItemSprite[mItemType];
		SetupColor(mItemType);

		// Type 3, the treasure box, is drawn 2.5 times larger.
		if (mItemType == 3)
		{
			transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
		}
	}

	private void SetupColor(int pItemType)
	{
		ParticleSystem ps = transform.FindChild("Particle System").GetComponent<ParticleSystem>();
		ps.startColor = mParticleColor[pItemType];

		// Each call narrows the particle system by 0.5 on x, so a second initValue narrows it
		// again.
		ps.transform.localScale -= new Vector3(0.5f, 0, 0);
	}
		
	void Update()
	{
		MoveRotate();
		MoveBackForward();
		
		if (transform.position.x >= 10f)
		{
			// Both the parent and the item are destroyed.
			Destroy(_mItemParent);
			Destroy(gameObject);
		}
	}

	void MoveRotate()
	{
		transform.Rotate(0, 0, angleValue * Time.deltaTime,Space.Self);
	}

	void MoveBackForward()
	{
		if (isGotGirl)
		{
			goToTargetGirl();
			return;
		}
		
		if (isJustCreated)
		{
			// Leftward speed is value × 3 and falls by 3 per second: with a value of 4, the item
			// slides left for about 1.33 s, then turns back.
			_mItemParent.transform.Translate(Vector3.left * value * 3 * Time.deltaTime);
			value -= Time.deltaTime * 3;
			if (value <= 0)
			{
				isJustCreated = false;
			}
		}
		else
		{
			_mItemParent.transform.Translate(Vector3.right * value * 3 * Time.deltaTime);
			// Rightward speed rises by 5 per second until value reaches 5, a top speed of 15 units
			// per second.
			value += Time.deltaTime* 5;
			if (value >= 5)
			{
				value = 5;
			}
		}
	}
	
	void MoveUpDown()
	{
		_mItemParent.transform.Translate(Vector3.up * upDownValue * Time.deltaTime);
		_mItemParent.transform.Translate(Vector3.forward * upDownValue * Time.deltaTime);
		if (_mItemParent.transform.position.y < -4 || _mItemParent.transform.position.y > 4)
		{
			upDownValue = -upDownValue;
		}
	}
	
	void OldMethod()
	{
		_mItemParent.transform.Translate(Vector3.right * value * 3 * Time.deltaTime);
		_mItemParent.transform.Translate(dir * value * Time.deltaTime);
		transform.Rotate(0, 0, angle * Time.deltaTime);
		float z = transform.position.y * 0.1f;
		transform.position = new Vector3(transform.position.x, transform.position.y, z - 0.1f);
		if (transform.position.y >= 3)
		{
			dir = Vector3.down;
			sw = false;
		}
		else if (transform.position.y <= -3)
		{
			dir = Vector3.up;
			sw = true;
		}
	}
	
	IEnumerator _MoveUpDown()
	{
		while (true)
		{
			if (sw)
			{
				dir = Vector3.up;
				angle = angleValue;
				sw = false;
			}
			else
			{
				dir = Vector3.down;
				angle = -angleValue;
				sw = true;
			}
			yield return new WaitForSeconds(2);
		}
	}
	
	void goToTargetGirl()
	{
		iTween.MoveUpdate(_mItemParent, iTween.Hash(
			"position", targetObj.transform.position,
			"time", catchingActionTime,					// 移動時間
			"easetype", iTween.EaseType.easeOutQuart));	
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Girl_Panel")
		{
			targetObj = collider.gameObject;
			// The smile motion plays only if the girl's isAnimation flag is set.
			if (targetObj.transform.parent.GetComponent<BattleGirlCtrl>().isAnimation)
			{
				targetObj.transform.parent.GetComponent<BattleGirlCtrl>().startMotionSmile();
			}
			targetObj.transform.parent.GetComponent<BattleGirlCtrl>().createItemEffect();
			SoundItemGet();
			// Shrinks to zero in 0.1 s, then calls destroySelf with the panel, so the reward is
			// granted only after the shrink.
			iTween.ScaleTo(this.gameObject, iTween.Hash("x", 0,
			                                            "y", 0,
			                                            "z", 0,
			                                            "time", 0.1f,
			                                            "oncomplete", "destroySelf",
			                                            "oncompleteparams", targetObj));
		}
	}
	
	
	private  void SoundItemGet(){
		GameObject itemGetSound = (GameObject)Instantiate(_itemGetSound, transform.position, _itemGetSound.transform.rotation);
		AudioSource audio=itemGetSound.GetComponent<AudioSource>();
		// The clip index equals the item type, so sounds needs one entry per type.
		audio.clip=sounds[mItemType];
		audio.volume = ConstValues.SOUND_GET_ITEM_VOLUME;
		audio.Play();
		// The clip length is sent as SetTime to the spawned sound object.
		itemGetSound.SendMessage("SetTime", itemGetSound.GetComponent<AudioSource>().clip.length);
	}

	void destroySelf(GameObject collider)
	{
		// Treasure boxes go to the team controller together with their box data; other types go to
		// the girl as an item index.
		if (mItemType == 3)
		{
			collider.transform.parent.GetComponent<BattleGirlCtrl>()._TeamGirlsCtrl.getTreasureBox(mMTreasureBox);
		}
		else
		{
			collider.transform.parent.GetComponent<BattleGirlCtrl>().getItem(mItemType);
		}
		
		Destroy(_mItemParent);
		Destroy(gameObject);
	}
}
