/*
 * Shows one team at a time as eight character frames and lets arrow handlers cycle through the
 * player's teams. On Start it lays out the frames, reads every team from GameCtrl, and collects
 * the distinct costume ids of non-helper members into numbers. It then waits in
 * assetBundleDownload until ResourcesManager calls completeAssetBundleDownload, and only after
 * that places characters. If any file fails, an alert's button sends retryDownloading, which
 * starts assetBundleDownload again. selectTeamNo, mTeamList and mCharaFrame are shared: the arrow
 * handlers change the index, and ChangeTeamView rebuilds the frames from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamEditTopCtrl : MonoBehaviour
{
    public enum SCENE
    {
        TEAM_SELECT,
        TEAM_EDIT,
        SKILL_CHANGE
    }
    
    /// <summary>
    /// setTeamCharacterData passes the collected members to the _teamInfo icons only when this is
    /// not TEAM_EDIT.
    /// </summary>
    public TeamEditTopCtrl.SCENE teamScene = TeamEditTopCtrl.SCENE.TEAM_EDIT;

    /// <summary>
    /// Index into mTeamList of the team on screen; it starts at 0, and the arrow handlers keep it
    /// within 0 to mTeamList.Length - 1.
    /// </summary>
    private int selectTeamNo;
    
    /// <summary>
    /// Panel sprites that setBaseColor picks from a costume colour code of 1 to 5; any other code
    /// falls back to BASE_COLOR_RED.
    /// </summary>
    public Sprite BASE_COLOR_RED;
    public Sprite BASE_COLOR_BLUE;
    public Sprite BASE_COLOR_GREEN;
    public Sprite BASE_COLOR_YELLOW;
    public Sprite BASE_COLOR_PURPLE;

    /// <summary>
    /// Parent of the position panels; child i is position i, used both to place frame i and to
    /// recolour its panel.
    /// </summary>
    public GameObject POSITION_LIST;
    public GameObject _TeamObj;
    public GameObject _CharaFrame;
    public SpriteRenderer[] mTeamDot;

    /// <summary>
    /// Eight frame instances indexed by team position, so a member whose tTeamMembersPosition is p
    /// is drawn in mCharaFrame[p], covering positions 0 to 7.
    /// </summary>
    private GameObject[] mCharaFrame;

    /// <summary>
    /// Set by setSupportCharacter and shown in the last icon under _teamInfo.
    /// </summary>
    private CharacterEntity mSupport;
    private TeamList[] mTeamList;
    private CharacterEntity[] mTeamCharacterList;
    private BattleGameManager mBattleGameManager;
    private GameCtrl _mGameCtrl;

    private bool isBattleScene;

    /** AssetBundleDownload **/
    private bool isDownloadCompleted;
    /// <summary>
    /// Failures reported by the last download, read by retryDownloading.
    /// </summary>
    private List<TResourcesManager> mUncompletedResources;
    /// <summary>
    /// Set to "Costumes" by assetBundleDownload; retryDownloading uses it to choose which id field
    /// to read.
    /// </summary>
    private string mResourceType;
    /// <summary>
    /// Distinct costume ids to download, rebuilt on each initTeamSelectViewCoroutine run.
    /// </summary>
    private List<int> numbers;
    /** AssetBundleDownload **/
    
    //-- （本当のはじまり） --// 
    private bool isReadyToStart;
    
    public GameObject _teamInfo;

    /// <summary>
    /// Leader at index 0, other non-helper members from index 1 in list order; handed to
    /// setTeamInfoParams.
    /// </summary>
    private CharacterEntity[] charactersFromUs;

    public FriendEntity mFriend;
    
    // Use this for initialization
    void Start ()
    {
        // Keeps a GameCtrl already assigned; otherwise finds it on the object named
        // "_GameControllers".
        if (_mGameCtrl == null) {
            _mGameCtrl = GameObject.Find ("_GameControllers").GetComponent<GameCtrl> ();
        }
            
        initTeamSelectView ();
    }

    /// <summary>
    /// Stores the battle manager and moves this object by (-8, +1, -9) from its current local
    /// position at scale 1.6. The offset is relative, so each call shifts it again.
    /// </summary>
    public void setBattleGameManager (BattleGameManager pBattleGameManager)
    {
        mBattleGameManager = pBattleGameManager;
        
        base.gameObject.transform.localPosition = new Vector3 (
            base.gameObject.transform.localPosition.x - 8.0f, 
            base.gameObject.transform.localPosition.y + 1.0f, 
            base.gameObject.transform.localPosition.z - 9.0f);
        
        base.gameObject.transform.localScale = new Vector3 (
            1.6f, 1.6f, 1.6f);
        
        isBattleScene = true;
    }
    
    public void getAssetBundleBeforeLoading ()
    {
        StartCoroutine (getAssetBundleCoroutine ());
    }
    
    IEnumerator getAssetBundleCoroutine ()
    {
        yield return null;
    }

    /// <summary>
    /// Requests the bundles for every id in numbers, naming completeAssetBundleDownload as the
    /// callback on this object, then yields one frame at a time until that callback sets
    /// isDownloadCompleted. numbers must be filled before this starts.
    /// </summary>
    IEnumerator assetBundleDownload ()
    {
        ResourcesManager resourcesManager = GameObject.Find ("_GameControllers").GetComponent<ResourcesManager> ();
        
        mResourceType = "Costumes";
        
        resourcesManager.checkAndDownload (mResourceType, numbers, base.gameObject, "completeAssetBundleDownload");
        
        while (!isDownloadCompleted) {
            yield return null;
        }
        
        Debug.Log ("DownloadCompleted!");
    }
    
    /// <summary>
    /// The flag is set even when files failed, so the waiting coroutine resumes either way;
    /// failures only add the retry alert.
    /// </summary>
    void completeAssetBundleDownload (List<TResourcesManager> pList)
    {
        isDownloadCompleted = true;

        Debug.Log(pList.Count + " Files failed");
        if (pList.Count > 0) {
            mUncompletedResources = new List<TResourcesManager> ();
            mUncompletedResources = pList;
            
            string[] words = new string[] {
                pList.Count + "つのファイルがダウンロードできませんでした。"
            };
            
            // The alert sends retryDownloading back to this object.
            string[] SENDER    = new string[] { "retryDownloading" };
            string[] BUTTON_TXT  = new string[] { "リトライ" };
            
           
            AlertViewCtrl.Instance.OpenView (words, base.gameObject, BUTTON_TXT, SENDER, 60, 50, 1.5f, -16);
        }
    }
    
    /// <summary>
    /// Copies the id of each failed resource, chosen by mResourceType, into ids, then starts
    /// assetBundleDownload again.
    /// </summary>
    void retryDownloading ()
    {
        int[] ids = new int[mUncompletedResources.Count];
        
        for (int i = 0; i < mUncompletedResources.Count; i++) {
            switch (mResourceType) {
            case "Costumes":
                ids [i] = mUncompletedResources [i].mCostumesId;
                    break;
                case "Guns":
                ids [i] = mUncompletedResources [i].mGunsId;
                    break;
                case "Monsters":
                ids [i] = mUncompletedResources [i].mMonstersId;
                    break;
            }
        }
        
        StartCoroutine (assetBundleDownload ());
    }
    
    //--------------------------------------------------------------------// 
    //-- （注意）				initTeamSelectView				　　　　　　　　　　　　　 --//
    //-- 役割　	: チーム編成画面にキャラを配置 				　　　　　　　　　　　　	--// 
    //--------------------------------------------------------------------// 
    public void initTeamSelectView ()
    {
        StartCoroutine (initTeamSelectViewCoroutine ());
    }
    
    //--------------------------------------------------------------------// 
    //-- （注意）	initTeamSelectView	Coroutine　　　　　　　　　　　　 --//
    //-- 役割　	: チーム編成画面にキャラを配置 	Coroutine　　　　　　　　	--// 
    //-- 受け渡し	: 無し						　　　　　　　　　　　　　　--// 
    //--------------------------------------------------------------------// 
    IEnumerator initTeamSelectViewCoroutine ()
    {
        // Stays false until setTeamCharacterData has placed the characters at the end of this
        // coroutine.
        isReadyToStart = false;
        
        mCharaFrame = new GameObject[8];
        
        int aCharaFrame = mCharaFrame.Length;
        
        // Each frame is parented under _TeamObj and placed by its index against POSITION_LIST;
        // touch scale-up is turned off.
        for (int i = 0; i < aCharaFrame; i++) {
            mCharaFrame [i] = Instantiate (_CharaFrame)as GameObject;
            
            mCharaFrame [i].transform.parent = _TeamObj.transform;
            mCharaFrame [i].GetComponent<CharacterFrameCtrl> ().setPosition (i, POSITION_LIST);
            mCharaFrame [i].GetComponent<TouchDownCtrl> ()._ScaleUp = false;
        }
        // Loads mTeamList here because the id-collection loop below walks every team in it.
        getTeamCharacterData ();
        
        numbers = new List<int> ();
        
        Debug.Log ("mTeamList.Length * mTeamCharacterList.Length : " + mTeamList.Length * mTeamCharacterList.Length);
        
        for (int i = 0; i < mTeamList.Length; i++) {
            TeamList team = mTeamList [i];
            
            /*** 目的：キャラのAssetBundle取得をリスト化する。
			 *  ロード画面でDownload処理を行わせる。
			 * 　メモ: mTeamList.Length * mTeamCharacterList.Length
			 *  3                    　8                          24(人数分)　***/
            for (int j = 0; j < team.CharacterObj.Length; j++) {
                CharacterEntity character = team.CharacterObj [j];
                
                Debug.Log ("character : " + character.mCharactersName);
                
                // Helpers are skipped, so their costumes are not queued. For example, members with
                // costumes 10, 10 and a helper with 12 give numbers = [10].
                if (character.tTeamMembersIsHelper == 1) {
                    Debug.Log ("is helper");
                    
                    continue;
                    
                } else {
                    if (!numbers.Contains (character.costumeEntity.mCostumesId)) {
                        numbers.Add (character.costumeEntity.mCostumesId);
                    }
                }
            }
        }
        
        for (int i = 0; i < numbers.Count; i++) {
            Debug.Log ("numbers[" + i + "] ; " + numbers [i]);
        }
        
        // Characters are placed only after the download coroutine has finished.
        yield return StartCoroutine (assetBundleDownload ());
        
        setTeamCharacterData ();
        
        isReadyToStart = true;
    }
    
    /// <summary>
    /// Falls back to GameCtrl.GetInstance when Start has not assigned the controller, then reads
    /// all teams and the members of the team at selectTeamNo.
    /// </summary>
    private void getTeamCharacterData ()
    {
        if (_mGameCtrl == null) {
            _mGameCtrl = GameCtrl.GetInstance ();
        }
            
        mTeamList = _mGameCtrl.getTeams ();
        mTeamCharacterList = mTeamList [selectTeamNo].CharacterObj;
    }
    
    /// <summary>
    /// Fills frames from mTeamCharacterList. Each member not at position 8 and not a helper goes
    /// into the frame at its position, gets its leader icon set or cleared, and has its panel
    /// coloured by costume colour.
    /// </summary>
    private void setTeamCharacterData ()
    {
        charactersFromUs = new CharacterEntity[3];
        
        // Next free slot in charactersFromUs after the leader's slot 0.
        int j = 1;
        
        for (int i = 0; i < mTeamCharacterList.Length; i++) {
            if (mTeamCharacterList [i].tTeamMembersPosition != 8) {
                CharacterEntity chara = mTeamCharacterList [i];
                Debug.Log (chara.tTeamMembersPosition);
                
                if (chara.tTeamMembersIsHelper == 0) {
                    mCharaFrame [chara.tTeamMembersPosition].GetComponent<CharacterFrameCtrl> ().setCharacter (chara, false, false);
                    
                    if (mTeamCharacterList [i].tTeamMembersIsLeader == 1) {
                        mCharaFrame [chara.tTeamMembersPosition].GetComponent<CharacterFrameCtrl> ().setLeaderIcon (true);
                        
                        charactersFromUs [0] = chara;
                        
                    } else {
                        mCharaFrame [chara.tTeamMembersPosition].GetComponent<CharacterFrameCtrl> ().setLeaderIcon (false);
                        
                        charactersFromUs [j] = chara;
                        j++;
                    }
                    
                    setBaseColor (chara.tTeamMembersPosition, chara.costumeEntity.mCostumesColor);
                }
            }
        }
        
        if (teamScene != SCENE.TEAM_EDIT)
            setTeamInfoParams (charactersFromUs);
    }
    
    /// <summary>
    /// Every child of _teamInfo except the last takes pCharacters[i] in order, and the last takes
    /// mSupport. With four children, indices 0 to 2 come from pCharacters and index 3 is the
    /// support.
    /// </summary>
    public void setTeamInfoParams (CharacterEntity[] pCharacters)
    {
        for (int i = 0; i < _teamInfo.transform.childCount; i++) {
            GirlIconSetting iconSetting = _teamInfo.transform.GetChild (i).GetComponent<GirlIconSetting> ();
            
            if (i < _teamInfo.transform.childCount - 1) {
                iconSetting.setParams (pCharacters [i]);
            } else
                iconSetting.setParams (mSupport);
        }
    }
    
    //--------------------------------------------------------------------// 
    //-- （注意）		setBaseColor			　　　　　　　　　　　　　 --//
    //-- 役割　	: ベースパネルの色を変更 　　　　　　　　　　　　	--// 
    //-- 受け渡し	: pTeamIndex						　　　　　　--//
    //-- 		: pColor							　　　　　 		--// 
    //--------------------------------------------------------------------// 
    private void setBaseColor (int pTeamIndex, int pColor)
    {
        Debug.Log ("COLOR is " + pColor);
        Sprite im;
        
        // Colour code to panel sprite; for example, code 3 gives BASE_COLOR_GREEN and code 0 gives
        // BASE_COLOR_RED.
        switch (pColor) {
        case 1:
            im = BASE_COLOR_RED;
                break;
            case 2:
            im = BASE_COLOR_BLUE;
                break;
            case 3:
            im = BASE_COLOR_GREEN;
                break;
            case 4:
            im = BASE_COLOR_YELLOW;
                break;
            case 5:
            im = BASE_COLOR_PURPLE;
                break;
            default:
            im = BASE_COLOR_RED;
                break;
        }
        
        // Only the child whose index equals pTeamIndex changes; an index outside the child range
        // changes nothing.
        for (int i = 0; i < POSITION_LIST.transform.childCount; i++) {
            if (i == pTeamIndex) {
                POSITION_LIST.transform.GetChild (i).GetComponent<SpriteRenderer> ().sprite = im;
            }
        }
    }
    
    public void actionArrowRight (GameObject pObject)
    {
        Debug.Log ("MENU:" + pObject.name);
        
        // Advances and wraps to 0 after the last team; with three teams, 2 goes to 0.
        if (selectTeamNo < mTeamList.Length - 1) {
            selectTeamNo ++;
            
        } else {
            selectTeamNo = 0;
        }
        
        ChangeTeamView ();
    }
    
    public void actionArrowLeft (GameObject pObject)
    {
        Debug.Log ("MENU:" + pObject.name);
        
        // Steps back and wraps from 0 to the last team.
        if (selectTeamNo > 0) {
            selectTeamNo --;
        } else {
            selectTeamNo = mTeamList.Length - 1;
        }
        
        ChangeTeamView ();
    }
    
    /// <summary>
    /// Frees unused assets, destroys all eight frames and creates fresh ones, then fills them from
    /// the team at selectTeamNo.
    /// </summary>
    public void ChangeTeamView ()
    {
        Resources.UnloadUnusedAssets ();
        
        for (int i = 0; i < mCharaFrame.Length; i++) {
            Destroy (mCharaFrame [i]);
        }
        
        mCharaFrame = new GameObject[8];
        
        int aCharaFrame = mCharaFrame.Length;
        
        for (int i = 0; i < aCharaFrame; i++) {
            mCharaFrame [i] = Instantiate (_CharaFrame)as GameObject;
            
            mCharaFrame [i].transform.parent = _TeamObj.transform;
            mCharaFrame [i].GetComponent<CharacterFrameCtrl> ().setPosition (i, POSITION_LIST);
            mCharaFrame [i].GetComponent<TouchDownCtrl> ()._ScaleUp = false;
        }
        
        mTeamCharacterList = mTeamList [selectTeamNo].CharacterObj;
        setTeamCharacterData ();
    }
    
    public void setSupportCharacter (CharacterEntity pSupport)
    {
        mSupport = pSupport;
    }
}
