/*
 * Shows one friend as a card: initValue must run first, because it creates the DataCtrl and turns
 * the FriendEntity into a CharacterEntity using master data. initValue then fills the name, rank,
 * girl icon, gun-type label and friend-point text from that entity. The private button handlers
 * find the object named FriendList and update its FriendListMenuCtrl. Approve and refuse first
 * send a request through the BGApi_friend singleton, and the list changes only in the callback.
 */
using UnityEngine;
using System.Collections;

public class FriendIcon : MonoBehaviour
{
	//枠の色のスプライト素材
	public Sprite COLOR_BG_RED;
	public Sprite COLOR_BG_BLUE;
	public Sprite COLOR_BG_GREEN;
	public Sprite COLOR_BG_YELLOW;
	public Sprite COLOR_BG_PURPLE;
	
	//アイコンの色のスプライト素材
	public Sprite COLOR_ICON_RED;
	public Sprite COLOR_ICON_BLUE;
	public Sprite COLOR_ICON_GREEN;
	public Sprite COLOR_ICON_YELLOW;
	public Sprite COLOR_ICON_PURPLE;

	//銃種ラベルのスプライト素材
	public Sprite GUN_TYPE_LBL_MG ;	
	public Sprite GUN_TYPE_LBL_RF ;	
	public Sprite GUN_TYPE_LBL_SG ;	
	public Sprite GUN_TYPE_LBL_BZ ;	
	public Sprite GUN_TYPE_LBL_FT ;	
	public Sprite GUN_TYPE_LBL_TG ;
	
	//銃種アイコンのスプライト素材
	public Sprite GUN_TYPE_ICON_MG ;	
	public Sprite GUN_TYPE_ICON_RF ;	
	public Sprite GUN_TYPE_ICON_SG ;	
	public Sprite GUN_TYPE_ICON_BZ ;	
	public Sprite GUN_TYPE_ICON_FT ;	
	public Sprite GUN_TYPE_ICON_TG ;

	//プレイヤーネーム
	public TextMesh mUserName;
	//プレイヤー階級
	public TextMesh mUserRank;
	
	/// <summary>
	/// Used for the rank only when mUserRank is null; changeText writes the number to its TextMesh
	/// or BmpFontNum.
	/// </summary>
	public GameObject mUserRankSpriteNum;
	//＠新加入----------
	public GameObject mGirlLevel;
	//＠新加入ここまで--
	//枠色	
	public SpriteRenderer mColorBg;
	//アイコン色	
	public SpriteRenderer mColorIcon;
	//銃種ラベル
	public SpriteRenderer mGunTypeLbl;	
	//銃種アイコン
	public SpriteRenderer mGunTypeIcon;	
	//女の子アイコン
	public SpriteRenderer mGirlIcon;		
	
	/// <summary>
	/// initValue dereferences this without a null check, so it must be assigned in the scene.
	/// </summary>
	public GirlIconSetting mGirlIconSetting;
	
	public GameObject FRIEND_LBL;
	public GameObject FRIEND_POINT_LBL;
	/// <summary>
	/// Shows +20 for an existing friend and +10 otherwise, but only when both FRIEND_LBL and
	/// FRIEND_POINT_LBL are assigned.
	/// </summary>
	public TextMesh friend_point_add;
	
	/// <summary>
	/// Set by initValue, so getCharacter returns null before that call.
	/// </summary>
	private CharacterEntity mCharacter;
	
	public FriendEntity mFriendEntity; 
	/// <summary>
	/// createCharacterFromFriendEntity reads this, so initValue assigns it before converting.
	/// </summary>
	DataCtrl mDataCtrl;

	public FriendListMenuCtrl friendListMenuCtrl;
	
	public CharacterEntity getCharacter ()
	{
		return mCharacter;
	}
	
	public FriendEntity getFriend(){
		return mFriendEntity;
	}
	
