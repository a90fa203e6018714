/*
 * Shows one gun's sprite in a frame, with a base icon that can be toggled. initValue takes the
 * sprite from the _GunSprite array, or, when prefabs do not come from Resources, from an asset
 * bundle. loadAsset loads that bundle, waiting first on the shared AssetBundleLoadCtrl and then
 * for completeAssetBundle.
 */
using UnityEngine;
using System.Collections;

public class GunFrameCtrl : MonoBehaviour {
	public GameObject _Gun;
	public GameObject _BaseIcon;

	public Sprite[] _GunSprite;


	public GameObject _Start;
	public bool isSetBaseGun;
	GameObject mCostume;
	GunEntity mGunEntity;
	GameObject mGun;
	public SpriteRenderer _GunSpriteRenderer;

	DLManager mDLManager;
	bool assetLoadFlg;

	// Use this for initialization
	void Start () {
		_GunSpriteRenderer = _Gun.GetComponent<SpriteRenderer>();
	}

	public GunEntity getGun(){
		return mGunEntity;
	}

	public void noSelectGun(){
		mGunEntity = null;
		_Gun.SetActive (false);
		_BaseIcon.SetActive (false);
	}

	public void initValue (GunEntity pGun) {

		isSetBaseGun = false;
		_BaseIcon.SetActive (isSetBaseGun);

		mGunEntity = pGun;

		int aGunId = 0;
		aGunId = pGun.mGunsId;
		Debug.Log ("gunId" + aGunId.ToString ());

		_Gun.SetActive (true);

		GameCtrl aGameCtrl = GameCtrl.GetInstance(); 
		if(!aGameCtrl.isPrefabFromResources) {

			// For example, gun id 3 requests the bundle named Guns3, resolved by getFilePath under
			// the Guns category.
			string assetBundleName = "Guns" + aGunId.ToString();
			mDLManager = Singleton<DLManager>.GetInstance();
			StartCoroutine(loadAsset(assetBundleName));
		} else{

			aGunId = pGun.mGunsId - 1;
			// Local sprites are indexed by id minus one, so id 3 uses _GunSprite[2]. An id past
			// the end of the array keeps the previous sprite.
			if(aGunId < _GunSprite.Length){
				_Gun.GetComponent<SpriteRenderer>().sprite = _GunSprite[aGunId];
			}
		}
	}



	public void completeAssetBundle() {
		assetLoadFlg = true;
	}






	private IEnumerator loadAsset(string fileName)
	{
		//アセットパス取得
		string path = mDLManager.getFilePath ("Guns", fileName);
		
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		while(assetCtrl.LoadAssetFlg) yield return null;
		
		assetLoadFlg = false;
		assetCtrl.LoadAssetBundle(path, this.gameObject);
		while(!assetLoadFlg) yield return null;

		// The bundle's main asset is cast to Sprite before the bundle is unloaded with false.
		_GunSpriteRenderer.sprite = (Sprite)assetCtrl.mAssetBundle.mainAsset;
		
		assetCtrl.assetUnLoad(false);
	}

	public void setBase(bool pSetBase){
		isSetBaseGun = pSetBase;
		_BaseIcon.SetActive(isSetBaseGun);
	}
}
