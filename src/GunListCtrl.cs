/*
 * Shows the player's guns in pages of 18 on a 6 by 3 grid, reusing up to 18 GunIconView objects
 * that setGunList fills or hides, and marks guns equipped by any character. Sell mode collects up
 * to five guns in priceList, kept packed at the front; the shown selection number is the slot
 * index plus one. Confirming through the sell window runs sellCompleteCoroutine. It adds the sale
 * price to the player's coins, saves it, deletes the guns locally and on the server, and reloads
 * the list. Each server call is awaited by polling isDataSave, which CompleteData sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GunListCtrl : MonoBehaviour {
	
	private GunEntity[] haveGun;						// 現在の所持している装備
	int page;											// 現在のページ
	
	public GameObject gunIconObj;						// 装備アイコンオブジェクト
	public GameObject gunGroup;							// 装備のグループルートオブジェクト
	
	/// <summary>
	/// Guns selected for sale, filled from the front; at most five can be chosen.
	/// </summary>
	public GunEntity[] priceList = new GunEntity[5];	// 売却武器のリスト
	
	public GameObject btnBottom;
	public GameObject btnTop;
	
	
	private List<Sprite> gunsSprite = new List<Sprite>();									// タグのアイコン
	private List<int> gunsMId = new List<int>();									// tagのmasterId
	
	private GameObject[] gunObjs;										// 武器オブジェクトリスト
	private GunIconView[] gunObjsIcon;									// 武器スクリプトキャッシュ
	
	public TextMesh gunHavNum;
	
	public GameObject viewGun;

	
	/// <summary>
	/// 0 is normal viewing and 1 is sell selection; the value also indexes ModeMessageSprite.
	/// </summary>
	private int buyMode = 0;													// 売却モード
	public SpriteRenderer ModeMessage;
	public Sprite[] ModeMessageSprite;
	public CharacterEntity[] TcharacterList;
	
	private GameObject tapObj;
	
	private int getMoney;
	
	/// <summary>
	/// Set by CompleteData and polled by sellCompleteCoroutine, which clears it before each awaited
	/// request.
	/// </summary>
	private bool isDataSave;													// データ保存完了フラグ
	
	// Use this for initialization
	void Start () {
		
		StartCoroutine (setStart());
	}
	
	IEnumerator setStart () {
		
		GameCtrl.GetInstance().startSmallLoading();
		
		// Characters load before guns so TcharacterList exists when setGunList marks equipped
		// guns.
		yield return StartCoroutine (GameCtrl.GetInstance().setTCharaDataAll());
		GameCtrl.GetInstance().setTCharaData ();
		TcharacterList = GameCtrl.GetInstance().getTCharacter();
		yield return StartCoroutine (GameCtrl.GetInstance().setTGun ());

		haveGun = GameCtrl.GetInstance().getTGun ();
		if ( haveGun != null ) {
			
			Debug.Log (haveGun.Length.ToString());
			
			// One entry per grid cell, created lazily by setGunList and reused across pages.
			gunObjs = new GameObject[18];
			gunObjsIcon = new GunIconView[18];
			
			// Up to 18 guns fit on one page, so the paging buttons are hidden; 19 guns keep them.
			if(haveGun.Length < 19){
				btnBottom.SetActive (false);
				btnTop.SetActive (false);
			}
			
			PlayerEntity _player =  GameCtrl.GetInstance().getPlayer();
			gunHavNum.text = haveGun.Length+"/"+_player.gunBoxMax;
			setGunList ();
		}
		
		GameCtrl.GetInstance().stopSmallLoading();
	}
	
	
	/// <summary>
	/// 売却ボタン
	/// </summary>
	void actionBtnBuy () {
		
		// The first press only enters sell mode; a press while in sell mode goes on to the
		// confirmation.
		if(buyMode == 1){
			buyAction();
		} else {
			
			buyMode = 1;
		}
		
		ModeMessage.sprite = ModeMessageSprite[buyMode];
	}
	
	/// <summary>
	/// actionBtnView
	/// レア度順再表示
	/// </summary>
	void actionBtnView () {
		
		// Selection sort by ascending rarity on a copy, nulling each picked entry so it is not
		// picked again. The strict comparison keeps earlier guns first on ties, so rarities 3, 1,
		// 3 give indices 1, 0, 2.
		GunEntity[] mArray = (GunEntity[])haveGun.Clone();
		
		GunEntity[] sortArray = new GunEntity[haveGun.Length];
		
		int rareNum = 999;
		for(int i = 0; i < sortArray.Length; i ++) {
			rareNum = 999;
			int selectNum = i;
			for(int n = 0; n < mArray.Length; n ++){
				if(mArray[n] != null){
					
					if(rareNum > mArray[n].mGunRarity){
						Debug.Log ("setGunData:"+n);
						
						selectNum = n;
						rareNum = mArray[n].mGunRarity;
					}
				}
			}
			
			sortArray[i] = mArray[selectNum];
			mArray[selectNum] = null;
		}
		
		// The sorted list starts again at the first page.
		page = 0;
		
		haveGun = sortArray;
		
		setGunList ();
	}
	
	/// <summary>
	/// 売却アクション
	/// </summary>
	void buyAction(){
		Debug.Log ("buyAction");
		
		int gunCount = 0;
		int gunPrice = 0;
		// Counts the filled slots and totals their sell prices.
		for(int i = 0; i < priceList.Length; i ++){
			if(priceList[i] != null){
				gunCount ++;
				gunPrice += priceList[i].mGunsPriceSell;
			}
		}
		
		if(gunCount > 0){
			AlertViewCtrl.Instance.OpenSellWindow(gameObject, gunCount, gunPrice);
		} else {
			// With nothing selected, sell mode ends and actionBtnSelect's caller shows the normal
			// message sprite.
			buyMode = 0;
		}
		
		// Kept for sellCompleteCoroutine, which adds it to the player's coins.
		getMoney = gunPrice;
	}
	
	
	/// <summary>
	/// ページを戻す
	/// </summary>
	void actionBtnTop () {
		
		page --;
		if(page < 0){
			// Wraps to the last page: 40 guns give (40-1)/18 = 2.
			int pagex = (haveGun.Length-1)/18;
			page = pagex;
		}
		
		setGunList ();
	}
	
	void sellCancel () {
		
		// Drops the whole selection but stays in sell mode.
		for(int i=0; i<priceList.Length; i++){
			priceList[i] = null;
		}
		
		setSelectIcon ();
	}
	
	
	void sellComplete () {
	
		AlertViewCtrl.Instance.OpenNetWorkWindw();
		
		GameCtrl.GetInstance().startSmallLoading();
		
		StartCoroutine (sellCompleteCoroutine());
	}
	
	IEnumerator sellCompleteCoroutine () {
		
		isDataSave = false;
		
		PlayerEntity aPlayer = GameCtrl.GetInstance().getPlayer();
		// Coins change on the cached player before the server save.
		aPlayer.coins += getMoney;
		
		BGApi_user.Instance.updateUserParamData(aPlayer, CompleteData);
		
		while(!isDataSave){
			yield return 0;
		}
		
		int count = 0;
		for(int i=0; i<priceList.Length; i++){
			if(priceList[i] != null){
				count ++;
			}
		}
			
		// Copies the first count slots, which matches the selection because priceList is kept
		// packed.
		GunEntity[] removeGune = new GunEntity[count];
		for(int i=0; i<removeGune.Length; i++){
			removeGune[i] = priceList[i];
		}
		
		// Deletes from the local database first, then on the server; only the server callback is
		// awaited.
		DatabaseThread.Instance.GunDelete(removeGune);
		
		BGApi_gun.Instance.DeleteGunList(removeGune, CompleteData);
		
		isDataSave = false;
		
		while(!isDataSave){
			yield return 0;
		}
		
		
		// The selection is cleared only after both requests report back.
		for(int i=0; i<priceList.Length; i++){
			priceList[i] = null;
		}
		
		// Reloads owned guns and redraws the current page with the new count.
		yield return StartCoroutine (GameCtrl.GetInstance().setTGun ());
		DataCtrl _data = new DataCtrl();
		haveGun = GameCtrl.GetInstance().getTGun ();
		setGunList ();
		PlayerEntity _player = GameCtrl.GetInstance().getPlayer();
		gunHavNum.text = haveGun.Length+"/"+_player.gunBoxMax;
		
		AlertViewCtrl.Instance.CloseWindow();
		
		GameCtrl.GetInstance().stopSmallLoading();
	}
	
	/// <summary>
	/// データ保存処理
	/// </summary>
	/// <param name="dic">Dic.</param>
	void CompleteData (System.Collections.IDictionary dic) {
		// Shared callback for every awaited request; the dictionary is not read.
		isDataSave = true;
	}
	
	void updateUserDate (System.Collections.IDictionary dic) {
		
		int dataRem = 0;
		for(int i=0; i<priceList.Length; i++){
			if(priceList[i] != null){
				dataRem ++;
			}
		}
		
		// 所持武器のエンティティ構造体を作成
		GunEntity[] _HaveGuns = new GunEntity[dataRem];
		
		// Same packed-front copy as in sellCompleteCoroutine.
		for(int i=0; i<dataRem; i ++){
			_HaveGuns[i] = priceList[i];
		}
		
		// 保存したデータをローカルから削除する
		BGApi_gun.Instance.DeleteGunList(_HaveGuns, removeCompleteGun);
	}
	
	void removeCompleteGun (System.Collections.IDictionary dic) {
		
		for(int i=0; i<priceList.Length; i++){
			priceList[i] = null;
		}
		
		DataCtrl mDataCtrl = new DataCtrl();
		// Reloads guns from DataCtrl rather than from GameCtrl.
		haveGun = mDataCtrl.getTGunsList(string.Empty);
		
		setGunList ();
		
		PlayerEntity mPlayerEntity = GameCtrl.GetInstance().getPlayer();
		gunHavNum.text = haveGun.Length+"/"+mPlayerEntity.gunBoxMax;
		
		AlertViewCtrl.Instance.CloseWindow();
	}
	
	
	void actionBtnSelect ( GunEntity gun ) {
		
		if(buyMode == 0){
			
			GameObject objx = Instantiate(viewGun) as GameObject;
			objx.SendMessage("setGunDate", gun);
			
		} else {
			// 売却モード
			
			bool setGunIS = false;
			// Guns equipped by any character cannot be selected for sale.
			for(int i=0; i<TcharacterList.Length; i++){
				if(TcharacterList[i].gunEntity.tGunsId == gun.tGunsId){
					setGunIS = true;
					break;
				}
			}
			
			if(!setGunIS){
				
				Debug.Log ("selectGunDate");
				// 対象の武器がすでに選択されているか検査
				int mnum = checkGunDate(gun);
				
				// Choosing a selected gun again deselects it and closes the gap, so the selection
				// numbers stay continuous.
				if(mnum != -1){
					// すでに登録されている
					
					// 登録を解除して選択肢を取る
					selectRemoveGunDate(mnum);
					
					sortSelectGunDate ();
					
				} else {
					
					// 選択肢を作成
					setSelectGundDate(gun);
				}
				
				setSelectIcon ();
			}
		}
	}
	
	
	void setSelectGundDate ( GunEntity gun ) {
		// Fills the first empty slot; if all five are full, the gun is not added.
		for(int i=0; i<priceList.Length; i++){
			if(priceList[i] == null){
				priceList[i] = gun;
				break;
			}
		}
	}
	
	void sortSelectGunDate () {
		
		bool sortflg = false;
		// Pulls the next filled slot into each gap. After slot 1 is removed from A, B, C, D,
		// empty, the list becomes A, C, D, empty, empty. The loop stops at a gap only if nothing
		// has been moved yet and no later slot is filled.
		for(int i=0; i<priceList.Length; i++){
			if(priceList[i] != null){
				continue;
			}
			
			for(int n=i+1; n<priceList.Length; n++){
				if(priceList[n] != null){
					priceList[i] = priceList[n];
					priceList[n] = null;
					sortflg = true;
					break;
				}
			}
			
			if(!sortflg){
				break;
			}
		}
	}
	
	void selectRemoveGunDate (int num) {
		priceList[num] = null;
	}
	
	int checkGunDate (GunEntity gun) {
		int rNum = -1;
		// Matches by tGunsId and returns the slot index, or -1 when the gun is not selected.
		for(int i = 0; i < priceList.Length; i ++) {
			if(priceList[i] != null){
				if(priceList[i].tGunsId == gun.tGunsId){
					rNum = i;
					break;
				}
			}
		}
		
		return rNum;
	}
	
	/// <summary>
	/// ページを進める
	/// </summary>
	void actionBtnBottom () {
		
		// Index of the last page; going past it wraps to page 0.
		int pagex = (haveGun.Length-1)/18;
		page ++;
		
		if(page > pagex){
			page = 0;
		}
		
		setGunList ();
	}
	
	/// <summary>
	/// 武器オブジェクトを非表示にする
	/// </summary>
	void removeGunList () {
		for(int i = 0; i < gunObjs.Length; i ++) {
			if(gunObjs[i] != null){
				gunObjs[i].SetActive (false);
			}
		}
	}
	
	void setSelectIcon () {
		for(int i = 0; i < 18; i ++) {
			if(gunObjs[i] != null){
				// Cell i on page p shows haveGun[i + 18p].
				if(i+page*18 < haveGun.Length){
					
					int selectNum = checkGunDate(haveGun[i+page*18]);
					if(selectNum == -1){
						// 選択肢が解除された
						gunObjsIcon[i].cancelObj();
					} else {
						// 選択された
						gunObjsIcon[i].selectObj();
						gunObjsIcon[i].selectObjNum(selectNum+1);
					}
				}
			}
		}
	}
			
	void setGunList () {
		
		for(int i = 0; i < 18; i ++) {
			if(i > 17){
				break;
			}
			
			// Cells past the end of the list are hidden, not destroyed.
			if(i+page*18 >= haveGun.Length){
				if(gunObjs[i] != null){
					gunObjs[i].SetActive(false);
				}
			} else {
				
				if(gunObjs[i] == null){
					gunObjs[i] = Instantiate(gunIconObj) as GameObject;
					gunObjs[i].transform.parent = gunGroup.transform;
					// Six columns spaced 2.2 from x = -5.5, with rows at 2.2, 0 and -2.2; cell 7
					// lands at (-3.3, 0).
					gunObjs[i].transform.localPosition = new Vector3(-5.5f+i%6*2.2f, (2.2f-(i/6)*2.2f), 0);
					gunObjsIcon[i] = gunObjs[i].GetComponent<GunIconView>();
				}
				
				if(!gunObjs[i].activeInHierarchy){
					gunObjs[i].SetActive(true);
				}
				
				bool haveChara = false;
				for(int n=0; n<TcharacterList.Length; n++){
					if(TcharacterList[n].gunEntity.tGunsId == haveGun[i+page*18].tGunsId){
						haveChara = true;
						break;
					}
				}
				
				// Clears the previous page's picture before setGun loads the new one
				// asynchronously.
				gunObjsIcon[i].gun.sprite = null;
				
				gunObjsIcon[i].setGun(haveGun[i+page*18]);
				
				// Set after setGun because setGun hides the equipped mark.
				if(haveChara){
					gunObjsIcon[i].weaponObj (true);
				}
			}
		}
		
		// Selection marks depend on the new page mapping, so they are redrawn last.
		setSelectIcon ();
		
		Resources.UnloadUnusedAssets ();
	}
}
