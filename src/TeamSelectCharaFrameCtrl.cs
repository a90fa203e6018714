/*
 * Shows the detail panel for the character currently chosen in team select, or a no-selection
 * label instead. initValue turns the panel parts on, picks the portrait and word sprites by
 * 1-based character id, and fills in level, attack, skill name and gun name. NoSelect clears the
 * stored character and shows only the label. setMainCtrl stores the TeamEditTopCtrl taken from a
 * given object.
 */
using UnityEngine;

public class TeamSelectCharaFrameCtrl : MonoBehaviour {

	//現在選択中のキャラ
	public GameObject _Character;
	public GameObject _Word;
	public GameObject _Detail;
	public GameObject _NoLabel;
	public GameObject _BtnChangeGun;
	
	public Sprite[] _charaSprite;
	public Sprite[] _wordSprite;
	TeamEditTopCtrl mMainCtrl;


	public GameObject _ValueLevel;
	public GameObject _ValueAttack;
	public GameObject _ValueSkillType;
	public GameObject _ValueMagic;
	public GameObject _ValueSetGun;

	CharacterEntity mCharacter;

	public CharacterEntity getCharacter(){ return mCharacter; }

	public void setMainCtrl(GameObject pObj){
		mMainCtrl = pObj.GetComponent<TeamEditTopCtrl>();
	}

	
	public void initValue(CharacterEntity pCharacter){
		_NoLabel.SetActive(false);
		_Character.SetActive(true);
		_Word.SetActive(true);
		_Detail.SetActive(true);
		_BtnChangeGun.SetActive(true);

		mCharacter = pCharacter;

		_Character.GetComponent<SpriteRenderer>().sprite = _charaSprite[pCharacter.mCharactersId-1];
		_Word.GetComponent<SpriteRenderer>().sprite = _wordSprite[pCharacter.mCharactersId-1];

		//3 is SuperGirlID
		if(pCharacter.costumeEntity.mCostumesId == 3){
			_Character.GetComponent<SpriteRenderer>().sprite = _charaSprite[5];
		}

		_ValueLevel.gameObject.GetComponent<TextMesh>().text = pCharacter.tCharactersLevel.ToString();
		_ValueAttack.gameObject.GetComponent<TextMesh>().text = pCharacter.tCharactersAttack.ToString();
		_ValueSkillType.gameObject.GetComponent<TextMesh>().text = pCharacter.costumeEntity.mSkillEffectsName;
		_ValueSetGun.gameObject.GetComponent<TextMesh>().text = pCharacter.gunEntity.mGunsName;

		// The change-gun button is rewired on every init to send ChangeGun to this object.
		_BtnChangeGun.GetComponent<TouchUpCtrl>()._RecvObject = gameObject;
		_BtnChangeGun.GetComponent<TouchUpCtrl>()._RecvMethod = "ChangeGun";
	}
	public void NoSelect(){
		mCharacter = null;

		_NoLabel.SetActive(true);
		_Character.SetActive(false);
		_Word.SetActive(false);
		_Detail.SetActive(false);
		_BtnChangeGun.SetActive(false);
	}
	
	public void actionChangeGun(GameObject pObj)
	{
		Debug.Log(pObj.name);
	}
}
