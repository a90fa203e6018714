/*
 * Runs a mission-selection screen as three steps: stage select, +1 character select and team
 * select, each marked by a bool flag that the selection callbacks and the back button move
 * between. Entering an area stores it in mSelector and rebuilds the button list from mMissionList;
 * going back follows each stored entry's categoryId up toward "Root". Choosing a mission opens the
 * +1 menu, choosing a character opens the team menu, and BattleStart passes the team to mGameCtrl
 * and loads a scene. Nothing is built until setMainCtrl runs initValue, and OnGUI shows eight
 * numbered id buttons while team select is active.
 */
using UnityEngine;
using System.Collections;

public class MissionMenuCtrl : MonoBehaviour 
{
	public GameObject _TitleBar; // タイトルバー
	public GameObject _AreaButton; // エリアボタン
	public GameObject _MissionButton; // ミッションボタン
	public GameObject _MissionListBox; // ミッションリストボックス
	public GameObject _EventArea;//常設イベントメニュー
	public GameObject _PlayerCharacter;//登場キャラクター
	public GameObject _PlusOnePlayer;//＋１キャラ選択
	public GameObject _TeamSelectMenu;//チーム選択
	public GameObject _BackButton;//前の画面へ戻るボタン
	public GameObject _HomeButton;//ホームボタン
	
	
	private DataCtrl mDataCtrl;
	private MissionEntity[] mRootList; // ルートリスト
	private MissionEntity[] mMissionList; // ミッションリスト
	private int mRLIndex;	// ルートリストのインデックス
	private CharacterEntity mPlusOneCharacter;
	/// <summary>
	/// Once Start has run, the flows below keep exactly one of these three flags true;
	/// actionBtnBack checks them in this order to decide which step to undo.
	/// </summary>
	public bool isStageSelect;	// エリア,ミッション選択中
	public bool isPlusOneCharaSelect;	// +1キャラ選択中
	public bool isTeamSelect;	// チーム編成選択中
	/// <summary>
	/// isIdSet stops OnGUI from drawing the id buttons once one is pressed; both flags are cleared
	/// whenever team select is left.
	/// </summary>
	bool isRangeSet=false;
	bool isIdSet=false;
	
	private GameObject mEventArea;
	private GameObject mPlayerCharacter;
	private GameObject mPlusOnePlayer;
	private GameObject mTeamSelectMenu;
	private GameObject mMainCtrl;
	public GameCtrl mGameCtrl;
	private GameObject mTitle; // 動的に生成するタイトルオブジェクト
	/// <summary>
	/// Holds each area entered, keyed by its missionId as a string; each entry names its parent
	/// through categoryId, so the table forms the path back up.
	/// </summary>
	private Hashtable mSelector;  // 検索テーブル
	
	private string mPreLevel; //直前のselector階層idを格納
	
	/// <summary>
	/// Size of one GUI button; the button grids are laid out in steps of its 200 by 100 width and
	/// height.
	/// </summary>
	private Rect box = new Rect(0,0,200,100);
	private int customRange=1;

	
	// Use this for initialization
	void Start () 
	{

		
		isStageSelect = true;
		isPlusOneCharaSelect = false;
		isTeamSelect = false;

	}
	
	/// <summary>
	/// Runs on every GUI pass: during team select it redraws the eight id buttons until one is
	/// chosen, and outside team select it resets both flags so the buttons return on the next
	/// visit.
	/// </summary>
	void OnGUI(){
		
		if(isTeamSelect){
			if(isIdSet)return;
			showIdEight();
			}else{
				isRangeSet=false;
				isIdSet=false;
				}
		
	}
	
	private void showRange(){
		// Lays out labels 1 to 15 on a 3 by 5 grid, left to right and then down; for example,
		// label 7 sits in row 1, column 1, at (200, 100).
		int pRange=1;
		
		for(int i=0;i<3;i++){
			for(int j=0;j<5;j++){
				Rect rect=box;
				rect.x=j*box.width;
				rect.y=i*box.height;
				string s=string.Empty+pRange;
				if(GUI.Button(rect,s)){
					setRange(pRange);
				}
				pRange++;
				if(pRange>15)break;
			}
		}
	}
	
	
	private void setRange(int pRange){
		customRange=pRange;
		isRangeSet=true;
	}
	
	private void showId(){
		// The first id on the page is ten times the previous range plus one, and the 4 by 5 grid
		// shows twenty ids from there; customRange 3 gives ids 21 to 40.
		int pId=((customRange-1)*10)+1;
		for(int i=0;i<4;i++){
			for(int j=0;j<5;j++){
				Rect rect=box;
				rect.x=j*box.width;
				rect.y=i*box.height;
				string s=string.Empty+pId;
				if(GUI.Button(rect,s)){
					setId(pId);
				}
				pId++;
			}
		}
	}
	
