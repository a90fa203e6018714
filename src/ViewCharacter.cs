/*
 * Detail screen for one character, opened by the list screen with the display order, the full list
 * and the selected slot. setSelectNo maps a slot to an entity through arrayId and calls setChara.
 * setChara fills the text fields, rebuilds the eight-heart affection row, scales the exp bar and
 * starts loading the portrait. The arrow buttons step countSelect with wraparound; a locked
 * character is passed over by stepping again in the same direction. actionViewChange toggles two
 * sub-windows, and actionBack destroys this screen and reactivates the list object given to
 * setBackObj.
 */
using UnityEngine;
using System.Collections;

public class ViewCharacter : MonoBehaviour {
	
	public Sprite[] loveSprite;
	
	public GameObject nowExp;
	public TextMesh expText;//何を表現しているか
	public SpriteRenderer LoveGage;//何を表現しているか
	public TextMesh skillName;
	public TextMesh skillDescription;
	public TextMesh gunTypeName;
	public TextMesh gunTypeDescription;
	public TextMesh LvText;
	public TextMesh AttackText;
	public TextMesh LoveLvText;
	public GameObject center;
	public GameObject centerWindow;
	public SpriteRenderer character;
	public GameObject LoveParent;
	public GameObject[] ViewWindow;
	
	public GameObject ListObj;
	
	public TextMesh heightText;
	public TextMesh likeText;
	public TextMesh disLikeText;
	
	int count = 0;
	public int countSelect = 0;
	
	public CharacterEntity[] charalist;
	
	public TextMesh profilText;
	public TextMesh charaNameText;
	public Sprite[] charaName;
	
	public GameObject mHeader;
	
	public int[] arrayId;
	Sprite mSprite;
	
	public MainCharacterSpriteCtrl Character;
	
	bool assetLoadFlg;
	
	// Use this for initialization
	void Start () {
		ViewWindow[0].SetActive(true);
		ViewWindow[1].SetActive(false);
		
		// The center piece is cloned 360 times at 0.02 steps, covering 0 to 7.18. The template is
		// then destroyed and the strip's parent moved to x -3.52, so the strip spans about -3.52
		// to 3.66.
		for(int i = 0;i < 360;i++)
		{
			GameObject Window = Instantiate(center)as GameObject;
			Window.transform.parent = centerWindow.transform;
			Window.transform.localPosition = new Vector3(0.02f*i,0,0);
		}
		Destroy(center);
		
		centerWindow.transform.localPosition = new Vector3(-3.52f,0,1);
	}
	
	public	void completeAssetBundle() {
		assetLoadFlg = true;
	}
	
	//	アセットの読込
	//	PD0243 2014.07.01 ダウンロードファイルの公開によるパスの変更
	public IEnumerator LoadAsset(string pPath) {
		Debug.Log( pPath );
		DLManager mDLManager = DLManager.GetInstance();
		//	ダウンロード保存パスの取得
		string path = mDLManager.getFilePath("ScenarioCharacters", pPath );
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		//	ロード処理が終わるまで待機
		while( assetCtrl.LoadAssetFlg ){
			yield return null;
		}
		assetLoadFlg = false;
		//	アセットバンドルロード
		assetCtrl.LoadAssetBundle( path, gameObject );
		
		//	生成完了まで待機
		while(!assetLoadFlg){
			yield return null;
		}
		//	完了したらスプライトに貼り付け
		character.sprite = (Sprite) assetCtrl.mAssetBundle.mainAsset;
	assetCtrl.assetUnLoad ( false );
	}
	
	public void setArray(int[] numArray)
	{
		arrayId = numArray;
	}
	
