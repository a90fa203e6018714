/*
 * Builds the row of character buttons and opens the detail view for the one that is touched. Start
 * fetches the character list and walks charaArrange in order. For each id it finds, it clones the
 * button prefab under CharacterBox, names the clone by id, picks a locked or unlocked sprite and
 * places it along x. actionBtnCharacter reads the id back from the touched object's name. It
 * spawns a ViewCharacter, passes it the header, order, list and matching slot, then hides this
 * list until that view reactivates it.
 */
using UnityEngine;

public class CharacterListCtrl : MonoBehaviour {
	public CharacterEntity[] charaList;
	public Sprite[] lockCharaSprite;
	public Sprite[] unLockCharaSprite;
	public GameObject character;
	public GameObject CharacterBox;
	public GameObject CharacterView;
	
	GameObject mCharaView;
	
	public Sprite bg;
	
	GameObject mHeader;						//	画面下のヘッダー　（スプライトの変更を流すだけ）
	public Sprite menuSprite;
	
	//ここの並びに合わせてボタンを作製するので、順番を間違えないように
	public int[] charaArrange = new int[6]{3,2,1,5,4,6};
	
	void Start()
	{
		//背景スプライト設定
		GameCtrl.GetInstance().setBgSprite(bg);

		charaList = GameCtrl.GetInstance().getTCharacterAll();
		for(int j = 0; j < charaArrange.Length; ++j){
			for(int i = 0; i < charaList.Length; i++){
				if(charaArrange[j] == charaList[i].mCharactersId)
				{
					GameObject chara = Instantiate(character)as GameObject;
					chara.transform.parent = CharacterBox.transform;
					chara.GetComponent<TouchUpCtrl>()._RecvObject = gameObject;
					chara.name = charaList[i].mCharactersId.ToString();
					if(charaList[i].tCharactersUnlocked == 1)
					{
						chara.GetComponent<SpriteRenderer>().sprite = unLockCharaSprite[charaList[i].mCharactersId-1];
						Debug.Log("havCharacter" + charaList[i].mCharactersName);
					}
					else
					{
						// Sprite arrays are indexed by id minus one, so ids start at 1; a locked
						// button also loses its collider, so only unlocked buttons can be touched.
						chara.GetComponent<SpriteRenderer>().sprite = lockCharaSprite[charaList[i].mCharactersId-1];
						Debug.Log("nonCharacter" + charaList[i].mCharactersName);
						chara.collider.enabled = false;
					}
					// The x position comes from the slot in the order array, not from the entity's
					// place in the list: slot 2 lands at -6.5 + 2 * 2.6 = -1.3.
					chara.transform.localPosition = new Vector3(-6.5f+j*2.6f,0,0);
					break;
				}
			}
		}
		
	}
	
	void headerObj(GameObject obj){
		mHeader = obj;
	}
	
	/// <summary>
	/// CharacterBoxが表示された場合
	/// </summary>
	void OnEnable(){
		if( mHeader != null ){
			mHeader.SendMessage( "setMenuSprite", menuSprite );
		}
	}
	void actionBtnCharacter(GameObject pObj)
	{
		int charaMasterId = int.Parse(pObj.name);
		Debug.Log("CharacterMasterId"+charaMasterId);
		
		mCharaView = Instantiate( CharacterView )as GameObject;
		mCharaView.transform.parent = transform.parent;
		gameObject.SetActive(false);
		
		ViewCharacter mView = mCharaView.GetComponent<ViewCharacter>();
		
		if( mHeader != null ){
			mView.headerObj(mHeader);
		}
		
		mView.setArray(charaArrange);
		mView.setCharaList(charaList);
		
		for(int i = 0;i < charaArrange.Length;i++)
		{
			if(charaArrange[i]==charaMasterId)
			{
				mView.setSelectNo(i);
				break;
			}
		}
		
		mView.setBackObj(gameObject);
	}
	
}
