/*
 * Drives one team-formation slot: it holds the data for one character, shows leader and helper
 * icons, loads the costume sprite from an asset bundle and keeps a tinted copy of it as a child.
 * Touch handlers send messages to TapdCallBack or its parent. A tap reports the character at once
 * and starts a 0.5 s longTap coroutine, and a touch-up before then cancels it. Update keeps the
 * child sprite in step with the data, and characterObjColor carries the last requested tint from
 * setSelectPanel into copyMake and loadAsset.
 */
using UnityEngine;
using System.Collections;

public class CharacterFrameCtrl : MonoBehaviour {


	public GameObject _LeaderIcon;
	public GameObject _SupportIcon ;
	/// <summary>
	/// Only _SetSupportIcon(true) sets this to true; _SetSupportIcon(false) and removeCharaData
	/// clear it.
	/// </summary>
	public bool setCharaFlag = false;
	public int framePosition;
	/// <summary>
	/// Filled by Clone from the entity passed to setCharacter. Null marks an empty slot, which
	/// makes taps do nothing and makes Update remove the child sprite.
	/// </summary>
	public CharacterEntity setCharaData;

	//local
	private CharacterEntity copyCharaData;
	/// <summary>
	/// Receives the leader and setTeamLeader messages. Its parent receives the tap, long-tap and
	/// helper messages, and it must carry a TeamEditCtrl for checkIsTutorial.
	/// </summary>
	public GameObject TapdCallBack;
	/// <summary>
	/// Template for the child sprite, set by loadAsset or setCopyObj. While it is null, copyMake
	/// does nothing and setCharacter starts a load.
	/// </summary>
	public GameObject copyObj;

	private GameObject mSD;
	private DataCtrl mDataCtrl;





	/// <summary>
	/// The live child made by copyMake from copyObj. Update destroys it or recreates it every
	/// frame, as the slot data requires.
	/// </summary>
	public GameObject aObj;
	/// <summary>
	/// True from a tap until touch-up or the end of the long-tap wait. While it is true, a second
	/// tap cannot start another coroutine.
	/// </summary>
	private bool TapFlg;
	public int charaId = 10;
	/// <summary>
	/// Given to charaId while the support icon is shown; charaId goes back to 10 when the icon is
	/// hidden.
	/// </summary>
	private int SupportId = 10001;
	public bool isFrameSelect;

	public bool checkTEamFlg;
	public bool isBattleScene;

	/// <summary>
	/// Forwards the tapped object to TapdCallBack, then hides the leader icon, which also sets
	/// tTeamMembersIsLeader to 0 on the held data.
	/// </summary>
	private void actionTapdLeader(GameObject obj){
		if( TapdCallBack != null ){
			TapdCallBack.SendMessage("actionTapdLeader" , obj , SendMessageOptions.DontRequireReceiver);
			setLeaderIcon(false);
		}
	}

	// Use this for initialization
	void Start () {

		characterObjColor = new Color( 0.5f , 0.5f , 0.5f ,1 );
		isFrameSelect = false;

			
	}

	/// <summary>
	/// A tap on an empty slot does nothing. Otherwise the parent is told which character was
	/// picked, and a 0.5 s long-tap timer starts that actionTouchUp can cancel.
	/// </summary>
	private void actionTapCharacter(GameObject obj){
		
		if( setCharaData == null){
			return;
		}
		
		
		if( TapdCallBack != null && TapFlg == false){
			
			TapFlg = true;
			TapdCallBack.transform.parent.SendMessage("reInpuSelectCharacter" , setCharaData );
			
			StartCoroutine("longTap" , 0.5f );
			
			
		}
	}

	/// <summary>
	/// StopCoroutine by name works because longTap was started by name. The parent is asked to
	/// remove its view button only if a tap was still pending, and the slot tint is always put back
	/// to full alpha.
	/// </summary>
	private void actionTouchUp(GameObject obj){

		if( TapFlg ){
			StopCoroutine("longTap");
			TapFlg = false;
			TapdCallBack.transform.parent.SendMessage("actionViewBtnRemove" , gameObject );

		}

		setSelectPanel(false);


	}

	private bool checkIsTutorial(){
		TeamEditCtrl mTeamEditCtrl = TapdCallBack.transform.parent.GetComponent<TeamEditCtrl>();

		if( mTeamEditCtrl.checkDontWorkTeamMemberAddTutorial() == true ){

			return true;
		}
		
		return false;

	}
	