	/// <summary>
	/// キャラクター表示設定
	/// </summary>
	/// <param name="chara">CharacterEntity</param>
	/// <returns>void</returns>
	public void setChara(CharacterEntity chara)
	{
		//Lv1の顔と表情を変更したいので差し替える
		Character.face.sprite = null;
		Character.me.sprite = null;
		Character.setSprite(chara.mCharactersId);
		
		if( mHeader != null ){
			mHeader.SendMessage( "setMenuSprite", charaName[chara.mCharactersId-1] );
		}
		
		// Affection is scaled to eight hearts: 300 of 1200 exp gives 2.0.
		float lovelv = ((float)chara.tCharactersLoveExp/(float)chara.mLoveLevelsMaxExp)*8;
		Debug.Log(chara.mCharactersId.ToString());
		// Old hearts are found by the name LoveExp, so that name has to match the one given to new
		// hearts below.
		foreach(Transform child in LoveParent.transform)
		{
			if(child.name == "LoveExp")
			{
				Destroy(child.gameObject);
			}
		}
		for(int i = 0;i < 8;i++)
		{
			// New hearts are added on each call; the previous ones are removed above.
			GameObject loveparticle = new GameObject();
			loveparticle.AddComponent<SpriteRenderer>();
			loveparticle.name = "LoveExp";
			loveparticle.transform.parent = LoveParent.transform;
			loveparticle.transform.localPosition = new Vector3(i*0.5f,0,-0.1f);
			loveparticle.layer = LoveParent.layer;
			// A heart is full when at least one unit remains past its index, half when at least
			// half remains, else empty: 2.6 gives full, full, half, then five empty.
			if(lovelv-i >= 1)
			{
				loveparticle.GetComponent<SpriteRenderer>().sprite = loveSprite[0];
			}
			else if(lovelv-i >= 0.5f)
			{
				loveparticle.GetComponent<SpriteRenderer>().sprite = loveSprite[1];
			}
			else
			{
				loveparticle.GetComponent<SpriteRenderer>().sprite = loveSprite[2];
			}
		}
		//キャラクター画像本番
		string path = "s_"+CharacterEntity.characterResorce[chara.mCharactersId-1]+"_01";
		Debug.Log(path);
		// Only the bare resource name is passed; the coroutine adds the download folder.
		StartCoroutine(LoadAsset( CharacterEntity.characterResorce[chara.mCharactersId-1] ));
		charaNameText.text = chara.mCharactersName+"-"+CharacterEntity.charaNameYomi[chara.mCharactersId-1]+"-";
		// Love level and level are shown against fixed caps of 30 and 99.
		LoveLvText.text = chara.tCharactersLoveLevel  + "/" + 30;
		LvText.text = chara.tCharactersLevel + "/" + 99;//lv
		// The text shows exp still needed, max minus current.
		expText.text = (chara.mCharacterLevelsMaxExp-chara.tCharactersExp).ToString();//exp
		AttackText.text = chara.tCharactersAttack.ToString();//attack
		skillName.text = chara.mCharactersMGunTypesId.ToString();//skillname
		gunTypeName.text = GunEntity.guntypeName[chara.mCharactersMGunTypesId-1];//typename
		gunTypeDescription.text = GunEntity.gunTypeDescription[chara.mCharactersMGunTypesId-1];//typedescription
		heightText.text = CharacterEntity.height[chara.mCharactersId-1];//heightplus
		disLikeText.text = CharacterEntity.dislike[chara.mCharactersId-1];
		likeText.text = CharacterEntity.like[chara.mCharactersId-1];
		skillName.text = CharacterEntity.skillName[chara.mCharactersId-1];
		skillDescription.text = CharacterEntity.skillDescription[chara.mCharactersId-1];
		
		float expdata;//経験値感じんの計算
		// A zero in either value leaves the bar empty; otherwise 45 of 180 gives an x scale of
		// 0.25.
		if(chara.tCharactersExp == 0 || chara.mCharacterLevelsMaxExp == 0)
		{
			expdata =0;
		}
		else
		{
			expdata = (float)chara.tCharactersExp/(float)chara.mCharacterLevelsMaxExp;
		}
		nowExp.transform.localScale = new Vector3(expdata, nowExp.transform.localScale.y, nowExp.transform.localScale.z);
		profilText.text = CharacterEntity.profileText[chara.mCharactersId-1];
	}
	public void setFriendChara(CharacterEntity chara)
	{
		//スプライトを変更
		//キャラクター画像本番
		string path = "s_"+CharacterEntity.characterResorce[chara.mCharactersId-1]+"_01";
		Debug.Log(path);
		// Unlike setChara, the portrait is loaded synchronously from Resources, and the hearts and
		// header are left as they are.
		character.sprite = (Sprite)Resources.Load("Textures/Character/s_"+CharacterEntity.characterResorce[chara.mCharactersId-1]+"_01",typeof(Sprite));

		charaNameText.text = chara.mCharactersName+"-"+CharacterEntity.charaNameYomi[chara.mCharactersId-1]+"-";
		LoveLvText.text = chara.tCharactersLoveLevel  + "/" + 30;
		LvText.text = chara.tCharactersLevel + "/" + 99;//lv
		expText.text = (chara.mCharacterLevelsMaxExp-chara.tCharactersExp).ToString();//exp
		AttackText.text = chara.tCharactersAttack.ToString();//attack
		expText.text = (chara.mCharacterLevelsMaxExp-chara.tCharactersExp).ToString();//exp
		skillName.text = chara.mCharactersMGunTypesId.ToString();//skillname
		gunTypeName.text = GunEntity.guntypeName[chara.mCharactersMGunTypesId-1];//typename
		gunTypeDescription.text = GunEntity.gunTypeDescription[chara.mCharactersMGunTypesId-1];//typedescription
		heightText.text = CharacterEntity.height[chara.mCharactersId-1];//heightplus
		disLikeText.text = CharacterEntity.dislike[chara.mCharactersId-1];
		likeText.text = CharacterEntity.like[chara.mCharactersId-1];
		skillName.text = CharacterEntity.skillName[chara.mCharactersId-1];
		skillDescription.text = CharacterEntity.skillDescription[chara.mCharactersId-1];
		
		float expdata;//経験値感じんの計算
		if(chara.tCharactersExp == 0 || chara.mCharacterLevelsMaxExp == 0)
		{
			expdata =0;
		}
		else
		{
			expdata = (float)chara.tCharactersExp/(float)chara.mCharacterLevelsMaxExp;
		}
		nowExp.transform.localScale = new Vector3(expdata, nowExp.transform.localScale.y, nowExp.transform.localScale.z);
		profilText.text = CharacterEntity.profileText[chara.mCharactersId-1];
	}
	
