/*
 * Shows a gun sprite in a list frame with two selection icons, each toggled by its own setter.
 */
using UnityEngine;

public class GunListFrameCtrl : MonoBehaviour {
	public GameObject _Gun;
	public GameObject _SelectIcon;
	public GameObject _ListSelectIcon;
	public bool isSelectGun;
	public Sprite[] _GunSprite;
	GameObject mCostume;
	GunEntity mGunEntity;
	GameObject mGun;

	// Use this for initialization
	void Start () {

	}

	public GunEntity getGun(){
		return mGunEntity;
	}

	public void initValue (GunEntity pGun) {	

		isSelectGun = false;
		_SelectIcon.SetActive (isSelectGun);
		_ListSelectIcon.SetActive (isSelectGun);

		mGunEntity = pGun;

		int aGunId = 0;
		aGunId = pGun.mGunsId - 1;

		Debug.Log ("gunId" + aGunId.ToString ());

		// Ids past the end of the sprite array fall back to the first sprite. Otherwise id 1 maps
		// to index 0.
		if(aGunId >= _GunSprite.Length)
			_Gun.GetComponent<SpriteRenderer>().sprite = _GunSprite[0];
		else
			_Gun.GetComponent<SpriteRenderer>().sprite = _GunSprite[aGunId];
	}

	/// <summary>
	/// Both setters write the shared isSelectGun flag, but each shows or hides only its own icon.
	/// </summary>
	public void setSelectGun(bool pSetCostume){
 
		isSelectGun = pSetCostume;
		_SelectIcon.SetActive(isSelectGun);
	}

	public void setListSelectGun(bool pSetCostume){
		
		isSelectGun = pSetCostume;
		_ListSelectIcon.SetActive(isSelectGun);
	}
}
