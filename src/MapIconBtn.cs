/*
 * Controls one chapter icon on the map. Each frame it shows or hides itself from isAvailable and
 * blocks its TouchUpCtrl while the map is moving. For chapters 1 to 6, setCharacter copies the
 * matching character and, if it is unlocked, loads its sd costume sprite through the shared
 * AssetBundleLoadCtrl. That load waits on the loader's busy flag and then on completeAssetBundle.
 * The point marker is hidden when this character is unlocked but some other character is still
 * locked.
 */
using UnityEngine;
using System.Collections;

public class MapIconBtn: MonoBehaviour {
	public MapMove mapMove;
	public bool isEvent;
	public bool isAvailable;
	public MChapter mChapter;
	public int mapId;
	public MapIconPointCtrl mapIconPointCtrl;
	public CharacterEntity mapCharacter;
	public TouchUpCtrl touchUpCtrl;
	public bool lockFlg;

	private bool assetLoadFlg;

	void Start () {
		if(GetComponentInChildren<MapIconPointCtrl>() != null){
			mapIconPointCtrl = GetComponentInChildren<MapIconPointCtrl>();
		}
		
		if(GameObject.Find("WholeMap").GetComponent<MapMove>() != null) {
			mapMove = GameObject.Find("WholeMap").GetComponent<MapMove>();
		}
		
		touchUpCtrl = gameObject.GetComponent<TouchUpCtrl>();
	}
	
	public void completeAssetBundle() {
		assetLoadFlg = true;
	}

	private IEnumerator loadCharacter(string pPath) {
		DLManager mDLManager = Singleton<DLManager>.GetInstance();
		string path = mDLManager.getFilePath("Costumes", pPath);
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		// Waits for any load already running on the shared loader before starting this one.
		while (assetCtrl.LoadAssetFlg) {
			yield return null;
		}
		assetLoadFlg = false;
		assetCtrl.LoadAssetBundle(path, gameObject);
		while (!assetLoadFlg) {
			yield return null;
		}
		GameObject copyObj = (GameObject)assetCtrl.mAssetBundle.mainAsset;
		copyObj = Instantiate(copyObj) as GameObject;
		copyObj.transform.parent = transform;
		copyObj.transform.localScale = new Vector3(1f, 1f, 1f);
		// The copy is placed 1.8 units below the icon and shifted -0.1 in z.
		copyObj.transform.localPosition = new Vector3(0f, -1.8f, -0.1f);
		assetCtrl.assetUnLoad(false);
		
		GameCtrl mGameCtrl = GameCtrl.GetInstance();
		SpriteRenderer spriteRenderer = copyObj.GetComponent<SpriteRenderer>();
		spriteRenderer.material = GameCtrl.GetInstance()._SpriteCustom;
		// Tinting at half brightness darkens the character sprite.
		spriteRenderer.color = new Color(0.5f, 0.5f, 0.5f, 1f);
	}

	void Update () {
		if (isAvailable) {
			gameObject.SetActive(true);
			
			if(mapMove.isMapMoving){
				touchUpCtrl.enabled = false;
			}else{
				touchUpCtrl.enabled = true;
			}
		} else {
			// Once the object is inactive, Update no longer runs, so only outside code can set the
			// icon active again.
			gameObject.SetActive(false);
		}
	}
	public void setStatus(MapIconPointCtrl.MAP_STATUS status) {
		// GetComponentInChildren is re-run only while the point is active, as by default it skips
		// inactive children.
		if(mapIconPointCtrl.gameObject.activeInHierarchy){
			mapIconPointCtrl = GetComponentInChildren<MapIconPointCtrl>();
			mapIconPointCtrl.setStatusAnimation(status);
		}
	}
	
	public void setChapter(MChapter pMChapter){
		mChapter = pMChapter;
		mapId = mChapter.id;
	}

	public IEnumerator setCharacter() {
		if (mapId < 7) {
			CharacterEntity[] characterList = GameCtrl.GetInstance().getTCharacterAll();
			mapCharacter = new CharacterEntity();
			Debug.Log(mapId + ";" + characterList.Length);
			// Chapter ids are 1-based: mapId 3 copies characterList[2].
			mapCharacter.Clone(characterList[mapId-1]);
			// Stays true only if every character is unlocked.
			bool characterListFlg = true;
			for (int i = 0; i < characterList.Length; i++) {
				if (characterList[i].tCharactersUnlocked == 0) {
					characterListFlg = false;
				}
			}
			if (mapCharacter.tCharactersUnlocked == 1) {
				// unlockの際は描画
				yield return StartCoroutine(SingletonMonoBehaviour<DatabaseThread>.Instance.getCostumeResourcePath(mapCharacter.costumeEntity.mCostumesId, "sd"));
				string path = SingletonMonoBehaviour<DatabaseThread>.Instance.ResourcesPath;
				StartCoroutine(loadCharacter(path));
				yield return new WaitForSeconds(0f);
				if(!characterListFlg) {
					lockFlg = true;
					mapIconPointCtrl.gameObject.SetActive(false);
				}
			}
		}
	}
	
	public bool getIsEvent(){
		return isEvent;
	}

	public int getMapId(){
		return mapId;
	}
	
	public MChapter getMChapter(){
		return mChapter;
	}
}
