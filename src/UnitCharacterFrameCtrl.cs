/*
 * Shows one character cell on the unit screen. initValue shows a plain character with portrait,
 * color property icon and name. initValueCostume shows a costume cell: it halves the portrait,
 * destroys the property object and picks the costume sprite through ChangeCostume. ChangeCostume
 * can be called again later to switch the image. setBlackView shows or hides a dark cover over the
 * cell.
 */
using UnityEngine;

public class UnitCharacterFrameCtrl : MonoBehaviour {

	//現在選択中のキャラ
	public GameObject _Character;
	public GameObject _Property;
	public GameObject _LblName;
	public GameObject _GirlOff;
	public GameObject _GirlOn;
	public GameObject _BlackView;

	
	public Sprite[] _charaSprite;
	public Sprite[] _propertySprite;

	public Sprite[] _costumeCharaSprite;

	public bool isCostumeChange;

	CharacterEntity mCharacter;
	
	// Use this for initialization
	void Start () {
	}
	
	public CharacterEntity getCharacter(){ return mCharacter; }
	
	public void initValue(CharacterEntity pCharacter){
		_GirlOn.SetActive(true);
		_GirlOff.SetActive(false);
		_BlackView.SetActive(false);

		mCharacter = pCharacter;
		_Character.GetComponent<SpriteRenderer>().sprite = _charaSprite[pCharacter.mCharactersId-1];
		_Property.GetComponent<SpriteRenderer>().sprite = _propertySprite[pCharacter.costumeEntity.mCostumesColor-1];
		_LblName.gameObject.GetComponent<TextMesh>().text = pCharacter.mCharactersName;
	}

	public void initValueCostume(CharacterEntity pCharacter){
		_GirlOn.SetActive(false);
		_GirlOff.SetActive(false);
		_BlackView.SetActive(false);
		
		mCharacter = pCharacter;
		
		_Character.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		_Character.GetComponent<SpriteRenderer>().sprite = _costumeCharaSprite[0];
		
		// Destroyed rather than hidden, so this cell has no property icon from here on.
		Destroy(_Property);
		
		_LblName.gameObject.GetComponent<TextMesh>().text = pCharacter.mCharactersName;

		Debug.Log (pCharacter.costumeEntity.mCostumesId.ToString () + "costumeid");

		ChangeCostume (pCharacter.costumeEntity.mCostumesId);
	}

	public void ChangeCostume(int pCosId){
		Debug.Log (pCosId.ToString ());
		// Costume ids are 1-based: id 1 shows _costumeCharaSprite[0].
		int i = pCosId - 1;
		_Character.GetComponent<SpriteRenderer>().sprite = _costumeCharaSprite[i];
	}

	public void setBlackView(bool pNoSelect){
		_BlackView.SetActive(pNoSelect);
	}
}