	private void showIdEight(){
		int pId=1;
		for(int i=0;i<8;i++){
			Rect rect=box;
			// The first five buttons fill row 0 and buttons 6 to 8 wrap to row 1, so button 6 is
			// at (0, 100) and button 8 is at (400, 100).
			if(i<5){
				rect.x=i*box.width;
				}else{
					rect.x=(i-5)*box.width;
					rect.y=1*box.height;
					}
			string s=string.Empty+pId;
			
			if(GUI.Button(rect,s)){
				

				setId(pId);
			}
			pId++;
		}
	}
	
	private void setId(int pValue){
		
		Debug.Log("SetId :"+pValue);
		// Only the fact that a choice was made is kept, which hides the id buttons; pValue itself
		// is only logged.
		isIdSet=true;
		
		Debug.Log("SetMissionId : "+mGameCtrl._GameMgr._Mission.missionId);
	}

	//　Value & UI の初期化
	public void initValue()
	{
		// The buttons must be created before fadeInView, because it animates only the children
		// present when it runs.
		mDataCtrl = new DataCtrl();
		setEventMenu();

		_BackButton.SetActive(false);
		_BackButton.GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
		setTitle();
		setMissionList(_AreaButton);
		
		fadeInView();
		
	}
	
	//常設イベントメニューの表示
	private void setEventMenu(){
		// Each popup menu is cloned at its prefab's own position and rotation and parented to this
		// object, which puts it among the children that fadeInView walks.
		mEventArea = Instantiate(_EventArea,_EventArea.transform.position,_EventArea.transform.rotation) as GameObject;
		mEventArea.name = _EventArea.name;
		mEventArea.transform.parent = this.gameObject.transform;
	}
	
	//登場キャラクター表示
	private void setPlayerCharacter(){
		mPlayerCharacter = Instantiate(_PlayerCharacter,_PlayerCharacter.transform.position,_PlayerCharacter.transform.rotation) as GameObject;
		mPlayerCharacter.name = _PlayerCharacter.name;
		mPlayerCharacter.transform.parent = this.gameObject.transform;
	}
	
	//プラスワンエネミー表示
	private void setPlusOnePlayer(){
		mPlusOnePlayer = Instantiate(_PlusOnePlayer,_PlusOnePlayer.transform.position,_PlusOnePlayer.transform.rotation) as GameObject;
		mPlusOnePlayer.name = _PlusOnePlayer.name;
		mPlusOnePlayer.transform.parent = this.gameObject.transform;
		mPlusOnePlayer.GetComponent<PlusOnePlayerMenuCtrl>().setMainCtrl(this.gameObject);
	}
	
	//チーム編成
	private void setTeamSelect(){
		mTeamSelectMenu = Instantiate(_TeamSelectMenu,_TeamSelectMenu.transform.position,_TeamSelectMenu.transform.rotation) as GameObject;
		mTeamSelectMenu.name = _TeamSelectMenu.name;
		mTeamSelectMenu.transform.parent = this.gameObject.transform;
		// mPlusOneCharacter must already be set by selectPlusOneButton, because it is passed as
		// the support character after the view is built.
		mTeamSelectMenu.GetComponent<TeamSelectMenuCtrl>().setMainCtrl(this.gameObject);
		mTeamSelectMenu.GetComponent<TeamSelectMenuCtrl>().fadeInView();
		mTeamSelectMenu.GetComponent<TeamSelectMenuCtrl>().initTeamSelectView();
		mTeamSelectMenu.GetComponent<TeamSelectMenuCtrl>().setSupportCharacter(mPlusOneCharacter);
	}

	//ビュー表示フェードイン制御
	public void fadeInView() {
		int count = this.gameObject.transform.childCount;
		
		for(int i = 0; i < count; i++) {
			GameObject child = this.gameObject.transform.GetChild(i).gameObject;
			// The name is matched literally. Each list button slides in from x 12, staggered by
			// 0.08 s per index, so the third button starts after 0.24 s.
			if(child.name == "MittionListBox") {
				int childCount = child.transform.childCount;
				for(int j = 0; j < childCount; j++) {
					GameObject child2 = child.transform.GetChild(j).gameObject;
					iTween.MoveFrom(child2, iTween.Hash("x",12f, "time", 0.4f,"delay",0.08f*(j+1),"easetype",iTween.EaseType.easeOutQuad));
					iTween.FadeFrom(child2, 0,0.2f);
				}
			} else if(child.name == "SideBar") {
				iTween.MoveFrom(child, iTween.Hash("x",9.74f,"time", 0.4f,"easetype",iTween.EaseType.easeOutQuad));
				iTween.FadeFrom(child, 0, 0.2f);
			} else if(child.name == "RevolverGroup"){
				iTween.MoveFrom(child, iTween.Hash("x",5f, "time", 0.4f,"delay",0.08f,"easetype",iTween.EaseType.easeOutQuad));
				iTween.FadeFrom(child, 0, 0.2f);
			}
		}
	}
	
