/*
 * Runs the home scene: it builds the bottom menu area, the header and a floating "get menu"
 * button, then places one menu prefab at a time under _BodyArea. On Start it picks one path. After
 * a story it opens the memory list; otherwise it may replay a tutorial story, show a pending
 * story, or build the home view and reopen the last active menu. Menu buttons reach the action
 * methods through their receiver objects and SendMessage, and each action clears the body area
 * through initMenuAction before adding its own prefab. Tutorial progress depends on the saved
 * "tutorialStep" PlayerPrefs value and TutorialManager.mScene: checkMenuTutorial chooses a flow,
 * callbackTutorial advances it and saves checkpoints, and goOnTutorial starts each step. The menu
 * area, header and button slide with iTween, and boolean flags make each slide run once per change
 * of state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Sc03HomeViewCtrl : SceneBase {

    /// <summary>
    /// BGM index played both when the normal home view is built and when goToMemory rebuilds the
    /// scene for the memory list.
    /// </summary>
    private int HOME_BGM = 1;

    /// <summary>
    /// Underscore-prefixed objects are prefabs set in the inspector, and their live copies are kept
    /// in the m-prefixed fields. _BodyArea is not instantiated: it is used directly as the parent
    /// of whichever menu prefab is open, so delBodyArea empties it.
    /// </summary>
    public GameObject _MenuArea;
    public GameObject _HeaderArea;
    public GameObject _BodyArea;

    public GameObject _MenuBtn;

    /// <summary>
    /// Each of these prefabs is instantiated by its own action method and parented under _BodyArea.
    /// A later menu action destroys it again through initMenuAction and delBodyArea.
    /// </summary>
    public GameObject _HomeMenu;
    public GameObject _MissionMenu;
    public GameObject _MapMenu;

    public GameObject _TeamMenuArea;
    public GameObject _EvoluctionMenu;

    public GameObject _GachaMenuArea;
    public GameObject _ShopMenuArea;

    public GameObject _FriendMenu;
    public GameObject _OtherMenu;

    public GameObject _Story;

    /// <summary>
    /// True after menuAreaFadeOut has slid the menu area down to local y -7, and false after
    /// menuAreaFadeIn has brought it back to -4.3. The flag keeps either tween from being started
    /// twice, and actionBtnMenuArea reads it to decide whether the menu is showing.
    /// </summary>
    private bool menuAreaViewFlg;
    /// <summary>
    /// True once the header has been moved to local y 3 by menuUiFadeOut or goToMemory, and false
    /// after menuUiFadeIn returns it to local y 0.
    /// </summary>
    private bool headerAreaViewFlg;

    private GameObject mMenuArea;
    private GameObject mHeaderArea;
    private GameObject mBodyArea;
    /// <summary>
    /// Index 0 is used for the home view and index 1 for every other menu, so the array needs at
    /// least two entries.
    /// </summary>
    public UnityEngine.Sprite[] BackGroundSprite;
    public GameObject mViewCharacter;

    public string[] sendMessage;

    public GameObject _BtnGetMenu;
    public GameObject mBtnGetMenu;

    private string HOME_BG_NAME = "HomeBackground";

    /// <summary>
    /// World y positions for the get-menu button. createBtnGetMenu slides it up from the hidden y
    /// (-6.0) to its prefab position. BtnGetMenuFadeOut and BtnGetMenuFadeIn then move it between
    /// -6.0 and -4.4.
    /// </summary>
    private float BTN_GET_MENU_VISIBLE_Y = -4.4F;
    private float BTN_GET_MENU_INVISIBLE_Y = -6.0F;
    /// <summary>
    /// Tracks whether the get-menu button is at its shown position, so the fade methods return
    /// early instead of repeating a tween.
    /// </summary>
    private bool mIsBtnGetMenuVisible;
    /// <summary>
    /// Reset to false after each chapter request is sent and set true by callbackUpdateTChapter.
    /// chapterUpdate polls it once per frame.
    /// </summary>
    private bool mIsUpdateChapter;
    /// <summary>
    /// Static, so it survives the scene being reloaded. When set, Start skips the normal home
    /// build, opens the memory list through goToMemory and clears the flag.
    /// </summary>
    public static bool MoveScenarioView = false;

    public TutorialManager mTutorialManager;
    /// <summary>
    /// Set by goOnTutorial and cleared only in callbackTutorial, so only one tutorial step can be
    /// started until the current one reports back.
    /// </summary>
    private bool isShowingTutorial = false;

    public GameObject _newsView;
    public GameObject mNewsView;

    /// <summary>
    /// Set in initViewHome just before the first home display, so actionBtnMenuHome skips its
    /// stamina sync on that pass. actionBtnMenuHome then clears it, so later returns to home do run
    /// the sync.
    /// </summary>
    private bool initFlg;

    /// <summary>
    /// Tween settings for fadeInView and fadeOutView. Objects slide to or from x = ±13 over 0.5 s,
    /// and each object i is delayed 0.1 × i s; the fourth object (i = 3) starts 0.3 s after the
    /// first. Alpha fades take 0.2 s.
    /// </summary>
    private float X_FROM = 13.0F;
    private float MOVE_TIME = 0.5F;
    private float DELAY_TIME = 0.1F;
    private float FADE_TIME = 0.2F;

    /// <summary>
    /// Opens the composition menu directly in team-edit mode. TeamEditViewFlg is set before
    /// setMainCtrl and the power-up action run, and the chosen character is passed to
    /// mGirlsUnionMenu by SendMessage. Unlike the menu buttons, it does not call initMenuAction, so
    /// _BodyArea is not cleared and the active menu name is not changed.
    /// </summary>
    public void TeamEditViewComposition(CharacterEntity chara){
        hiddenHome();

        GameObject aObject = Instantiate(_EvoluctionMenu) as GameObject;
        aObject.name = _EvoluctionMenu.name;
        aObject.transform.parent = _BodyArea.transform;
        aObject.GetComponent<CompositionMenuCtrl>().TeamEditViewFlg = true;
        aObject.GetComponent<CompositionMenuCtrl>().setMainCtrl(this.gameObject);
        aObject.GetComponent<CompositionMenuCtrl>().actionBtnGirlsPowerUp(this.gameObject);
        aObject.GetComponent<CompositionMenuCtrl>().mGirlsUnionMenu.SendMessage("TeamEditCharacter",chara);
    }

    // Use this for initialization
    void Start () {
		// Runs SceneBase's own start logic before any of the branches below.
		base.Start();

        // Path taken after a story ends with a battle. The tutorial manager is fetched without
        // registering a callback, and the memory list opens instead of the home view.
        if (MoveScenarioView) {

            if (mGameCtrl._IsTutorial) {
                mTutorialManager = mGameCtrl.gameObject.GetComponent<TutorialManager>();
            }

            //ストーリー後戦闘
            goToMemory();
            MoveScenarioView = false;
        } else {

            // Stays empty unless a tutorial branch below fills it. It is passed to
            // checkMenuTutorial at the end of Start.
            string level = string.Empty;

            if (mGameCtrl._IsTutorial) {
                mTutorialManager = mGameCtrl.gameObject.GetComponent<TutorialManager>();
                mTutorialManager.setCallback(this.gameObject);

                // While the tutorial is on, the current mScene decides the step. Coming back from
                // name input saves "prologueScenarioSecondComplete" and uses it as the level.
                // "battleDoYourself" leaves the level empty. Any other scene reads the saved step
                // from PlayerPrefs.
                if (mTutorialManager.mScene == "userNameInput") {
                    mTutorialManager.updateCheckPoint("prologueScenarioSecondComplete");
                    level = "prologueScenarioSecondComplete";

                    BattleGameManager.BattleMode = false;
                }
                else if (mTutorialManager.mScene == "battleDoYourself") {
                    Debug.Log("Do nothing");
                    BattleGameManager.BattleMode = false;
                }
                else {
                    //Tutorial. Should decide from saved file.
                    level = PlayerPrefs.GetString("tutorialStep");
                    BattleGameManager.BattleMode = false;

                    Debug.Log("****************leve: " + level);

                    //Show the nominated tutorial from here when needed
                    if ( level == string.Empty || level == "prologueScenarioFirstComplete" || level == "firstBattleComplete" )
                    {
                      checkBattleTutorial(level);
                      return;
                    }
                    
                }
            }
        
            // A pending story has priority over the home view and is given its id, its before flag
            // and the scene to move to when it ends. Otherwise the home view is built and the home
            // BGM starts.
            if (mGameCtrl.getViewStory()) {//Story for tutorial. Only this number can be watch when story flag is on.
                mGameCtrl.enableEffectShower(false);
                GameObject aObject = Instantiate(_Story) as GameObject;
                aObject.name = _Story.name;
                aObject.transform.parent = _BodyArea.transform;
                aObject.GetComponent<StoryCtrl>().initValue(mGameCtrl, mGameCtrl.getStoryId(), mGameCtrl.getIsBefore(), mGameCtrl.getStoryEndMoveScene());
            }
            else {
              
              initViewHome();
              mAudioCtrl.playBGM(HOME_BGM);
              
              // Reopens the menu that was active before the scene reloaded. For a saved name such
              // as "BtnMenuTeam", the button of that name is found in the new menu area and
              // "action" + name calls actionBtnMenuTeam with it. The saved name must therefore
              // match both a child of the menu area and an action method.
              if (mGameCtrl.getViewActiveMenu()) {
                string menuName = mGameCtrl.getActiveMenuName();
                GameObject aObject = mMenuArea.transform.FindChild(menuName).gameObject;
                this.gameObject.SendMessage("action" + menuName,aObject);
                mGameCtrl.setViewActiveMenu(false);
              }
            }

            // Runs on both the story path and the home path. When home is built, actionBtnMenuHome
            // has usually called checkMenuTutorial already, and goOnTutorial's isShowingTutorial
            // guard keeps a step from starting twice.
            if (mGameCtrl._IsTutorial) {
                checkMenuTutorial(level);
            }

        }
        
    }

    /// <summary>
    /// Waits one frame at a time until DataCtrl reports that user data creation is finished. It
    /// then continues the tutorial and stops the small loader that checkMenuTutorial started.
    /// </summary>
    private IEnumerator Init()
    {
        while (!DataCtrl.initUserDataCreate)
        {
            yield return null;
        }

        goOnTutorial();

        GameCtrl.GetInstance().stopSmallLoading();
    }

    /// <summary>
    /// Maps the saved tutorial step to the next tutorial flow by setting mScene and, in most
    /// branches, calling goOnTutorial. The team-related steps check whether the player already has
    /// a character from getTCharacter: if so the union flow follows, and if not the mission flow
    /// follows and the checkpoint is set back to "inputUserNameComplete". An unknown or empty level
    /// changes nothing.
    /// </summary>
    private void checkMenuTutorial(string level) {
        Debug.Log("LEVEL*****:" + level);
        if (level == "prologueScenarioSecondComplete") {
            mTutorialManager.mScene = "userNameInput";
            goOnTutorial();
        }
        else if (level == "inputUserNameComplete") {
            if (GameCtrl.GetInstance().getTCharacter() != null && GameCtrl.GetInstance().getTCharacter().Length > 0) {
                mTutorialManager.updateCheckPoint("secondBattleComplete");
                mTutorialManager.mScene = "unionFlowStart";
            } else {
                mTutorialManager.mScene = "missionFlowStart";
            }
            
            goOnTutorial();
        }
        else if (level == "secondBattleComplete" || level == "unionGirlComplete"){
            if (GameCtrl.GetInstance().getTCharacter() != null && GameCtrl.GetInstance().getTCharacter().Length > 0) {
                Debug.Log("tutorial_team");
                mTutorialManager.mScene = "unionFlowStart";
                // When no teams are loaded yet, team names are requested first. The Init coroutine
                // continues the tutorial only after the user data flag turns true, with the loader
                // shown in between.
                if (GameCtrl.GetInstance().getTeams() == null)
                {
                    Debug.Log("tutorial_team_null");
                    GameCtrl.GetInstance().startSmallLoading();
                    DataCtrl mDataCtrl = new DataCtrl();
                    mDataCtrl.initTeamName();
                    StartCoroutine(Init());
                }
                else
                {
                    Debug.Log("tutorial_team_null");
                    goOnTutorial();
                }

            } else {
                mTutorialManager.updateCheckPoint("inputUserNameComplete");
                mTutorialManager.mScene = "missionFlowStart";
                goOnTutorial();
            }
        }
        else if (level == "unionComplete" || level == "gachaGunComplete") {
            mTutorialManager.mScene = "gachaFlowStart";
            goOnTutorial();

            
        }
        else if (level == "gachaComplete") {
            mTutorialManager.mScene = "teamFlowStart";
            goOnTutorial();
        }
        else if (level == "teamGunCostumeChangeComplete") {
            // With fewer than two unlocked characters, the team-edit flow cannot run, so mScene is
            // cleared and the tutorial stops here without calling goOnTutorial.
            if (hasTwoOrMoreUnlocked() == true) {
                mTutorialManager.mScene = "teamEditFlowStart";
                goOnTutorial();
            }
            else {
                mTutorialManager.mScene = string.Empty;
            }
        }
        else if (level == "teamEditComplete") {
            // Both final steps mark the tutorial complete and switch mGameCtrl out of tutorial
            // mode, so later home visits skip every tutorial check.
            mTutorialManager.mScene = "tutorialComplete";
            goOnTutorial();
            mTutorialManager.setTutorialCompleted();
            mGameCtrl._IsTutorial = false;
        }
        else if (level == "allComplete") {
            mTutorialManager.mScene = "tutorialComplete";
            goOnTutorial();
            mTutorialManager.setTutorialCompleted();
            mGameCtrl._IsTutorial = false;
        }
    }

    /// <summary>
    /// Counts the characters in the list whose tCharactersUnlocked equals 1 and returns true when
    /// the count is at least 2. For flags [1, 0, 1] the count is 2, so it returns true. An empty
    /// list gives 0 and returns false.
    /// </summary>
    private bool hasTwoOrMoreUnlocked() {
        DataCtrl mDataCtrl = new DataCtrl();
        CharacterEntity[] characters = mDataCtrl.getCharacterListAllCheckUnlocked(true);
        int unlockedNumber = 0;
        for (int i = 0; i < characters.Length; i ++) {
            CharacterEntity characterEntity = characters[i];
            if (characterEntity.tCharactersUnlocked == 1) {
                unlockedNumber ++;   
            }
        }

        if (unlockedNumber >= 2) {
            return true;        
        }
        else {
            return false;
        
        }
    }

    /// <summary>
    /// Replays the tutorial story that matches the earliest steps, with the effect shower off. An
    /// empty step or "prologueScenarioFirstComplete" plays story 1 and moves on to a battle.
    /// "firstBattleComplete" plays story 2 and returns to home with mScene set to "userNameInput",
    /// so the next Start saves "prologueScenarioSecondComplete".
    /// </summary>
    private void checkBattleTutorial(string level) {

        Debug.Log("TutorialLevel:" + level);
        mGameCtrl.enableEffectShower(false);

        if (level == string.Empty || level == "prologueScenarioFirstComplete") {
          int id = 1;
            GameObject aObject = Instantiate(_Story) as GameObject;
            aObject.name = _Story.name;
            aObject.transform.parent = _BodyArea.transform;
            aObject.GetComponent<StoryCtrl>().initValue(mGameCtrl, id.ToString(), true, ConstTable.SCENE_BATTLE);
        }
        else if (level == "firstBattleComplete") {
          int id = 2;

          GameObject aObject = Instantiate(_Story) as GameObject;
          aObject.name = _Story.name;
          aObject.transform.parent = _BodyArea.transform;
          aObject.GetComponent<StoryCtrl>().initValue(mGameCtrl, id.ToString(), true, ConstTable.SCENE_HOME);
          mTutorialManager.mScene = "userNameInput";
        }

    }

    /// <summary>
    /// Handles the end of a tutorial step; pNextScene is only logged. The flag is cleared first so
    /// that goOnTutorial can start the next step. The first if/else chain lists the scenes that
    /// simply advance. The separate checks that follow save checkpoints, and some scenes, such as
    /// "teamCompleteAlert" or "gachaTryGunBack", both advance and save.
    /// </summary>
    private void callbackTutorial (string pNextScene) {

        isShowingTutorial = false;
        Debug.Log("pNextScene is " + pNextScene);

        if (mTutorialManager.mScene == "helperSelectionSet") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "unionGirlBase") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "unionGirlOkMaterial") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "unionBackToUnionTop") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "unionCompleteGetMenu") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "unionGunStart") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "unionCompleteMoveHome") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "gachaFlowStart") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "gachaDescription") {
            goOnTutorial();
        }

        else if (mTutorialManager.mScene == "gachaTryGun") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "gachaTryGunBack") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "gachaTryCostumeBack") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "gachaCompleteMoveHome") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "teamFlowStart") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "teamGunChangeInfo") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "teamGunChangeOkBack") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "teamCostumeChangeButton") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "teamCostumeBackToTop") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "teamCompleteAlert") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "teamCompleteGetMenu") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "teamAddMemberTry") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "teamChangePositionDescriptionSlot") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "teamChangePositionTry") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "teamLeaderSelectGirl") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "teamRemoveMemberSelectGirl") {
            goOnTutorial();
        }
        else if (mTutorialManager.mScene == "teamEditCompleteMoveHome") {
            goOnTutorial();
        }

        // At the name-confirmation step, the name-entry window opens with the default name instead
        // of advancing the tutorial.
        if (mTutorialManager.mScene == "userNameConfirm") {
            setUserNameWindow();
        }

        // Reaching the mission flow saves "inputUserNameComplete", the step that actionBtnMenuTeam
        // and actionBtnGetMenu check in order to block their input.
        if (mTutorialManager.mScene == "missionFlowStart") {
            mTutorialManager.updateCheckPoint("inputUserNameComplete");
            goOnTutorial();

        }

        if (mTutorialManager.mScene == "unionGirlComplete") {
            mTutorialManager.updateCheckPoint("unionGirlComplete");
        }

        if (mTutorialManager.mScene == "unionGunComplete") {
            mTutorialManager.updateCheckPoint("unionComplete");
        }

        if (mTutorialManager.mScene == "unionComplete") {
            mTutorialManager.updateCheckPoint("unionComplete");
        }

        // Gun and costume gacha results save the same checkpoints whether the player finished the
        // try or backed out of it.
        if (mTutorialManager.mScene == "gachaTryGunComplete") {
            mTutorialManager.updateCheckPoint("gachaGunComplete");
        }
        else if (mTutorialManager.mScene == "gachaTryGunBack") {
            mTutorialManager.updateCheckPoint("gachaGunComplete");

        }
        else if (mTutorialManager.mScene == "gachaTryCostumeComplete") {
            mTutorialManager.updateCheckPoint("gachaComplete");
        }
        else if (mTutorialManager.mScene == "gachaTryCostumeBack") {
            mTutorialManager.updateCheckPoint("gachaComplete");
        }

        if (mTutorialManager.mScene == "teamCompleteAlert") {
            mTutorialManager.updateCheckPoint("teamGunCostumeChangeComplete");
        }
        
        if (mTutorialManager.mScene == "teamRemoveMemberComplete") {
            mTutorialManager.updateCheckPoint("allComplete");
        }
        
        if (mTutorialManager.mScene == "tutorialComplete") {
            mTutorialManager.updateCheckPoint("allComplete");         
        }

        Debug.Log("level is " + PlayerPrefs.GetString("tutorialStep"));
    }

    /// <summary>
    /// Opens text input for the player name, prefilled with a fixed default when pString is empty
    /// or with the given text otherwise. The string array names the methods on this object that the
    /// input view calls back, and the sample label shows the name as it is typed.
    /// </summary>
    private void setUserNameWindow(string pString = "") {
        mTutorialManager.userNameSample.gameObject.SetActive(true);

        string defaultName;
        if (pString == string.Empty) {
            defaultName = "トウマ";
        }
        else {
            defaultName = pString;
        }

        InputTextDate.Instance.TextInputView(8,
                                                            this.gameObject,
                                                            defaultName,
                                                            mTutorialManager.userNameSample,
                                                            false,
                                                            new string[] { "callbackUserNameInput", "renameUserName" },
                                                            1);
    }

    /// <summary>
    /// Called by name from the input view once text has been entered. It asks the player to confirm
    /// the name before anything is saved.
    /// </summary>
    private void callbackUserNameInput() {
        Debug.Log("name:" + mTutorialManager.userNameSample);
          
        userNameConfirmAlert();
    }

    /// <summary>
    /// Confirmation alert whose title and message come from sInfo. The button labels and sObject
    /// are paired by position, so cancel calls renameUserName and OK calls fixUserName.
    /// </summary>
    private void userNameConfirmAlert() {
        string mssg = string.Concat(mTutorialManager.userNameSample.text, "でよろしいですか？\n名前は後からでも変更できます。");

        string[] sInfo = new string[] { "名前の確認", mssg };
        string[] sObject = new string[] { "renameUserName", "fixUserName" };
        string[] sButtonText = new string[] { "キャンセル", "OK" };

        AlertViewCtrl.Instance.OpenViewTitle(sInfo, this.gameObject, sButtonText, sObject, 40, 50, 1.5F);
    }

    /// <summary>
    /// Writes the typed name into the shared player entity before the server update, then waits for
    /// callbackFixUserName.
    /// </summary>
    private void fixUserName() {
        string tTempName = mTutorialManager.userNameSample.text;

        PlayerEntity tPlayerEntity = mGameCtrl.getPlayer();
        tPlayerEntity.playerName = tTempName;

        BGApi_user.Instance.updateUserData(tPlayerEntity,
                                           new BGApi<BGApi_user>.OnCallBack(callbackFixUserName));

    }

    private void inputNewName() {
        setUserNameWindow(string.Empty);
    }

    /// <summary>
    /// When the server rejects the name, an alert is shown whose only button calls inputNewName,
    /// which reopens entry with the default name. The player entity keeps the rejected name until a
    /// new one is confirmed. On success the sample label is hidden and the tutorial continues, but
    /// only if it is still at "userNameConfirm".
    /// </summary>
    private void callbackFixUserName(IDictionary iDict) {
            if (BGApi_user.Instance.ErrorName) {
                string[] sInfo = new string[] { "名前入力", "不適切な単語が使われています。\r\n入力をやり直してください。" };
                string[] sObject = new string[] { "inputNewName" };
                string[] sButtonText = new string[] { "OK" };

                AlertViewCtrl.Instance.OpenViewTitle(sInfo, this.gameObject, sButtonText, sObject, 40, 50, 1.5F);
                return;
            }

        mTutorialManager.userNameSample.gameObject.SetActive(false);
        if (mGameCtrl._IsTutorial && mTutorialManager.mScene == "userNameConfirm") {
            goOnTutorial();
        }

    }

    /// <summary>
    /// Cancel in the confirmation alert reopens entry with the text just typed, so the player can
    /// edit it.
    /// </summary>
    private void renameUserName() {
        setUserNameWindow(mTutorialManager.userNameSample.text);
    }

    /// <summary>
    /// Delays by name through Invoke, so goOnTutorial must keep exactly this name.
    /// </summary>
    public void goOnTutorialInSeconds(float seconds) {
        Invoke("goOnTutorial",seconds);
    }

    /// <summary>
    /// Starts the next tutorial step unless one is already showing. The flag is reset only in
    /// callbackTutorial, so a step that never calls back blocks every later step.
    /// </summary>
    public void goOnTutorial() {      
        if (isShowingTutorial) {
            Debug.Log("Canceled because it is showing other tutorial");
            return;
        }

        isShowingTutorial = true;
        mTutorialManager.goOn(string.Empty);
    }

    /// <summary>
    /// Opens the news window through HomeMenuCtrl.actionBtnNews with no button object.
    /// </summary>
    public void showNewsWindow() {
        Debug.Log("SHOWING NEWS!");
        _HomeMenu.GetComponent<HomeMenuCtrl>().actionBtnNews(null);
    }

    /// <summary>
    /// Only the first close of the news window in a session marks the news as checked and starts
    /// the chain from login bonus to friend points. Later closes do nothing.
    /// </summary>
    public void closeNewsWindow() {

        if (!mGameCtrl._GameMgr._isNewsChecked) {
            mGameCtrl._GameMgr._isNewsChecked = true;
            showLoginBonusWindow();
        }
    }

    //To load Home page
    private void initViewHome() {

        mMenuArea = Instantiate(_MenuArea,_MenuArea.transform.position,_MenuArea.transform.rotation) as GameObject;
        mMenuArea.name = _MenuArea.name;
        mMenuArea.transform.parent = this.gameObject.transform;
        mMenuArea.GetComponent<UntouchedCtrl>()._RecvObject = this.gameObject;
        mMenuArea.GetComponent<UntouchedCtrl>()._RecvMethod = "BtnMenuArea";
        int childMenuArea = mMenuArea.transform.childCount;
        initFlg = true;
        for ( int i = 0; i < childMenuArea; i++ ){
            GameObject btnObject = mMenuArea.transform.GetChild(i).gameObject;
            if (btnObject.name.Substring(0,7) == "BtnMenu") {
                btnObject.GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
            }
        }

        mHeaderArea = Instantiate(_HeaderArea,_HeaderArea.transform.position,_HeaderArea.transform.rotation) as GameObject;
        mHeaderArea.name = _HeaderArea.name;
        mHeaderArea.transform.parent = this.gameObject.transform;

        StartCoroutine(initCorountine());

    }

    /// <summary>
    /// After a battle, the item count is checked first. If the check passes, the mission map opens
    /// and the coroutine stops. If it fails, the over-limit alert shows and the home view opens
    /// anyway.
    /// </summary>
    private IEnumerator initCorountine()
    {
        if (BattleGameManager.BattleMode == true)
        {
            BattleGameManager.BattleMode = false;

            DataCtrl mDataCtrl = new DataCtrl();
            yield return StartCoroutine(DatabaseThread.Instance.checkItemList());
            if (!DatabaseThread.Instance.isItemCheck) {
                AlertViewCtrl.Instance.OverItemView();
            }
            else {
                actionBtnMenuMission(this.gameObject);
                yield break;
            }
        }

        // The home menu opens here. A pending item re-buy flag is then consumed (reset to 0) so it
        // suppresses the news only once. News shows automatically only when it is unchecked, the
        // tutorial is off and no re-buy is pending.
        actionBtnMenuHome(mMenuArea.transform.FindChild("BtnMenuHome").gameObject);

        bool reBuyFlg = false;

        if (PlayerPrefs.GetInt("ItemBuyStartFlg") != 0)
        {
            reBuyFlg = true;
            PlayerPrefs.SetInt("ItemBuyStartFlg", 0);
        }

        if(!mGameCtrl._GameMgr._isNewsChecked && !mGameCtrl._IsTutorial && !reBuyFlg) {
            showNewsWindow();
        }

    }

    /// <summary>
    /// Builds the bonus message from the total and weekly parts, each added only when its day count
    /// is above zero. For example, total 5 and weekly 0 give only the two total lines. The OK
    /// button calls showFriendPointWindow, and _HasLoginBonus is cleared so the alert appears once.
    /// </summary>
    private void showLoginBonusWindow() {
        if (!mGameCtrl._GameMgr._HasLoginBonus) {
            return;
        }

        LogInBonusEntity mLogInBonusEntity = mGameCtrl._GameMgr._LoginBonusEntity;
        string mString = string.Empty;
      
        if (mLogInBonusEntity.totalLoginCount > 0) {
            mString += string.Concat("通算ログインボーナス", mLogInBonusEntity.totalLoginCount, "日目\n\r");
            mString += string.Concat(mLogInBonusEntity.totalLoginItemName, " ", mLogInBonusEntity.totalLoginItemValue, "\n\r");
        }


        if (mLogInBonusEntity.weeklyLoginCount > 0) {
            mString += string.Concat("週間ログインボーナス", mLogInBonusEntity.weeklyLoginCount, "日目\n\r");
            mString += string.Concat(mLogInBonusEntity.weeklyLoginItemName, " ", mLogInBonusEntity.weeklyLoginItemValue);
        
        }

        string[] sInfo = new string[] { "ログインボーナス！", mString + "\n\rプレゼントBOXから受け取ってください。" };
        string[] sButtonText = new string[] { "OK" };
        string[] sObject = new string[] { "showFriendPointWindow" };
        

        AlertViewCtrl.Instance.OpenView(sInfo, this.gameObject, sButtonText, sObject, 25, 50, 1.5F, - 16.0F);
        mGameCtrl._GameMgr._HasLoginBonus = false;   
    }

    /// <summary>
    /// Shows the friend points gained, if any, and clears the flag so it is shown once. The null
    /// callback list means OK only closes the alert.
    /// </summary>
    private void showFriendPointWindow() {
        if (!mGameCtrl._GameMgr._HasFriendPointGot) {
            return;
        }

        int friendPoint = mGameCtrl._GameMgr._FriendPointGot;

        string[] sInfo = new string[] { "フレンドポイント獲得", "フレンドポイントを\n" + friendPoint.ToString() + "Pt獲得しました。" };
        string[] sButtonText = new string[] { "OK" };

        AlertViewCtrl.Instance.OpenViewTitle(sInfo, this.gameObject, sButtonText, null, 40, 50, 1.5F);
        mGameCtrl._GameMgr._HasFriendPointGot = false;
    
    
    }

    /// <summary>
    /// Shared first step of every menu switch. The button name is saved as the active menu, which
    /// Start uses to reopen it after a reload. The body area is then emptied and the name is passed
    /// on as the display title.
    /// </summary>
    private void initMenuAction(GameObject pObject) {
        Debug.Log("MENU:" + pObject.name);
        mGameCtrl.setActiveMenuName(pObject.name);

        delBodyArea();

        mGameCtrl.setDisplayTitle(pObject.name);
    }

    /// <summary>
    /// String form used when no button object is at hand, as in goToEventCoroutine.
    /// </summary>
    private void initMenuAction(string pString) {
        Debug.Log("MENU:" + pString);
        mGameCtrl.setActiveMenuName(pString);

        delBodyArea();

        mGameCtrl.setDisplayTitle(pString);
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so looping by index up to the starting
    /// childCount stays valid while children are being marked. A prefab added in the same frame is
    /// not counted, because childCount is read first.
    /// </summary>
    private void delBodyArea () {
        Debug.Log("delBodyArea");
        Resources.UnloadUnusedAssets();

        int child = _BodyArea.transform.childCount;
        for( int i = 0; i < child; i ++ ){
            GameObject aObject = _BodyArea.transform.GetChild(i).gameObject;
            Destroy(aObject);
        }
    }

    public void hiddenHome() {
    }

    //HomeInit
    public void actionBtnMenuHome(GameObject pObject) {
        AnalyticsWrapper.analyticsTrackView("GA_HOME");
        initMenuAction(pObject);
        GameCtrl.GetInstance().setBgSprite(BackGroundSprite[0]);

        GameObject aObject = Instantiate(_HomeMenu,_HomeMenu.transform.position,_HomeMenu.transform.rotation) as GameObject;
        aObject.name = _HomeMenu.name;
        aObject.transform.parent = _BodyArea.transform;


        menuUiFadeIn();
        mGameCtrl.enableEffectShower(true);

        PlayerEntity mPlayerEntity = GameCtrl.GetInstance().getPlayer();
        if (!initFlg && GameCtrl.GetInstance().nowStamina >= mPlayerEntity.staminaMax) {
            if (mPlayerEntity.stamina < mPlayerEntity.staminaMax) {
                mPlayerEntity.stamina = mPlayerEntity.staminaMax;
                PlayerPrefs.SetString("StaminaTimer", DateTime.Now.ToString());
                Debug.Log(mPlayerEntity.stamina + ":Stamina");
                BGApi_user.Instance.updateUserParamData(mPlayerEntity,null);
            }
            else if (mPlayerEntity.stamina >= mPlayerEntity.staminaMax && GameCtrl.GetInstance().staminaUpdateFlg) {
                mPlayerEntity.stamina = mPlayerEntity.staminaMax;
                PlayerPrefs.SetString("StaminaTimer", DateTime.Now.ToString());
                Debug.Log(mPlayerEntity.stamina + ":Stamina");
                BGApi_user.Instance.updateUserParamData(mPlayerEntity,null);
            }
        }
        initFlg = false;

        // Every return to home during the tutorial re-reads the saved step, so the next tutorial
        // flow starts from the home view.
        if (mGameCtrl._IsTutorial) {
            string level = PlayerPrefs.GetString("tutorialStep");
            checkMenuTutorial(level);
        }

    }

    //Mission
    public void actionBtnMenuMission(GameObject pObject) {
        GameCtrl.GetInstance().startSmallLoading();
        StartCoroutine(checkMissionBtn(pObject));
        
    }

    /// <summary>
    /// Waits for DatabaseThread's item check. If it passes, the menu is switched, the menu area
    /// slides away, the get-menu button appears and the map scene gets this object as its
    /// controller.
    /// </summary>
    private IEnumerator checkMissionBtn(GameObject pObject) {
        yield return StartCoroutine(DatabaseThread.Instance.checkItemList());
        if (!DatabaseThread.Instance.isItemCheck)
        {
            AlertViewCtrl.Instance.OverItemView();
            GameCtrl.GetInstance().stopSmallLoading();
        }
        else
        {
            AnalyticsWrapper.analyticsTrackView("GA_MISSION_SELECT_PROCESS");
            initMenuAction(pObject);

            menuUiFadeOut();
            createBtnGetMenu();

            GameObject aObject = Instantiate(_MapMenu) as GameObject;
            aObject.name = _MapMenu.name;
            aObject.transform.parent = _BodyArea.transform;
            aObject.GetComponent<MapScene>().setMainCtrl(mGameCtrl, this.gameObject);
        }

        
    }

    //ExtraMission
    public void EventMission(GameObject pObject) {
        DataCtrl mDataCtrl = new DataCtrl();
        if (!mDataCtrl.checkItemList())
        {
            AlertViewCtrl.Instance.OverItemView();
        }
        else
        {
            AnalyticsWrapper.analyticsTrackView("GA_MISSION_SELECT_PROCESS");
            initMenuAction(pObject);

            menuUiFadeOut();
            createBtnGetMenu();

            GameObject aObject = Instantiate(_MapMenu) as GameObject;
            aObject.name = _MapMenu.name;
            aObject.transform.parent = _BodyArea.transform;

            MapScene mapCtrl = aObject.GetComponent<MapScene>();
            mapCtrl.mSc03HomeViewCtrl = this.gameObject.GetComponent<Sc03HomeViewCtrl>();
            mapCtrl.movePosition(new Vector3(- 5, 0, 0));
            mapCtrl.setMainCtrl(mGameCtrl, this.gameObject);
            mapCtrl.transEventList(MapScene.SELECTION_STATE.MAP);
        }
    }

    //Team
    public void actionBtnMenuTeam(GameObject pObject) {
        
        if (mGameCtrl._IsTutorial) {
            string currentStatus = mTutorialManager.getTutorialStep();
            if (currentStatus == "inputUserNameComplete" || currentStatus == "secondBattleComplete" ||
                currentStatus == "unionComplete" || currentStatus == "gachaGunComplete") {

                return;
            }  
        }

        AnalyticsWrapper.analyticsTrackView("GA_TEAM_TOP");
        initMenuAction(pObject);

        menuUiFadeOut();
        createBtnGetMenu();

        GameCtrl.GetInstance().setBgSprite(BackGroundSprite[1]);
        hiddenHome();
        mGameCtrl.enableEffectShower(false);
        GameObject aObject = Instantiate(_TeamMenuArea) as GameObject;
        aObject.name = _TeamMenuArea.name;
        aObject.transform.parent = _BodyArea.transform;

        // The controller is passed by SendMessage, so the team prefab only needs a setMainCtrl
        // method on one of its components.
        aObject.SendMessage("setMainCtrl",this.gameObject);

        if (mGameCtrl._IsTutorial) {
            if (mTutorialManager.mScene == "teamAddMemberDescription") {
                goOnTutorial();
            }
        }
    }

    //Composition
    public void actionBtnMenuComposition(GameObject pObject) {
        AnalyticsWrapper.analyticsTrackView("GA_COMPOSITION_TOP");
        initMenuAction(pObject);

        menuUiFadeOut();
        createBtnGetMenu();

        hiddenHome();
        mGameCtrl.enableEffectShower(false);
        GameObject aObject = Instantiate(_EvoluctionMenu) as GameObject;
        aObject.name = _EvoluctionMenu.name;
        aObject.transform.parent = _BodyArea.transform;

        aObject.GetComponent<CompositionMenuCtrl>().setMainCtrl(this.gameObject);
        aObject.GetComponent<CompositionMenuCtrl>().initMenu();
    }

    //fake for GameAnalyze
    public void actionBtnMenuTouch(GameObject pObject) {
        actionBtnMenuGacha(pObject);
    }

    /// <summary>
    /// Loads the gacha textures with the loader showing, then builds the gacha menu. Used when
    /// CostumeGachaSprite has not been loaded yet.
    /// </summary>
    public IEnumerator GetGachaLoad(GameObject pObject)
    {
        GameCtrl.GetInstance().startSmallLoading();
        yield return StartCoroutine(GameCtrl.GetInstance().LoadGachaTexture());
        GameCtrl.GetInstance().stopSmallLoading();

        GameObject aObject = Instantiate(_GachaMenuArea) as GameObject;
        aObject.name = _GachaMenuArea.name;
        aObject.transform.parent = _BodyArea.transform;
        aObject.GetComponent<GachaMenuCtrl>().setMainCtrl(this.gameObject);
    }
    //Gacha
    public void actionBtnMenuGacha(GameObject pObject) {
        
        AnalyticsWrapper.analyticsTrackView("GA_GACHA_TOP");
        initMenuAction(pObject);
        GameCtrl.GetInstance().setBgSprite(BackGroundSprite[1]);
        hiddenHome();

        menuUiFadeOut();
        createBtnGetMenu();

        mGameCtrl.enableEffectShower(true);

        if(GameCtrl.GetInstance().CostumeGachaSprite == null) {
            StartCoroutine(GetGachaLoad(pObject));
        }else{
            GameObject aObject = Instantiate(_GachaMenuArea) as GameObject;
            aObject.name = _GachaMenuArea.name;
            aObject.transform.parent = _BodyArea.transform;
            aObject.GetComponent<GachaMenuCtrl>().setMainCtrl(this.gameObject);
        }
    }

    //Shop
    public void actionGoShop(GameObject pObject){
        initMenuAction(pObject);

        menuUiFadeOut();
        createBtnGetMenu();

        hiddenHome();
        mGameCtrl.enableEffectShower(false);

        GameCtrl.GetInstance().setBgSprite(BackGroundSprite[1]);
        GameObject aObject = Instantiate(_ShopMenuArea) as GameObject;
        aObject.name = _ShopMenuArea.name;
        aObject.transform.parent = _BodyArea.transform;
        aObject.SendMessage("setMainCtrl",this.gameObject);
        aObject.SendMessage("actionBtnPurchase");
    }

    //Shop
    public void actionBtnMenuShop(GameObject pObject) {
        AnalyticsWrapper.analyticsTrackView("GA_SHOP_TOP");
        initMenuAction(pObject);

        menuUiFadeOut();
        createBtnGetMenu();

        hiddenHome();

        GameCtrl.GetInstance().setBgSprite(BackGroundSprite[1]);
        GameObject aObject = Instantiate(_ShopMenuArea) as GameObject;
        aObject.name = _ShopMenuArea.name;
        aObject.transform.parent = _BodyArea.transform;
        aObject.SendMessage("setMainCtrl",this.gameObject);
    }

    //Friend
    public void actionBtnMenuFriends(GameObject pObject) {
        AnalyticsWrapper.analyticsTrackView("GA_FRIEND_TOP");
        initMenuAction(pObject);

        menuUiFadeOut();
        createBtnGetMenu();

        hiddenHome();
        mGameCtrl.enableEffectShower(true);
        GameObject aObject = Instantiate(_FriendMenu,_FriendMenu.transform.position,_FriendMenu.transform.rotation) as GameObject;
        aObject.name = _FriendMenu.name;
        aObject.transform.parent = _BodyArea.transform;

        FriendListMenuCtrl aFriendListMenuCtrl = aObject.GetComponent<FriendListMenuCtrl>();
        
        aFriendListMenuCtrl.init();
        
        aFriendListMenuCtrl.setMainCtrl(this.gameObject);
        aFriendListMenuCtrl.startWithList();
    }

    //Friend
    public void actionBtnMenuFriendInvite(GameObject pObject) {
        AnalyticsWrapper.analyticsTrackView("GA_FRIEND_TOP");
        initMenuAction(pObject);

        menuUiFadeOut();
        createBtnGetMenu();

        hiddenHome();
        mGameCtrl.enableEffectShower(true);
        GameObject aObject = Instantiate(_FriendMenu,_FriendMenu.transform.position,_FriendMenu.transform.rotation) as GameObject;
        aObject.name = _FriendMenu.name;
        aObject.transform.parent = _BodyArea.transform;

        FriendListMenuCtrl aFriendListMenuCtrl = aObject.GetComponent<FriendListMenuCtrl>();
        
        aFriendListMenuCtrl.init();
        
        aFriendListMenuCtrl.setMainCtrl(this.gameObject);
        aFriendListMenuCtrl.startWithList();

        aFriendListMenuCtrl.viewFriendInvite();
    }

    /// <summary>
    /// Rebuilds the scene for the memory list after a story. The menu area and header are placed at
    /// their hidden positions (world y -7, local y 3), and both flags are set to match, so later
    /// fade-in calls slide them back. The menu button receivers are wired as in initViewHome.
    /// </summary>
    public void goToMemory() {
    
        mAudioCtrl.playBGM(HOME_BGM);
        mMenuArea = Instantiate(_MenuArea,_MenuArea.transform.position,_MenuArea.transform.rotation) as GameObject;
        mMenuArea.name = _MenuArea.name;
        mMenuArea.transform.parent = this.gameObject.transform;
        mMenuArea.GetComponent<UntouchedCtrl>()._RecvObject = this.gameObject;
        mMenuArea.GetComponent<UntouchedCtrl>()._RecvMethod = "BtnMenuArea";
        mMenuArea.transform.position = new Vector3(mMenuArea.transform.position.x, -7, mMenuArea.transform.position.z);

        int childMenuArea = mMenuArea.transform.childCount;
        for ( int i = 0; i < childMenuArea; i++ ){
            GameObject btnObject = mMenuArea.transform.GetChild(i).gameObject;
            if (btnObject.name.Substring(0,7) == "BtnMenu") {
                btnObject.GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
            }
        }

        mHeaderArea = Instantiate(_HeaderArea,_HeaderArea.transform.position,_HeaderArea.transform.rotation) as GameObject;
        mHeaderArea.name = _HeaderArea.name;
        mHeaderArea.transform.parent = this.gameObject.transform;
        mHeaderArea.transform.localPosition = new Vector3(mHeaderArea.transform.localPosition.x, 3, mHeaderArea.transform.localPosition.z);
        headerAreaViewFlg = true;

        createBtnGetMenu();
        menuAreaViewFlg = true;
        mGameCtrl.enableEffectShower(true);
        GameCtrl.GetInstance().setBgSprite(BackGroundSprite[1]);
        GameObject aObject = Instantiate(_OtherMenu,_OtherMenu.transform.position,_OtherMenu.transform.rotation) as GameObject;
        aObject.name = _OtherMenu.name;
        aObject.transform.parent = _BodyArea.transform;
        aObject.SendMessage("setMainCtrl",this.gameObject);
        aObject.SendMessage("actionBtnMemoryList");

    }

    //Others
    public void actionBtnMenuOthers(GameObject pObject) {
        AnalyticsWrapper.analyticsTrackView("GA_MENU_TOP");

        createBtnGetMenu();
        initMenuAction(pObject);

        menuUiFadeOut();

        hiddenHome();
        mGameCtrl.enableEffectShower(true);
        GameCtrl.GetInstance().setBgSprite(BackGroundSprite[1]);
        Debug.Log(pObject.name);
        GameObject aObject = Instantiate(_OtherMenu,_OtherMenu.transform.position,_OtherMenu.transform.rotation) as GameObject;

        if (pObject.name == "BtnMenuOthers") {
            aObject.SendMessage("fadeInView");
        }
        aObject.name = _OtherMenu.name;
        aObject.transform.parent = _BodyArea.transform;
        aObject.SendMessage("setMainCtrl",this.gameObject);
    }

    //GetMenu
    private void createBtnGetMenu() {
        if (mBtnGetMenu == null) {
            Vector3 mBtnGetMenuPosition = _BtnGetMenu.transform.position;
            mBtnGetMenuPosition.z = _MenuArea.transform.position.z;
            mBtnGetMenu = Instantiate(_BtnGetMenu,mBtnGetMenuPosition,_BtnGetMenu.transform.rotation) as GameObject;
            mBtnGetMenu.name = _BtnGetMenu.name;
            mBtnGetMenu.transform.parent = this.transform;
            mBtnGetMenu.GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;

            iTween.MoveFrom(mBtnGetMenu,
                            iTween.Hash("y",BTN_GET_MENU_INVISIBLE_Y,
                                        "time", 0.3F, "easetype", iTween.EaseType.linear));

            mIsBtnGetMenuVisible = true;
        }
        else {
            Debug.Log("setActive");
            BtnGetMenuFadeIn();
        }

    }

    /// <summary>
    /// Runs when input lands outside the menu buttons. It hides the menu area and shows the
    /// get-menu button only when the button is hidden, the menu area is showing and no home menu
    /// object exists in the scene. The tutorial's move-home steps are ignored so the player is not
    /// sent away from the menu.
    /// </summary>
    public void actionBtnMenuArea() {

        if (mGameCtrl._IsTutorial && mTutorialManager != null) {

            if (mTutorialManager.mScene == "unionCompleteMoveHome" || mTutorialManager.mScene == "gachaCompleteMoveHome") {
                    return;
            }
        }



        if (!mIsBtnGetMenuVisible && !menuAreaViewFlg && GameObject.Find(_HomeMenu.name) == null) {
            Debug.Log("actionBtnMenuArea Menu area is not touched!");
            menuAreaFadeOut();
            createBtnGetMenu();
        }

    }

    /// <summary>
    /// Slides the menu area back and hides the button. It is ignored at the tutorial steps below,
    /// where the menu must stay hidden.
    /// </summary>
    public void actionBtnGetMenu() {

        if (mGameCtrl._IsTutorial) {
            if (mTutorialManager.getTutorialStep() == "inputUserNameComplete" ||
                mTutorialManager.mScene == "unionGirlItem" ||
                mTutorialManager.mScene == "teamAddMemberComplete" ||
                mTutorialManager.mScene == "teamChangePositionComplete" ||
                mTutorialManager.mScene == "teamLeaderSelectGirl") { //2nd battle

                return;
            }
        }

        menuAreaFadeIn();
        BtnGetMenuFadeOut();
    }

    /// <summary>
    /// Moves the button to the hidden y only if it is currently shown, so repeated calls start no
    /// extra tweens.
    /// </summary>
    public void BtnGetMenuFadeOut() {
        if (mIsBtnGetMenuVisible == false) {
            return;
        }

        iTween.MoveTo(mBtnGetMenu,
                        iTween.Hash("y",BTN_GET_MENU_INVISIBLE_Y,
                                    "time", 0.3F, "easetype", iTween.EaseType.linear));

        mIsBtnGetMenuVisible = false;
        
    }

    /// <summary>
    /// Moves the button to the shown y only if it is currently hidden.
    /// </summary>
    public void BtnGetMenuFadeIn() {

        if (mIsBtnGetMenuVisible == true) {
            return;
        }

        iTween.MoveTo(mBtnGetMenu,
                        iTween.Hash("y",BTN_GET_MENU_VISIBLE_Y,
                                    "time", 0.3F, "easetype", iTween.EaseType.linear));
        mIsBtnGetMenuVisible = true;
    }

    /// <summary>
    /// Hides the menu area and, if it is not already moved, slides the header to local y 3.
    /// </summary>
    public void menuUiFadeOut() {
        Debug.Log("FadeOut");
        menuAreaFadeOut();

        if (!headerAreaViewFlg) {
            headerAreaViewFlg = true;
            iTween.MoveTo(mHeaderArea,iTween.Hash("y",3,"time", 0.3F, "easetype", iTween.EaseType.linear,"islocal",true));
        }

    }

    /// <summary>
    /// Shows the menu area (which also hides the get-menu button) and slides the header back to
    /// local y 0.
    /// </summary>
    public void menuUiFadeIn() {

        menuAreaFadeIn();

        if (headerAreaViewFlg) {
            headerAreaViewFlg = false;
            iTween.MoveTo(mHeaderArea,iTween.Hash("y",0,"time", 0.3F, "easetype", iTween.EaseType.linear,"islocal",true));
        }
    }

    public void menuAreaFadeOut() {
        if (!menuAreaViewFlg) {
            Debug.Log("FadeOutOn");
            menuAreaViewFlg = true;
            iTween.MoveTo(mMenuArea,iTween.Hash("y",-7,"time", 0.3F, "easetype", iTween.EaseType.linear,"islocal",true));
        }
    }

    /// <summary>
    /// The menu area and the get-menu button are never both shown: showing the menu also hides the
    /// button.
    /// </summary>
    public void menuAreaFadeIn() {
        if (menuAreaViewFlg) {
            menuAreaViewFlg = false;
            iTween.MoveTo(mMenuArea,iTween.Hash("y",-4.3F,"time", 0.3F, "easetype", iTween.EaseType.linear,"islocal",true));
        }
        if (mIsBtnGetMenuVisible) {
            BtnGetMenuFadeOut();
        }
    }


    /// <summary>
    /// Each object slides in from x ±13 to where it is, with a delay of 0.1 × i s, and fades in
    /// from alpha 0. Objects with a collider also get a ScaleTo with no target, used as a timer
    /// whose oncomplete sends setCollider(true) to the object. For i = 2 that is after 0.1 s plus
    /// 0.5 s.
    /// </summary>
    public void fadeInView(List<GameObject> pObjectList, bool pIsFromRight = true) {

        if (pIsFromRight == true) {
            for (int i = 0; i < pObjectList.Count; i++) {
                iTween.MoveFrom(pObjectList[i], iTween.Hash("x", X_FROM,
                                                   "time", MOVE_TIME,
                                                   "delay", DELAY_TIME * i, "easetype", iTween.EaseType.easeOutQuad));
                iTween.FadeFrom(pObjectList[i], 0.0F, FADE_TIME);
                if (pObjectList[i].collider != null) {
                    iTween.ScaleTo(pObjectList[i], iTween.Hash("time", MOVE_TIME,
                                                               "delay", 0.05F * i,
                                                               "oncomplete", "setCollider",
                                                               "oncompleteparams", true));

                }
            }
        }
        else {
            for (int i = 0; i < pObjectList.Count; i++) {
                iTween.MoveFrom(pObjectList[i], iTween.Hash("x", - X_FROM,
                                                            "time", MOVE_TIME,
                                                            "delay", DELAY_TIME * i, "easetype", iTween.EaseType.easeOutQuad));
                iTween.FadeFrom(pObjectList[i], 0.0F, FADE_TIME);
                if (pObjectList[i].collider != null) {
                    iTween.ScaleTo(pObjectList[i], iTween.Hash("time", MOVE_TIME,
                                                               "delay", 0.05F * i,
                                                               "oncomplete", "setCollider",
                                                               "oncompleteparams", true));

                }
            }
        }
    }

    /// <summary>
    /// Array form of fadeInView. Null entries are skipped, but their index still counts, so a gap
    /// still delays the items after it.
    /// </summary>
    public void fadeInView(GameObject[] pObjectArray, bool pIsFromRight = true) {
        if (pIsFromRight == true) {
            for (int i = 0; i < pObjectArray.Length; i++) {
                if (pObjectArray[i] == null) {
                    continue;
                }
                iTween.MoveFrom(pObjectArray[i], iTween.Hash("x", X_FROM,
                                                   "time", MOVE_TIME,
                                                   "delay", DELAY_TIME * i, "easetype", iTween.EaseType.easeOutQuad));
                iTween.FadeFrom(pObjectArray[i], 0.0F, FADE_TIME);
                if (pObjectArray[i].collider != null) {
                    iTween.ScaleTo(pObjectArray[i], iTween.Hash("time", MOVE_TIME,
                                                               "delay", 0.05F * i,
                                                               "oncomplete", "setCollider",
                                                               "oncompleteparams", true));

                }
            }
        }
        else {
            for (int i = 0; i < pObjectArray.Length; i++) {
                if (pObjectArray[i] == null) {
                    continue;
                }
                iTween.MoveFrom(pObjectArray[i], iTween.Hash("x", - X_FROM,
                                                            "time", MOVE_TIME,
                                                            "delay", DELAY_TIME * i, "easetype", iTween.EaseType.easeOutQuad));
                iTween.FadeFrom(pObjectArray[i], 0.0F, FADE_TIME);
                if (pObjectArray[i].collider != null) {
                    iTween.ScaleTo(pObjectArray[i], iTween.Hash("time", MOVE_TIME,
                                                               "delay", 0.05F * i,
                                                               "oncomplete", "setCollider",
                                                               "oncompleteparams", true));

                }
            }
        }
    }

    /// <summary>
    /// Slides each object to x ±13 and fades it to alpha 0. It neither disables colliders nor
    /// destroys the objects.
    /// </summary>
    public void fadeOutView(GameObject[] pObjectArray, bool pIsToLeft = true) {
        if (pIsToLeft == true) {
            for (int i = 0; i < pObjectArray.Length; i++) {
                if (pObjectArray[i] == null) {
                    continue;
                }
                iTween.MoveTo(pObjectArray[i], iTween.Hash("x", X_FROM,
                                                                   "time", MOVE_TIME,
                                                                   "delay", DELAY_TIME * i, "easetype", iTween.EaseType.easeOutQuad));
                iTween.FadeTo(pObjectArray[i], 0.0F, FADE_TIME);
            }
        }
        else {
            for (int i = 0; i < pObjectArray.Length; i++) {
                if (pObjectArray[i] == null) {
                    continue;
                }
                iTween.MoveTo(pObjectArray[i], iTween.Hash("x", - X_FROM,
                                                                    "time", MOVE_TIME,
                                                                    "delay", DELAY_TIME * i, "easetype", iTween.EaseType.easeOutQuad));
                iTween.FadeTo(pObjectArray[i], 0.0F, FADE_TIME);
            }
        }
    }

    /// <summary>
    /// Finds the gacha button by name in the whole scene, so an object named "BtnMenuGacha" must
    /// exist when this is called.
    /// </summary>
    public void goToGacha() {
        actionBtnMenuGacha(GameObject.Find("BtnMenuGacha"));
    }

    public void goToEvent() {
        StartCoroutine(goToEventCoroutine());
    }

    /// <summary>
    /// Opens the map as the mission menu without the item check, the menu fade or the get-menu
    /// button. After setMainCtrl it waits one frame, then switches the map to its event list using
    /// the map's own current selection state.
    /// </summary>
    private IEnumerator goToEventCoroutine() {
        Debug.Log("GoToEventStarted!!");
        initMenuAction("BtnMenuMission");

        GameObject aObject = Instantiate(_MapMenu) as GameObject;
        aObject.name = _MapMenu.name;
        aObject.transform.parent = _BodyArea.transform;
        var aMapScene = aObject.GetComponent<MapScene>();
        aMapScene.setMainCtrl(mGameCtrl, this.gameObject);

        yield return null;

        aMapScene.transEventList(aMapScene.selectionState);

        yield return null;

    }

    /// <summary>
    /// Only empties the body area; the menu area, header and active menu name stay as they are.
    /// </summary>
    public void backHome() {
        delBodyArea();
    }

    #region create chapter record
    //==========Create chapter record.Only use in TEST SERVER!!!==============
    private IEnumerator createTestChapterRecord () {
        Debug.Log("createTestChapterRecord");
        for (int i = 1; i <= 9; i ++) {
            yield return StartCoroutine(chapterUpdate(i));
        }
    }

    /// <summary>
    /// Sends one chapter update with clearFlag 1 (Convert.ToInt32(true)), then polls every frame
    /// until callbackUpdateTChapter sets mIsUpdateChapter.
    /// </summary>
    private IEnumerator chapterUpdate(int pChapterId) {

        TChapter tChapter = new TChapter();
        tChapter.mChapterId = pChapterId;
        tChapter.clearFlag = Convert.ToInt32(true);

        BGApi_stage.Instance.updateChapterParam(tChapter,
                                                new BGApi<BGApi_stage>.OnCallBack(callbackUpdateTChapter));

        mIsUpdateChapter = false;
        while (!mIsUpdateChapter) {
            yield return null;
        }

        Debug.Log("pChapterId:" + pChapterId + " is done");
    }

    /// <summary>
    /// チャプター情報を更新後、コールバックを行います
    /// </summary>
    private void callbackUpdateTChapter(IDictionary iDict) {
        mIsUpdateChapter = true;
    }

    #endregion
}
