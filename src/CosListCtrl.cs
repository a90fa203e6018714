/*
 * Lists characters three per page, each followed by a horizontally scrollable row of costume
 * icons, one per theme from DataCtrl. Start reads the character list and starts createList.
 * createList reloads owned costumes through GameCtrl, destroys the previous row group, waits for
 * it to go and builds a new one. The paging buttons change page and run createList again. Owned
 * costumes are matched to theme slots by costume id, and only matched icons receive their costume
 * and this object as call target.
 */
using UnityEngine;
using System.Collections;

public class CosListCtrl : MonoBehaviour {
	
	GameObject mHeader;							// ヘッダーオブジェクト

	public Sprite menuSprite;					// HeaderメニューSprite

	public GameObject cosIconObj;				// コスチュームアイコンオブジェクト
	
	public CostumeEntity[] CostumeList;			// 現在の所持しているコス
	public CharacterEntity[] CharacterList;		// 現在のキャラ
	
	/// <summary>
	/// Zero-based page; page p shows characters 3p to 3p+2.
	/// </summary>
	int page;									// 表示しているページ
	public GameObject cosGroup;					// コスグループオブジェクト
	public GameObject Group;					// 生成したグループオブジェクト
	public GameObject cosView;					// コスビューオブジェクト
	public GameObject charaObj;					// キャラクターオブジェクト
	public GameObject upArrow;					// ↑アイコンオブジェクト
	public GameObject downArrow;				// ↓アイコンオブジェクト
	
	/// <summary>
	/// コスプレテーマ
	/// </summary>
	public string[] costume_thema;				// コスプレのテーマ

	// Use this for initialization
	void Start () {
		// Page 0 is shown first, so only the down arrow starts visible.
		upArrow.SetActive(false);
		downArrow.SetActive(true);	
		
		DataCtrl aData = new DataCtrl();
		
		CharacterList = GameCtrl.GetInstance().getTCharacterAll();
		
		Debug.Log(CharacterList.Length.ToString());
		
		
		StartCoroutine(createList());
	}
	