	//GameCtrlから親クラス取得
	public void setMainCtrl(GameCtrl pGameCtrl, GameObject pMainCtrl) {
		mMainCtrl = pMainCtrl;
		mGameCtrl=pGameCtrl;
		// This is the entry point: Start only sets the state flags, and the screen is built here
		// once both controllers are known.
		initValue();
	}
	
	//配列にミッション情報セット
	private void setSelector(MissionEntity pMission){
		
		Debug.Log("Selector Add:"+pMission.categoryId+":now="+pMission.missionId);
		// Hashtable.Add throws ArgumentException if the same missionId is added again before
		// setPreSelector has removed it.
		mSelector.Add(pMission.missionId.ToString(),pMission);
	}
	
	private MissionEntity setPreSelector(){
	
		// Moves up one level: the current entry's categoryId names its parent key, the current
		// entry is dropped from the table, mPreLevel moves to the parent, and the parent's entity
		// is returned. mPreLevel must be a key here, or preStage is null.
		MissionEntity preStage=mSelector[mPreLevel] as MissionEntity;
		string prev=preStage.categoryId;
		mSelector.Remove(mPreLevel);
		mPreLevel=prev;
		
		return mSelector[prev] as MissionEntity;
	}
	
	// タイトルの作成
	private void setTitle() 
	{
		mTitle = Instantiate(_TitleBar,_TitleBar.transform.position,_TitleBar.transform.rotation) as GameObject;
		mTitle.name = _TitleBar.name;
		mTitle.transform.parent  = this.gameObject.transform;
		// The title starts with the name of the root entry at mRLIndex.
		mTitle.GetComponent<TitleBarCtrl>().setTitleLabel(mRootList[mRLIndex].name);
	}


	// ミッションリスト一覧の作成
	private void setMissionList(GameObject pButton) 
	{
		float yOffset = 1.5f;
		// Entries are placed in reverse: the last one goes at the top (y 2.4) and each earlier one
		// a step lower. With mission buttons (step 2.5) and three entries, y is 2.4, -0.1 and
		// -2.6.
		int mLen = mMissionList.Length-1;
		for( int i = mLen; i>=0; i--) 
		{
			int j = mLen - i;
			float pX=3;
			if(pButton.name==_MissionButton.name){
				yOffset=2.5f;
				}
			Vector3 pos = new Vector3(pX, 2.4f - yOffset*j, -1);
			GameObject missonButton = Instantiate(pButton,pos,_TitleBar.transform.rotation) as GameObject;
			missonButton.name = pButton.name + mMissionList[i].missionId;
			missonButton.transform.parent = _MissionListBox.transform;
			missonButton.GetComponent<MissionBtnCtl>().initValue( mMissionList[i] );
			
			missonButton.GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
			// Every button, whether area or mission, reports taps to this object under the method
			// name taken from the mission button prefab.
			missonButton.GetComponent<TouchUpCtrl>()._RecvMethod = _MissionButton.name;
		}
	}


	// ミッションリスト選択時の処理
	public void actionMissionButton( GameObject pObject )
	{
		Debug.Log("Click!:"+ pObject.GetComponent<MissionBtnCtl>().getMittion().name );
		MissionEntity aMission =  pObject.GetComponent<MissionBtnCtl>().getMittion();
		// child > 0 marks an area, which is entered and its list rebuilt; otherwise the entry is a
		// mission, and the flow moves on to +1 character select with the list hidden.
		if(aMission.child >0){

			//クリックされたミッションをセレクターに追加
			if(mEventArea!=null)mEventArea.GetComponent<EventMenuCtrl>().fadeOutView();
			setPlayerCharacter();
			setSelector(aMission);
			changeMissionList(aMission);
		}else{

			isStageSelect = false;
			isPlusOneCharaSelect = true;
			setPlusOnePlayer();
			_MissionListBox.SetActive(false);
			
			Debug.Log(" *****aMission.missionId*****"+aMission.missionId);
		}

	}
	