	public void headerObj(GameObject obj){
		mHeader = obj;
	}
	
	public void setCharaList(CharacterEntity[] chara)
	{
		charalist = chara;
	}
	
	/// <summary>
	/// countSelect indexes the display order, so the entity is found by matching
	/// arrayId[countSelect] against each id. If no id matches, arrNo stays 0 and the first entity
	/// is shown. A locked match hands control to the arrow handler given by type (1 for right,
	/// otherwise left), which moves on and calls back here. Without arrayId the slot indexes
	/// charalist directly.
	/// </summary>
	public void setSelectNo(int num, int type = 0)
	{
		countSelect = num;
		
		if(arrayId != null)
		{
			int arrNo = 0;
			
			
			for(int j = 0;j < charalist.Length;j++)
			{
				if(charalist[j].mCharactersId==arrayId[countSelect])
				{
					arrNo = j;
					
					//キャラクターがロックだったら、型次第で左右ボタン回す
					if(charalist[j].tCharactersUnlocked == 0)
					{
						if(type == 1){
							actionBtnRight();
							return;
						}
						else{
							actionBtnLeft();
							return;
						}
					}
					break;
				}
			}
			
			setChara(charalist[arrNo]);
		}
		else
		{
			setChara(charalist[countSelect]);
		}
	}
	
	//右ボタン
	public void actionBtnRight()
	{
		if(arrayId != null)
		{
			// The slot wraps from the end to 0, and type 1 keeps a locked slot moving right.
			countSelect++;
			if(countSelect >= arrayId.Length)
			{
				countSelect = 0;
			}
		}
		else
		{
			countSelect++;
			if(countSelect >= charalist.Length)
			{
				countSelect = 0;
			}
		}
		setSelectNo(countSelect,1);
	}
	//左ボタン
	public void actionBtnLeft()
	{
		if(arrayId != null)
		{
			// The slot wraps from 0 to the last slot, and the default type keeps a locked slot
			// moving left.
			countSelect--;
			if(countSelect < 0)
			{
				countSelect = arrayId.Length-1;
			}
		}
		else
		{
			countSelect--;
			if(countSelect < 0)
			{
				countSelect = charalist.Length-1;
			}
		}
		setSelectNo(countSelect);
	}
	
	/// <summary>
	/// 切り替え
	/// </summary>
	/// <returns>void</returns>
	public void actionViewChange()
	{
		// count alternates between 0 and 1, so only the first two windows are toggled.
		ViewWindow[count].SetActive(false);
		
		count++;
		if(count > 1)
		{
			count = 0;
		}
		
		ViewWindow[count].SetActive(true);
	}
	
	public void setBackObj(GameObject obj)
	{
		// setViewObj is sent to the grandparent without requiring a receiver, and the list object
		// that actionBack shows again is stored.
		transform.parent.parent.SendMessage("setViewObj",gameObject,SendMessageOptions.DontRequireReceiver);
		ListObj = obj;
	}
	
	/// <summary>
	/// ストーリー再生
	/// </summary>
	void actionViewScenario()
	{
		// The view is hidden rather than destroyed before the grandparent is asked to play the
		// story.
		gameObject.SetActive(false);
		transform.parent.parent.SendMessage("characterBtnViewScenario");
	}
	
	
	
	/// <summary>
	/// 　捲ったキャラクター画面が戻る処理
	/// </summary>
	void actionBack()
	{
		// Destroy takes effect at the end of the frame, so ListObj can still be read here.
		Destroy (gameObject);
		ListObj.SetActive(true);
	}
	
	void actionBackBtn(){
		actionBack();
	}
	
	
		
	//	アセットの読込
	private IEnumerator loadAsset(string fileName ) {
		// The coroutine follows the same wait-load-wait sequence as LoadAsset but reads from the
		// Costumes folder.
		Debug.Log(fileName);
		DLManager mDLManager = DLManager.GetInstance();
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		//	ダウンロード保存パスの取得
		string path = mDLManager.getFilePath("Costumes", fileName );
		//	ロード完了まで待機
		while( assetCtrl.LoadAssetFlg ){
			yield return null;
		}
		assetLoadFlg = false;
		//	アセットバンドルロード
		assetCtrl.LoadAssetBundle( path, gameObject );
		
		//	生成完了まで待機
		while(!assetLoadFlg){
			yield return null;
		}
		//	完了したらスプライトに貼り付け
		character.sprite = (Sprite) assetCtrl.mAssetBundle.mainAsset;
		assetCtrl.assetUnLoad(false);
	}
}