	/// <summary>
	/// Stops at once during the member-add tutorial. Otherwise it waits the given time, and while
	/// the tutorial runs it also stops in the two listed tutorial scenes.
	/// </summary>
	private IEnumerator longTap( float time ){

		if( checkIsTutorial() ){

			yield break;
		}

		yield return new WaitForSeconds( time );

		if ( GameCtrl.GetInstance()._IsTutorial ) {
			TutorialManager mTutorialManager = GameCtrl.GetInstance().gameObject.GetComponent<TutorialManager> ();

				if( mTutorialManager.mScene == "teamLeaderSelectGirl" ||
				   mTutorialManager.mScene == "teamRemoveMemberSelectGirl" 
				   ){
					yield break;
			}

		}

		
		// If TapFlg is still true, no touch-up came during the wait, so this counts as a long
		// press. A helper first passes its support icon to the parent. LongTap is then sent with
		// the child sprite, or with the parent itself when no child exists, and the slot is
		// dimmed.
		if( TapFlg ){
			
			TapFlg = false;
			
			//choce support 
			if( setCharaData.tTeamMembersIsHelper == 1 ){
				TapdCallBack.transform.parent.SendMessage("setTapdHelper" , _SupportIcon );
			}
			
			Debug.Log("--------------------LongTap==================="  + TapdCallBack.gameObject.name);
			
			if( aObj == null){
				TapdCallBack.transform.parent.SendMessage("LongTap" , TapdCallBack.transform.parent.gameObject );		
			}else{
				TapdCallBack.transform.parent.SendMessage("LongTap" , aObj );		
			}

			setSelectPanel(true);
			
		}
	}


	//set leader

	private void dropLeaderBtn(){
	
			if( setCharaData != null ){

				// Only non-helper members outside position 8 can become leader; a drop on any
				// other slot is ignored.
				if( setCharaData.tTeamMembersIsHelper == 0 && setCharaData.tTeamMembersPosition != 8 ){
					TapdCallBack.SendMessage("setTeamLeader" , setCharaData );
					
				}
			}

	}



	private void setCallObj( GameObject obj ){
		TapdCallBack = obj;
	}

	private Color characterObjColor;