	/// <summary>
	/// Makes the same move into +1 character select as picking a mission, without going through the
	/// list.
	/// </summary>
	public void setDirectStageId(){
		isStageSelect = false;
		isPlusOneCharaSelect = true;
		setPlusOnePlayer();
		_MissionListBox.SetActive(false);
	}

	// 戻るボタン選択時の処理
	public void actionBtnBack( GameObject pObject )
	{
		Debug.Log("Click!:"+ pObject.name );
		
		// Back undoes one step based on the current flag: in stage select it climbs one area
		// level, from +1 select it restores the list, and from team select it reopens the +1 menu.
		if(isStageSelect){
			setEventMenu();
			mPlayerCharacter.GetComponent<PlayerCharacterCtrl>().fadeOutView();
			MissionEntity aPreMission = setPreSelector();
			Debug.Log(mPreLevel+":"+aPreMission.categoryId+"|Now="+aPreMission.missionId);
			changeMissionList(aPreMission);
		}else if(isPlusOneCharaSelect){
			isPlusOneCharaSelect=false;
			isStageSelect=true;
			_MissionListBox.SetActive(true);
			mPlusOnePlayer.GetComponent<PlusOnePlayerMenuCtrl>().fadeOutView();
		}else if(isTeamSelect){
			isTeamSelect=false;
			isPlusOneCharaSelect=true;
			setPlusOnePlayer();
			mTeamSelectMenu.GetComponent<TeamSelectMenuCtrl>().fadeOutView();
		}
	}


	// ミッションリストのチェンジ（子供がいるもの === カテゴリ/Area　＞　子供がいないもの === ミッション）
	private void changeMissionList(MissionEntity pMission) 
	{


		
		// The guard comes before the old buttons are destroyed, so a missing list leaves the
		// current screen unchanged.
		if (mMissionList == null)
		{
			Debug.Log("Get Mission List Error");
			return;
		}
		
		//ボタンの生成を一度破棄
		delMissionListBox();
		Debug.Log("PreSelector:"+mPreLevel);

		foreach (object selectKey in mSelector.Keys) {
				Debug.Log("Selector:"+selectKey);
		}
		
		MissionEntity tempEntity=new MissionEntity();
		
		// The root level shows area buttons titled with the root entry and no back button; any
		// deeper level shows mission buttons titled with the entry at mPreLevel.
		if(pMission.categoryId == "Root") // Root からの生成の場合、Areaボタン
		{
			tempEntity=mRootList[mRLIndex];
			_BackButton.SetActive( false );
			setMissionList(_AreaButton);
		}
		else // それ以降の生成の場合、Missionボタン
		{
			tempEntity=mSelector[mPreLevel] as MissionEntity;
			_BackButton.SetActive( true );
			setMissionList(_MissionButton);
		}
		mTitle.GetComponent<TitleBarCtrl>().setTitleLabel(tempEntity.name);
		mGameCtrl.setAreaName(tempEntity.name);
	}

	// ミッションリストボックスの中身の全削除
	private void delMissionListBox() 
	{
		int count = _MissionListBox.transform.childCount;
		// Indexing by position works while destroying because Unity's Destroy removes objects only
		// after the current frame's update, so childCount and the child order stay fixed during
		// the loop.
		for(int i = 0; i< count; i++)
		{
			Destroy(_MissionListBox.transform.GetChild(i).gameObject);
		}
	}
	
	public void selectPlusOneButton(CharacterEntity selectCharacter){
		Debug.Log("selectCharacter"+selectCharacter.mCharactersName);
		// The character is stored before setTeamSelect, which hands it to the new team menu as the
		// support character.
		mPlusOneCharacter=selectCharacter;
		mPlusOnePlayer.GetComponent<PlusOnePlayerMenuCtrl>().fadeOutView();
		mGameCtrl.setHelperCharacter(mPlusOneCharacter);
		isPlusOneCharaSelect=false;
		isTeamSelect=true;
		setTeamSelect();
	}
	
	public void BattleStart(TeamList pBattleTeam, int TeamNo)
	{
		Debug.Log("pBattleTeam.CharacterObj.Length : "+pBattleTeam.CharacterObj.Length);
		
		mGameCtrl.setTeamList(pBattleTeam);
		mGameCtrl.setTeamNo(TeamNo);
		
		MissionEntity tStage=mGameCtrl.getMission();
		
		// With is_Quest set to true here, the home scene is loaded rather than the battle scene.
		bool is_Quest=true;
		
		if(is_Quest)
		{	
			mGameCtrl.loadScene(ConstTable.SCENE_HOME);
		}else{
			mGameCtrl.loadScene(ConstTable.SCENE_BATTLE);
		}
		
	}
}
