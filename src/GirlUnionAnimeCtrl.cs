/*
 * Shows a chosen character's sprite and plays a timed union effect. A top controller must be
 * attached through setMainCtrl before initValue or the end of the effect. startUnionAnime creates
 * the effect, and three seconds later unionEnd removes it and calls back endUnionAnimation.
 */
using System;
using UnityEngine;

public class GirlUnionAnimeCtrl : MonoBehaviour
{
	public Sprite[] _charaSprite;

	public GameObject _unionEffect;

	private GameObject mUionEffect;

	public GameObject _baseCharacter;

	private GirlUnionTopCtrl mMainCtrl;

	public void setMainCtrl(GameObject pObj)
	{
		mMainCtrl = pObj.GetComponent<GirlUnionTopCtrl>();
	}

	public void setMainCtrl(GirlUnionTopCtrl pCtrl)
	{
		mMainCtrl = pCtrl;
	}

	/// <summary>
	/// Takes the sprite from the character list's unlocked sprites. Character ids start at 1, so id
	/// 1 uses index 0. Ids 2 to 6 get their own scale; any other id keeps the current scale.
	/// </summary>
	public void initValue(CharacterEntity pCharacter)
	{
		CharacterListManager component = mMainCtrl._CharacterList.GetComponent<CharacterListManager>();
		_baseCharacter.GetComponent<SpriteRenderer>().sprite = component.unLockCharaSprite[pCharacter.mCharactersId - 1];
		if (pCharacter.mCharactersId == 2)
		{
			_baseCharacter.transform.localScale = new Vector3(0.18f, 0.18f, 0.5f);
		}
		if (pCharacter.mCharactersId == 3)
		{
			_baseCharacter.transform.localScale = new Vector3(0.18f, 0.18f, 0.5f);
		}
		if (pCharacter.mCharactersId == 4)
		{
			_baseCharacter.transform.localScale = new Vector3(0.19f, 0.19f, 0.5f);
		}
		if (pCharacter.mCharactersId == 5)
		{
			_baseCharacter.transform.localScale = new Vector3(0.16f, 0.16f, 0.5f);
		}
		if (pCharacter.mCharactersId == 6)
		{
			_baseCharacter.transform.localScale = new Vector3(0.18f, 0.18f, 0.5f);
		}
	}

	public void startUnionAnime()
	{
		// The effect is parented to this object so it moves with it; the reference is kept so
		// unionEnd can destroy that same instance.
		mUionEffect = (UnityEngine.Object.Instantiate(_unionEffect) as GameObject);
		mUionEffect.transform.parent = base.transform;
		// Started by method name, which Unity allows, and given 3.3 as the unionEnd delay in
		// seconds.
		base.StartCoroutine("unionEnd", 3.3f);
	}

	private System.Collections.IEnumerator unionEnd(float time)
	{
		yield return new WaitForSeconds(time);
		UnityEngine.Object.Destroy(mUionEffect);
		UnityEngine.Debug.Log("unionEnd");
		// Tells the top controller only after the effect is destroyed.
		mMainCtrl.endUnionAnimation();
	}
}
