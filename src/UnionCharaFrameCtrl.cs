/*
 * Shows one character on the union screen by setting the portrait from _charaSprite at character
 * id minus one, and keeps that character for getCharacter.
 */
using UnityEngine;

public class UnionCharaFrameCtrl : MonoBehaviour {
	
	//現在選択中のキャラ
	public GameObject _Character;
	
	public Sprite[] _charaSprite;
	
	CharacterEntity mCharacter;
	
	// Use this for initialization
	void Start () {
	}
	
	public CharacterEntity getCharacter(){ return mCharacter; }
	
	public void initValue(CharacterEntity pCharacter){
		mCharacter = pCharacter;
		_Character.GetComponent<SpriteRenderer>().sprite = _charaSprite[pCharacter.mCharactersId-1];
	}
}