	/// <summary>
	/// viewObj
	/// コスチュームビューを起動
	/// </summary>
	/// <param name="_cos">コスチュームのエンティティ</param>
	void viewObj (CostumeEntity _cos) {
		
		// Each call spawns a new costume view and hands it the costume through setCosDate.
		GameObject viewCtrl = Instantiate(cosView) as GameObject;
		viewCtrl.SendMessage("setCosDate", _cos);
	}
	
	
	/// <summary>
	/// createList
	/// </summary>
	/// <returns>The list.</returns>
	IEnumerator createList () {
		
		GameCtrl.GetInstance().startSmallLoading();
		
		yield return StartCoroutine(GameCtrl.GetInstance().setTCosData());
		
		CostumeList = GameCtrl.GetInstance().getTCos();
		
		if(Group != null){
			Destroy(Group);
		}
		
		// Destroy only takes effect at the end of the frame, so this waits until the old group
		// compares null before the new one is built.
		while(Group != null){
			yield return 0;
		}
	
		Group = Instantiate(cosGroup) as GameObject;
		
		Group.transform.parent = cosGroup.transform.parent;
		
		DataCtrl mDatactrl = new DataCtrl();
		string[] thema = mDatactrl.getCostumeThemes ();
		
		// Three characters per page: page 1 visits n = 3, 4, 5, stopping early at the end of
		// CharacterList.
		for (int n=page*3; n < page*3+3; n ++) {
			if(n > CharacterList.Length-1){
				break;
			}
			
			GameObject mCosRotate = Instantiate(charaObj) as GameObject;
			mCosRotate.transform.parent = Group.transform;
			// The first, second and third character on a page sit at y = 2.5, 0 and -2.5.
			mCosRotate.transform.localPosition = new Vector3(-8, (2.5f-(n-page*3)*2.5f), 0);
			mCosRotate.transform.localScale = new Vector3(0.7f, 0.7f, 1);
			
			setCharacterIcon mSetCharaIcon = mCosRotate.GetComponent<setCharacterIcon>();
			mSetCharaIcon.setIcon(CharacterList[n]);
			
			CostumeEntity[] masCos = mDatactrl.getCharacterMasterList(CharacterList[n].mCharactersId);
			
			// Without owned costume data, only the first character icon of the page is placed.
			if(CostumeList == null){
				break;
			}
			
			GameObject CostScroolObj = new GameObject();
			CostScroolObj.transform.parent = Group.transform;
			CostScroolObj.transform.localPosition = new Vector3(0, 0, 0);
			
			BoxCollider mBoxCollider = CostScroolObj.AddComponent<BoxCollider>();
			mBoxCollider.size = new Vector3(12, 2, 0);
			// n%3 equals n-page*3, so the touch area lines up with the row of the character icon.
			mBoxCollider.center = new Vector3(0, (n%3 * -2.5f)+2.5f, 0);
			
			TouchDownCtrl mDownCtrl = CostScroolObj.AddComponent<TouchDownCtrl>();
			mDownCtrl._RecvObject = CostScroolObj;
			mDownCtrl._RecvMethod = "dragStart";
			mDownCtrl._ScaleUp = false;
			
			ScrollObjCtrl scroolCtrl = CostScroolObj.AddComponent<ScrollObjCtrl>();
			scroolCtrl.distance = 2.2f;
						
			// Slots follow theme order; a theme with no master costume of that name leaves its
			// slot null.
			CostumeEntity[] setCostumes = new CostumeEntity[thema.Length];
			for(int i=0; i<thema.Length; i ++){
				
				for(int j=0; j<masCos.Length; j ++){
					
					if(masCos[j].mCostumesName == thema[i]){
						setCostumes[i] = new CostumeEntity();
						setCostumes[i].Clone(masCos[j]);
						
						break;
					}
					
				}
			}
			
			masCos = setCostumes;
			
			Debug.Log(CharacterList[n].mCharactersName);
			
			for( int i=0; i<masCos.Length; i ++){
				scroolCtrl.SetScroolFlg = true;
				bool havFlg = false;
				int selectNum = 0;
				
				GameObject cosObj = Instantiate(cosIconObj) as GameObject;
				
				cosObj.transform.parent = CostScroolObj.transform;
				// Icons step 2.2 to the right from x = -6, so the fifth slot sits at 2.8.
				cosObj.transform.localPosition = new Vector3(-6+i*2.2f, (2.5f-(n-page*3)*2.5f), 0);
				cosObj.transform.localScale = new Vector3(0.9f, 0.9f, 1);
				
				TouchDownCtrl cosDown = cosObj.AddComponent<TouchDownCtrl>();
				cosDown._RecvMethod = "CosDown";
				
				Debug.Log(masCos[i] != null ? masCos[i].mCostumesId.ToString() : "null");
				// A null slot skips the search and counts as not owned.
				for(int r=0; masCos[i] != null && r<CostumeList.Length; r ++){
					if(masCos[i].mCostumesId == CostumeList[r].mCostumesId){
						selectNum = r;
						havFlg = true;
						break;
					}
				}
				
				// Slots that are not owned keep the prefab's default look and get no costume or
				// call target.
				if(havFlg){
					Debug.Log(CostumeList[selectNum].mCostumesId.ToString());
					CosIconView mCosIconView = cosObj.GetComponent<CosIconView>();
					mCosIconView.setCos(CostumeList[selectNum]);
					mCosIconView.setCallObj(gameObject);	
				}
				
			}
			
			// Allows scrolling left by one spacing per extra slot; five slots give -8.8.
			scroolCtrl.scrollMin = (masCos.Length-1)*-2.2f;
		}
		
		GameCtrl.GetInstance().stopSmallLoading();
		
		Resources.UnloadUnusedAssets ();
	}
	
	
	/// <summary>
	/// actionBtnTop
	/// </summary>
	void actionBtnTop () {
		
		page --;
		if(page < 0){
			// Wraps to the last page: 7 characters give (7-1)/3 = 2.
			page = (CharacterList.Length-1)/3;
		}
		
		Debug.Log (page.ToString());
		
		StartCoroutine(createList());
		
		upArrow.SetActive (false);
		downArrow.SetActive (true);
	}
	
	
	/// <summary>
	/// actionBtnBottom
	/// </summary>
	void actionBtnBottom () {
		
		page ++;
		
		// Wraps to page 0 once the page start passes the last index; with 7 characters, page 3
		// starts at 9 > 6.
		if(page*3 > CharacterList.Length-1){
			page = 0;
		}
		
		upArrow.SetActive (true);
		downArrow.SetActive (false);
		
		StartCoroutine(createList());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Headers the object.
	/// </summary>
	/// <param name="obj">Object.</param>
	void headerObj(GameObject obj){
		// Kept so OnEnable can send the sprite again when the panel is shown again.
		mHeader = obj;
		mHeader.SendMessage ("setMenuSprite", menuSprite);
	}
	
	
	/// <summary>
	/// OnEnable this instance.
	/// </summary>
	void OnEnable () {
		if (mHeader != null) {
			mHeader.SendMessage ("setMenuSprite", menuSprite);
		}
	}
}