	/// <summary>
	/// Id, attack and level come from the friend, name and gun type from the master record, and
	/// costume and gun from DataCtrl lookups; love and experience fields get fixed values (level 1,
	/// exp 0, max exp 1).
	/// </summary>
	private CharacterEntity createCharacterFromFriendEntity(FriendEntity pFriendEntity){
		//最終的に戻るキャラクターエンティティ
		CharacterEntity resultChara = new CharacterEntity();
		//フレンドのキャラクターのID
		resultChara.mCharactersId = 	pFriendEntity.mCharaId;
		//フレンドの攻撃力
		resultChara.tCharactersAttack = pFriendEntity.attack;
		//フレンドのレベル
		resultChara.tCharactersLevel = pFriendEntity.level;
		//マスターキャラクターデータ
		CharacterEntity mCharacter = mDataCtrl.getMCharactersData(resultChara.mCharactersId);
		//名前
		resultChara.mCharactersName =mCharacter.mCharactersName;
		//キャラクターの銃種
		resultChara.mCharactersMGunTypesId = mCharacter.mCharactersMGunTypesId;

		
		//フレンドデータから取れない値。。デフォルトを使う
		//愛情度レベル
		resultChara.tCharactersLoveLevel = 			1;
		//愛情度経験値
		resultChara.tCharactersLoveExp = 			0;
		//キャラクター経験値
		resultChara.tCharactersExp = 				0;
		//キャラクター最大経験値
		resultChara.mCharacterLevelsMaxExp =		1;
		//愛情度最大経験値
		resultChara.mLoveLevelsMaxExp = 			1;
		
		//コスチュームエンティティ
		CostumeEntity resultCostumeEntity = new CostumeEntity();
		//フレンドにコスチューム情報がなかった場合にキャラクターのコスチュームをセット
		if(pFriendEntity.tCostumesLevel <=0){
			// Writes 1 back onto the passed entity's costume level so that getCostumeParams always
			// gets a level of at least 1.
			pFriendEntity.tCostumesLevel = 1;
		}
		resultCostumeEntity = mDataCtrl.getCostumeParams(pFriendEntity.mCostumesId,pFriendEntity.tCostumesLevel);
		resultChara.costumeEntity = resultCostumeEntity;
		//銃エンティティ
		GunEntity resultGunEntity = new GunEntity();
		//フレンドにコンテナ情報がなかった場合はキャラクターの初期武器をセット
		if(pFriendEntity.mGunsId <=0){
			// mCharacter here is the local master record, not the field, and its gunEntity
			// supplies the character's default gun.
			pFriendEntity.mGunsId = mCharacter.gunEntity.mGunsId;
		}
		if(pFriendEntity.tGunLevel <=0){
			pFriendEntity.tGunLevel = 1;
		}
		// A friend with gun id 0 and gun level 0 is looked up as the master default gun at level
		// 1.
		resultGunEntity = mDataCtrl.getGunParams(pFriendEntity.mGunsId,pFriendEntity.tGunLevel);
		resultChara.gunEntity = resultGunEntity;
		
		// This dereferences both lookup results, so a null gun or costume from DataCtrl throws
		// here.
		Debug.Log(
			"resultChara.mCharactersId " +resultChara.mCharactersId+
			"\nresultChara.tCharactersAttack "+resultChara.tCharactersAttack+
			"\nresultChara.tCharactersLevel"+resultChara.tCharactersLevel+
			"\nresultChara.mCharactersName"+resultChara.mCharactersName+
			"\nresultChara.gunEntity.mGunsId:"+resultChara.gunEntity.mGunsId+
			"\nresultChara.gunEntity.tGunsLevel:"+resultChara.gunEntity.tGunsLevel+
			"\nresultChara.costumeEntity.mCostumesId"+resultChara.costumeEntity.mCostumesId+
			"\nresultChara.costumeEntity.tCostumesLevel"+resultChara.costumeEntity.tCostumesLevel
			);
		
		return  resultChara;
	}
	


	//==========================================================

