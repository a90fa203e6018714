/*
 * Fills a button box's portrait sprite and text meshes from one CharacterEntity. It keeps that
 * entity so callers can read it back through getCharacter.
 */
using UnityEngine;

public class BtnSubBoxCtrl : MonoBehaviour
{

	public GameObject _ValueAtk ;
	public GameObject _ValueCost ;
	public GameObject _ValueHP ;
	public GameObject _ValueLevel;
	public GameObject _ValueCharaName;
	public GameObject _ValueSkill;
	public GameObject _Character;

	public Sprite[] _charaSprite;

	private CharacterEntity mCharacter;


	// Use this for initialization
	void Start () {
	
	}

	public CharacterEntity getCharacter(){
		return mCharacter;
	}

	public void initValue(CharacterEntity pCharacter){

		mCharacter = pCharacter;

		// Character ids are used as 1-based indexes into _charaSprite, so id 1 picks element 0. An
		// id of 0, or one above the array length, throws.
		_Character.GetComponent<SpriteRenderer> ().sprite = _charaSprite [pCharacter.mCharactersId - 1];
		_ValueCharaName.GetComponent<TextMesh> ().text = pCharacter.mCharactersName;
		_ValueLevel.GetComponent<TextMesh> ().text = pCharacter.tCharactersLevel.ToString();
		_ValueAtk.GetComponent<TextMesh> ().text = pCharacter.tCharactersAttack.ToString();
		_ValueSkill.GetComponent<TextMesh> ().text = pCharacter.getLeaderSkillName(); 
		
	}


}
