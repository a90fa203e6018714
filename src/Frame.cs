/*
 * Controls one attack frame: its attribute color, a fade-in, a fade-out before it is destroyed,
 * and what happens when it hits a monster. On a hit it asks the monster for a result code and uses
 * that code to size a hit effect, possibly trigger a boss life effect, and choose a sound. The
 * impact value and attribute must be set before contact, because the hit passes both to the
 * monster.
 */
using UnityEngine;
using System.Collections;

using System;

public class Frame : MonoBehaviour
{
	GameObject girl;

	ConstValues.ATTRIBUTE attribute;

	Color thisColor;

	float impactValue;

	public GameObject frameSprites;

	float fadeTime = 0.2f;

	public GameObject _frameSound;
	public AudioClip[] sounds;
	public GameObject _hitFrameEffect;

	void setGirl(GameObject pObj)
	{
		girl = pObj;
	}

	void startFrame()
	{
		StartCoroutine(setAlphaZeroAndToOne());
	}

	IEnumerator setAlphaZeroAndToOne()
	{
		if (frameSprites != null)
		{
			// Sets alpha to 0 at once, so the next frame's fade starts from invisible.
			iTween.FadeTo(frameSprites, iTween.Hash("a", 0f, "time", 0));
		}

		// 再描画を待機
		yield return null;

		if (frameSprites != null)
		{
			iTween.FadeTo(frameSprites, iTween.Hash("a", 1f, "time", fadeTime));
		}
	}
	
	void finishFrameAndDestroy()
	{
		if (frameSprites != null)
		{
			iTween.FadeTo(frameSprites, iTween.Hash("a", 0f, "time", fadeTime));
		}
		// Destruction is delayed by the fade time so the fade-out can finish.
		Destroy(gameObject, fadeTime);
	}

	void setImpact(float pImpact)
	{
		impactValue = pImpact;
	}

	public void setAttribute(ConstValues.ATTRIBUTE pAttribute, bool pFeverFlg = false)
	{
		if (frameSprites == null)
		{
			return;
		}
		if (!pFeverFlg)
		{
			attribute = pAttribute;

			int i = (int)pAttribute;
			// The attribute's integer value indexes ATTRIBUTE_COLORS and is also the animator's
			// bulletColor value.
			thisColor = ConstValues.ATTRIBUTE_COLORS[i];

			if (GetComponent<ParticleSystem>() != null)
			{
				GetComponent<ParticleSystem>().startColor = thisColor;
			}
			if (frameSprites.GetComponent<SpriteRenderer>() != null)
			{
				// The check is for a SpriteRenderer, but the call then uses the Animator on the
				// same object.
				frameSprites.GetComponent<Animator>().SetInteger("bulletColor", i);
			}
			frameSprites.renderer.material.SetColor("_TintColor", thisColor);
		}
		else
		{
			// In fever the frame carries no attribute. The particle color and the animator color
			// are drawn separately from 1 to 5, so they can differ, and the material tint is left
			// unchanged.
			attribute = ConstValues.ATTRIBUTE.NONE;

			thisColor = ConstValues.ATTRIBUTE_COLORS[UnityEngine.Random.Range(1, 6)];
			
			if (GetComponent<ParticleSystem>() != null)
			{
				GetComponent<ParticleSystem>().startColor = thisColor;
			}
			if (frameSprites.GetComponent<SpriteRenderer>() != null)
			{
				int i = UnityEngine.Random.Range(1, 6);
				frameSprites.GetComponent<Animator>().SetInteger("bulletColor", i);
			}
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Monsters")
		{
			Debug.Log("_hitFrame");

			GameObject colObj = collider.gameObject;
			Transform monstersParent = colObj.transform.parent;
			// The BattleMonsterBase sits on the grandparent of the collider that was hit.
			BattleMonsterBase monster = monstersParent.parent.gameObject.GetComponent<BattleMonsterBase>();

			float resDealType = monster.hit(attribute, impactValue);

			Vector3 targetPos = colObj.transform.position;
			Vector3 addPos = new Vector3(0, 0, 1);
			// Moves the effect one unit toward negative z from the hit point.
			targetPos -= addPos;

			GameObject EFfect =(GameObject)Instantiate(_hitFrameEffect,targetPos,_hitFrameEffect.transform.rotation);
			// The effect is parented to the monster's collider object, so it follows it.
			EFfect.transform.parent = colObj.transform;

			if(resDealType == 3f)
			{
				// Result 3 gets a hit effect five times larger; every other result uses normal
				// scale.
				EFfect.transform.localScale = new Vector3(5f,5f,5f);
			}
			else
			{
				EFfect.transform.localScale = new Vector3(1f,1f,1f);
			}

			if(resDealType == 4f)
			{
				Debug.Log("Enemy life Up");
				monster.CreateBossLifeEffect();
			}

			Sound((float)resDealType);
		}
	}

	private  void Sound(float number){
		GameObject hitSound = (GameObject)Instantiate(_frameSound,_frameSound.transform.position,_frameSound.transform.rotation);
		AudioSource audioSourceHit=hitSound.GetComponent<AudioSource>();
		audioSourceHit.volume = ConstValues.SOUND_HIT_VOLUME;
		// Codes 1 to 5 pick the clip with the same index, and code 2 also plays quieter. Any other
		// code keeps the prefab's own clip at normal hit volume.
		switch(Mathf.FloorToInt(number)){
		case 1:
			audioSourceHit.clip = sounds[1];
			break;
		case 2:
			audioSourceHit.clip = sounds[2];
			audioSourceHit.volume = ConstValues.SOUND_HIT_LESS_VOLUME;
			break;
		case 3:
			audioSourceHit.clip = sounds[3];
			break;
		case 4:
			audioSourceHit.clip = sounds[4];
			break;
		case 5:
			audioSourceHit.clip = sounds[5];
			break;
		default:
			break;
		}

		audioSourceHit.Play();
	}

}