	public void initValue (FriendEntity pFriendEntity)
	{
		//データコントロール初期化
		mDataCtrl = new DataCtrl();

		mFriendEntity = pFriendEntity;
		
		//現状フレンド用キャラクタデータはフレンドエンティティに格納されているので一応キャラクターエンティティに変換する
 		mCharacter = createCharacterFromFriendEntity(this.mFriendEntity);

		mUserName.text = pFriendEntity.name;
		
		// A TextMesh rank wins; without either object no rank is shown.
		if(mUserRank != null){
			mUserRank.text = ""+pFriendEntity.mRankParamsId;
		}else if(mUserRankSpriteNum != null){
			changeText(mUserRankSpriteNum,pFriendEntity.mRankParamsId);
		}
		
		mGirlIconSetting.setParams(this.mCharacter);

		if (mGunTypeLbl != null) {
			// Uses the converted character's gun type, so unknown ids get the MG label.
			mGunTypeLbl.sprite = getGunTypeLbl(mCharacter.mCharactersMGunTypesId);
		}
		
		if(FRIEND_LBL != null && FRIEND_POINT_LBL != null){
			if(pFriendEntity.is_friend){
				FRIEND_LBL.SetActive(true);
				friend_point_add.text = "+20";
			}else{
				FRIEND_LBL.SetActive(false);
				friend_point_add.text = "+10";
			}
		}
	}
	
	//銃種でラベルのスプライトを取得
	private Sprite getGunTypeLbl(int pGunTypeId)
	{
		var gunType = new Sprite();
		switch (pGunTypeId) {
		case 1:	gunType = GUN_TYPE_LBL_MG;	//マシンガン
			break;
		case 2:	gunType = GUN_TYPE_LBL_RF;	//ライフル
			break;
		case 3:	gunType = GUN_TYPE_LBL_SG;	//ショットガン
			break;
		case 4:	gunType = GUN_TYPE_LBL_BZ;	//ビームズーカ
			break;
		case 5:	gunType = GUN_TYPE_LBL_FT;	//火炎放射器
			break;
		case 6:	gunType = GUN_TYPE_LBL_TG;	//タイマー式グレネードランチャー
			break;
		default:gunType = GUN_TYPE_LBL_MG;	//マシンガン
			break;
		}
		return gunType;
	}
	
	/// <summary>
	/// Returns [background, icon]; colors 1 to 5 pick a pair, and any other value gives the red
	/// pair.
	/// </summary>
	private Sprite[] setColorBgAndIcon(int pColor){
		//返す配列
		var colorSprite = new Sprite[2];
		int num = pColor;
		switch (num) {
		case 1:	//深紅
			colorSprite[0] = COLOR_BG_RED;
			colorSprite[1] = COLOR_ICON_RED;
			break;
		case 2:	//青
			colorSprite[0] = COLOR_BG_BLUE;
			colorSprite[1] = COLOR_ICON_BLUE;
			break;
		case 3:	//緑
			colorSprite[0] = COLOR_BG_GREEN;
			colorSprite[1] = COLOR_ICON_GREEN;
			break;
		case 4:	//金黄
			colorSprite[0] = COLOR_BG_YELLOW;
			colorSprite[1] = COLOR_ICON_YELLOW;
			break;
		case 5:	//紫
			colorSprite[0] = COLOR_BG_PURPLE;
			colorSprite[1] = COLOR_ICON_PURPLE;
			break;
		default:
			colorSprite[0] = COLOR_BG_RED;
			colorSprite[1] = COLOR_ICON_RED;
			break;
		}
		return colorSprite;
	}
	