	/// <summary>
	/// Sets the tint that copyMake gives the next child and, if a child already exists, applies it
	/// now. True gives alpha 0.5 and false gives alpha 1, with RGB 0.5 grey either way.
	/// </summary>
	public void setSelectPanel( bool flg = false ){

		characterObjColor = new Color( 0.5f , 0.5f , 0.5f ,1 );

		if( aObj != null ){
			if( flg ){
				characterObjColor = new Color( 0.5f , 0.5f , 0.5f ,0.5f );
				aObj.GetComponent<SpriteRenderer>().color = new Color(  0.5f ,0.5f , 0.5f , 0.5f );
			}else{
				characterObjColor = new Color( 0.5f , 0.5f , 0.5f ,1);

				aObj.GetComponent<SpriteRenderer>().color = new Color(  0.5f ,0.5f , 0.5f , 1 );
			}
		} else {

			if( flg ) {
				characterObjColor = new Color(  0.5f ,0.5f , 0.5f , 0.5f );
			} else {
				characterObjColor = new Color(  0.5f ,0.5f , 0.5f , 1 );
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
		// Empty, helper and position-8 slots lose their child sprite. Any other slot whose child
		// is missing gets one rebuilt from copyObj, which succeeds once loadAsset has set copyObj.
		if( setCharaData == null || setCharaData.tTeamMembersIsHelper == 1 || setCharaData.tTeamMembersPosition == 8)
		{

			Destroy(aObj);

		}else if( aObj == null){
			copyMake();
		}

	}


	/// <summary>
	/// Indexes 0 to 7 map to eight fixed local positions, and any other index goes to the local
	/// origin. Both icons are hidden afterwards.
	/// </summary>
	public void setPosition( int pNum ){

		switch( pNum ){
		case 0:
			this.gameObject.transform.localPosition = new Vector3(-2.8f , 2.24f , -1);
			break;
		case 1:
			this.gameObject.transform.localPosition = new Vector3(-1.6f , 1.5f , -1);
			break;
		case 2:
			this.gameObject.transform.localPosition = new Vector3(-0.8f , 0.13f , -1);
			break;
		case 3:
			this.gameObject.transform.localPosition = new Vector3(-1.6f , -1.23f, -1);
			break;
		case 4:
			this.gameObject.transform.localPosition = new Vector3(-2.8f , -1.95f , -1);
			break;
		case 5:
			this.gameObject.transform.localPosition = new Vector3(-4f , -1.23f, -1);
			break;
		case 6:
			this.gameObject.transform.localPosition = new Vector3(-4.8f , 0.13f , -1  );
			break;
		case 7:
			this.gameObject.transform.localPosition = new Vector3(-4f , 1.5f, -1);
			break;
		default:
			this.gameObject.transform.localPosition = new Vector3( 0 , 0 , 0);
			break;

		}

		_SupportIcon.SetActive(false);
		_LeaderIcon.SetActive(false);

	}



	//add for turn order

	public void setPosition( int pNum , GameObject pObj){

		// Takes the world position of pObj's child number pNum and lowers z by 0.1, so pNum must
		// be below pObj's child count. pNum is also kept as framePosition.
		Vector3 objectPos = new Vector3();

		objectPos = pObj.transform.GetChild(pNum).transform.position;
		objectPos.z -= 0.1f;

		this.gameObject.transform.position = objectPos ;
		framePosition = pNum;
		_SupportIcon.SetActive(false);
		_LeaderIcon.SetActive(false);

	}

	//copy Obj
	public void setCopyObj( GameObject obj ){
		copyObj = obj;
	}


	/// <summary>
	/// Besides toggling the icon, writes 1 or 0 into the held data, so tTeamMembersIsLeader matches
	/// what is shown.
	/// </summary>
	public void setLeaderIcon( bool pFlg ){

		_LeaderIcon.SetActive(pFlg);

		if( pFlg ==true ){
			if( setCharaData != null){
				setCharaData.tTeamMembersIsLeader = 1;
			}
		}else{
			if( setCharaData != null){
				setCharaData.tTeamMembersIsLeader =0;
			}
		}
	}

	public void setHelperIcon( bool pFlg ){
		_SupportIcon.SetActive(pFlg);
	}


	public void _SetSupportIcon( bool supportFlag ){
		_SupportIcon.SetActive(supportFlag);

		if( supportFlag ){
			setCharaFlag = true;
			this.charaId = SupportId;
		}else{
			setCharaFlag = false;
			charaId = 10;
		}
	}

	public void setCharacter( CharacterEntity pCharacterEntity  , bool pIsHelper = false , bool pIsBattleScene = false){

		isBattleScene = pIsBattleScene;

		mDataCtrl = new DataCtrl();


		setCharaData = new CharacterEntity();
		setCharaData.Clone( pCharacterEntity );

		// copyCharaData holds the previous call's data. If the costume color has changed, the old
		// child is destroyed so Update can rebuild it on the next frame.
		if( copyCharaData != null ){
			if(  setCharaData.costumeEntity.mCostumesColor  != copyCharaData.costumeEntity.mCostumesColor ){
				Destroy(aObj);
				Debug.Log( "chara" + setCharaData.mCharactersId );
			}
		}



		// The pIsHelper argument is replaced here by the entity's own tTeamMembersIsHelper value.
		if( pCharacterEntity.tTeamMembersIsHelper == 1 ){
			pIsHelper = true;
		}else{
			pIsHelper = false;
		}

		if( pIsHelper ){
			this.setHelperIcon(true);
		}else{
			this.setHelperIcon(false);
			
			if( pCharacterEntity.tTeamMembersIsLeader == 1 ){
				this._LeaderIcon.SetActive(true);
			}else{
				this._LeaderIcon.SetActive(false);
			}

			int costumeId = pCharacterEntity.costumeEntity.mCostumesId;

			string costumePath = mDataCtrl.getCostumeResourcePath( costumeId  , "sd" );


			// The bundle is loaded only while no template exists; later calls reuse copyObj even
			// if the costume id differs.
			if( copyObj == null ){
				StartCoroutine(loadAsset(costumePath));
			}


		}

		// Kept as the previous data for the costume color comparison on the next call.
		copyCharaData = new CharacterEntity();
		copyCharaData.Clone( setCharaData );

	}



	/// <summary>
	/// Does nothing until copyObj exists. The child sits at local (0, 1, -1), or (0, 1.8, -1) in
	/// battle, and takes the pending characterObjColor. That tint is then reset to opaque grey, so
	/// a dimmed tint is used only once. In the teamSelection tutorial scene the child is shown
	/// black instead.
	/// </summary>
	private void copyMake(){

		if( copyObj == null){
			return;
		}
			aObj = Instantiate(copyObj) as GameObject;
			aObj.transform.parent = transform;
			aObj.transform.position = transform.position;

			aObj.transform.localPosition = new Vector3( 0f , 1f , -1f );

			
			
			if(isBattleScene){
				aObj.transform.localPosition = new Vector3( aObj.transform.localPosition.x , 1.8f , aObj.transform.localPosition.z );
			}
		
			SpriteRenderer copyRender = aObj.GetComponent<SpriteRenderer>();

			GameCtrl mGameCtrl = GameCtrl.GetInstance();


			copyRender.color = characterObjColor;

			characterObjColor = new Color( 0.5f , 0.5f, 0.5f , 1 );

			if( mGameCtrl._IsTutorial ){
				if( mGameCtrl._GameMgr._TutorialManager.mScene == "teamSelection" ){
					copyRender.color = Color.black;
				}
			}

	}


	public void completeAssetBundle(){
		assetLoadFlg = true;
	}


	//アセットロードするバージョン
	private bool assetLoadFlg = false;

	
	/// <summary>
	/// Waits for the shared AssetBundleLoadCtrl to be free, starts the load with this object as
	/// receiver, then polls assetLoadFlg, which only completeAssetBundle sets. A small loading
	/// indicator is started if none is running and stopped at the end.
	/// </summary>
	private IEnumerator loadAsset(string pPath){
		
		
		if( GameCtrl.GetInstance().isSmallLoadFlg == false ){
			GameCtrl.GetInstance().startSmallLoading();
		}
		
		DLManager mDLManager = Singleton<DLManager>.GetInstance();
		
		
		string path = mDLManager.getFilePath("Costumes" , pPath );
		
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		
		while ( assetCtrl.LoadAssetFlg == true ){
			yield return null;
		}
		
		//load complete reset
		assetLoadFlg = false;
		
		// assetLoadFlg is cleared just before this request, so a completion left over from an
		// earlier load cannot end the wait below early.
		assetCtrl.LoadAssetBundle(path , this.gameObject );
		
		while ( assetLoadFlg == false ){
			yield return null;
		}

		//AssetLoad Complete
		copyObj = (GameObject)assetCtrl.mAssetBundle.mainAsset;

		//call unload
		assetCtrl.assetUnLoad(false);


		GameCtrl mGameCtrl = GameCtrl.GetInstance();

		// These settings go on the template rather than on an instance, so every child that
		// copyMake makes inherits the material and scale. The scale is applied once per load: 0.75
		// in battle and 0.4 elsewhere.
		SpriteRenderer spriteRenderer = copyObj.GetComponent<SpriteRenderer> ();
		spriteRenderer.material = mGameCtrl._SpriteCustom;

		spriteRenderer.color = characterObjColor;

		if( mGameCtrl._IsTutorial ){
			if( mGameCtrl._GameMgr._TutorialManager.mScene == "teamSelection" ){
				spriteRenderer.color = Color.black;
			}
		}

		//キャラクター設置
		if( isBattleScene ){
			copyObj.transform.localScale *= 0.75f;
			copyObj.transform.localPosition = new Vector3( copyObj.transform.localPosition.x , 1.8f , copyObj.transform.localPosition.z );
			
		}else{
			copyObj.transform.localScale *= 0.4f;
		}
		
		if( GameCtrl.GetInstance().isSmallLoadFlg == true ){
			GameCtrl.GetInstance().stopSmallLoading();
		}
	}
	
	public CharacterEntity getCharacter(){
		return setCharaData;
	}

	public void resetColor(){
		this.characterObjColor = new Color( 0.5f , 0.5f , 0.5f ,1 );
	}

	/// <summary>
	/// Clears the slot; from then on Update sees null data and keeps the child removed.
	/// </summary>
	public void removeCharaData(){
		Destroy(aObj);
		_LeaderIcon.SetActive(false);
		setHelperIcon(false);
		setHelperIcon(false);
		setCharaData = null;
		setCharaFlag = false;
	}
}
