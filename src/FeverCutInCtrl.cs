/*
 * Plays the fever cut-in: a character list picks a cut-in layout and copies each member's portrait
 * into it, then a later call starts the sound and the animation. setCharacter must run before
 * startCutIn, because CreateSprite sets mFeverCutin, which startCutIn uses. The skill sound is a
 * spawned prefab, and a coroutine removes it four seconds later.
 */
using UnityEngine;
using System.Collections;

public class FeverCutInCtrl : MonoBehaviour
{
	public GameObject[] _feverMode;
	GameObject feverModeObj;
	FeverCutin mFeverCutin;

	public BattleGameManager _testGameManager;
	private CharacterEntity[] mCharacterEntity;
	public GameObject[] _CutinObject;

	public GameObject _skillSound;
	GameObject mskillSound;
	public AudioClip SOUND_SKILL;

	public void setCharacter( CharacterEntity[] pCharacterEntity)
	{
		mCharacterEntity = pCharacterEntity;
		CreateSprite();
	}

	void CreateSprite()
	{

		// The layout index is the team size minus two, so a team of 2 uses _feverMode[0] and a
		// team of 3 uses _feverMode[1]; fewer than two characters gives a negative index.
		mFeverCutin = _feverMode[mCharacterEntity.Length-2].GetComponent<FeverCutin> ();
		feverModeObj = _feverMode[mCharacterEntity.Length-2];
		feverModeObj.SetActive (true);
		for (int i = 0; i < mCharacterEntity.Length; i++) {
			// Each slot gets the sprite of the _CutinObject entry at that member's team position,
			// not at its list index.
			mFeverCutin._girlObj[i].GetComponent<SpriteRenderer> ().sprite = _CutinObject[mCharacterEntity[i].tTeamMembersPosition].GetComponent<SpriteRenderer> ().sprite; 
		}
	}

	private void Sound()
	{
		// The spawned instance is kept in mskillSound so that removeSound can destroy it.
		mskillSound = (GameObject)Instantiate(_skillSound,transform.position,transform.rotation);
		AudioSource audioSourceSkill=mskillSound.GetComponent<AudioSource>();
		audioSourceSkill.clip=SOUND_SKILL;
		audioSourceSkill.Play();
		// Started by name, which lets StopCoroutine("removeSound") stop it.
		StartCoroutine("removeSound");
	}

	public IEnumerator removeSound()
	{
		yield return new WaitForSeconds(4f);
		Destroy(mskillSound);
	}

	public void startCutIn()
	{
		Sound();
		for (int i = 0; i < mCharacterEntity.Length; i++) {
			// The portraits are copied again here, so any change to the characters' sprites since
			// setCharacter shows in this cut-in.
			mFeverCutin._girlObj[i].GetComponent<SpriteRenderer> ().sprite = _CutinObject[mCharacterEntity[i].tTeamMembersPosition].GetComponent<SpriteRenderer> ().sprite; 
		}

		Debug.Log ("startCutIn");
		mFeverCutin.startFeverCutin();
	}

}