	/// <summary>
	/// Returns [label, icon] for gun types 1 to 6; any other value gives the MG pair.
	/// </summary>
	private Sprite[] setGunType(int pGunType){
		//返す配列
		var gunTypable = new Sprite[2];
		switch (pGunType) {
		case 1:	//GUN_TYPE_MG
			gunTypable[0] = GUN_TYPE_LBL_MG;	
			gunTypable[1] = GUN_TYPE_ICON_MG;		
			break;
		case 2:	//GUN_TYPE_RF	
			gunTypable[0] = GUN_TYPE_LBL_RF;
			gunTypable[1] = GUN_TYPE_ICON_RF;
			break;
		case 3:	//GUN_TYPE_SG
			gunTypable[0] = GUN_TYPE_LBL_SG;
			gunTypable[1] = GUN_TYPE_ICON_SG;
			break;
		case 4:	//GUN_TYPE_BZ
			gunTypable[0] = GUN_TYPE_LBL_BZ;
			gunTypable[1] = GUN_TYPE_ICON_BZ;
			break;
		case 5:	//GUN_TYPE_FT
			gunTypable[0] = GUN_TYPE_LBL_FT;
			gunTypable[1] = GUN_TYPE_ICON_FT;
			break;
		case 6:	//GUN_TYPE_TG
			gunTypable[0] = GUN_TYPE_LBL_TG;
			gunTypable[1] = GUN_TYPE_ICON_TG;
			break;
		default:
			gunTypable[0] = GUN_TYPE_LBL_MG;
			gunTypable[1] = GUN_TYPE_ICON_MG;
			break;
		}
		
		return gunTypable;
	}
	
	
	
	/// <summary>
	/// Tries TextMesh first, then BmpFontNum, and only logs when the object has neither.
	/// </summary>
	private void changeText(GameObject pObj, int pInt){
		if(pObj.GetComponent<TextMesh>() != null){
			pObj.GetComponent<TextMesh>().text = ""+pInt;
		}else if(pObj.GetComponent<BmpFontNum>() != null){
			pObj.GetComponent<BmpFontNum>().ChangeNum(pInt);
		}else{
			Debug.Log("NO TEXT OBJECT");
		}	
	}
	
	
	private void actionBtnRemoveFriend()
	{
		// Looks the list up by name on each press, so an object named FriendList must exist or
		// GetComponent throws on null.
		friendListMenuCtrl = GameObject.Find("FriendList").GetComponent<FriendListMenuCtrl>();
		friendListMenuCtrl.deleteFriend(mFriendEntity);
		friendListMenuCtrl.removeFriendsList(mFriendEntity);
	}
	
	private void actionBtnApproveFriend(){
		// Sends only the friend's id; the list is updated later in friendRequestApproveCallBack.
		SingletonMonoBehaviour<BGApi_friend>.Instance.friendRequestApprove(mFriendEntity.id,friendRequestApproveCallBack);
		Debug.Log("actionBtnApproveFriend");
	}
	
	public void friendRequestApproveCallBack(System.Collections.IDictionary idict){
		Debug.Log("approveCall");
		friendListMenuCtrl = GameObject.Find("FriendList").GetComponent<FriendListMenuCtrl>();
		// The friend goes into the friends list and out of the requests, and then actionBtnTabList
		// is called; idict is not read.
		friendListMenuCtrl.addFriendsList(mFriendEntity);
		friendListMenuCtrl.RemoveFriendRequest(mFriendEntity);
		friendListMenuCtrl.actionBtnTabList();
	}
	
	private void actionBtnRefuseFriend(){
		Debug.Log("RefuseCall");
			SingletonMonoBehaviour<BGApi_friend>.Instance.friendRequestDisapprove(mFriendEntity.id,friendRequestDisapproveCallBack);
		Debug.Log("actionBtnRefuseFriend");
	}
	
	/// <summary>
	/// Same path as the approve callback, but the friend is only removed from the requests.
	/// </summary>
	public void friendRequestDisapproveCallBack(System.Collections.IDictionary idict){
		friendListMenuCtrl = GameObject.Find("FriendList").GetComponent<FriendListMenuCtrl>();
		friendListMenuCtrl.RemoveFriendRequest(mFriendEntity);
		friendListMenuCtrl.actionBtnTabList();
	}
}
