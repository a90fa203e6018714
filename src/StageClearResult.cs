/*
 * Runs the stage-clear result screen as steps keyed on count. The first touch waits for
 * isEndSetParam, which StageResultWindow sets when its animation ends. It then downloads any
 * needed gun bundles and switches to the item window. The next touch starts a chain of reward
 * alerts and a friend request. The chain ends with count at 2 and touch back on, and the last
 * touch destroys this object and calls endResultWindow. Alerts receive this GameObject and a
 * method name, so each step is reached through those named callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class StageClearResult : MonoBehaviour
{
    public GameObject ParamResultWindow;
	public GameObject ItemResultWindow;
	
	public TextMesh _stageName;
	
	StageResultWindow mStageResultWindow;
	private int count = 0;
	
	public GameCtrl mGameCtrl;
	public BattleGameManager mBattleGameManager;
	public ScoreManager mScoreManager;

	public GameObject TouchObj;
	
	public AlertViewCtrl mAlertViewCtrl;
	
	public bool isEndSetParam = false;

    private DataCtrl mDataCtrl;
	
	private bool isDownloadCompleted = false;
	private List<TResourcesManager> mUncompletedResources;
	
	private string mResourceType;
	
	List<int> numbers;

    private static Dictionary<string, int> ri = new Dictionary<string, int>();
	
	/// <summary>
	/// Looks up the scene object named _GameManager, so that object must exist with
	/// BattleGameManager and ScoreManager components when this result wakes.
	/// </summary>
	void Awake()
	{
		mGameCtrl = GameCtrl.GetInstance();
	    GameObject obj = GameObject.Find("_GameManager");
        mBattleGameManager = obj.GetComponent<BattleGameManager>();
        mScoreManager = obj.GetComponent<ScoreManager>();
		
		mAlertViewCtrl = AlertViewCtrl.Instance;
		
		mGameCtrl.StageClearFlg = 0;
		ParamResultWindow.SetActive(true);
		ItemResultWindow.SetActive(false);
		mStageResultWindow = ParamResultWindow.GetComponent<StageResultWindow>();

        // Passing this component lets the parameter window set isEndSetParam when it finishes.
        mStageResultWindow.SetParam(mGameCtrl, mBattleGameManager, mScoreManager, GetComponent<StageClearResult>());
		
		_stageName.text = mGameCtrl.getMissionName();
	}
	
	void Start()
	{
		AnalyticsWrapper.analyticsTrackView("GA_RESULT");
	}
	
	private void actionNextBtn(){

		// count 0 is the first touch, 1 starts the reward chain and 2 closes the screen. Any other
		// value does nothing.
		switch (this.count) {
		case 0:
			// A touch before the parameter animation ends only sets flowIntervalTime to 0. That
			// removes the ClearStage waits started after this touch, and count does not advance.
			if (this.isEndSetParam) {

				// The network window opens under the same condition that
				// completeAssetBundleDownload uses to close it.
				if(mBattleGameManager._teamGirlsCtrl.mMTreasureBoxObtained.Count != 0){
					mAlertViewCtrl.OpenResultNetWorkWindw();
				}
				StartCoroutine("ItemDownload");
				count += 1;
			} else {
				mStageResultWindow.flowIntervalTime = 0.0f;
			}
			break;

		case 1:
			// Touch stays off while the alerts run. The callbacks that end the chain turn it back
			// on.
			TouchObj.SetActive(false);

			//check items for getting 
			bool isGetAnyItems = false;

			for (int i = 0; i < mBattleGameManager.mStageRewardGet.Length; i++) {
				if (mBattleGameManager.mStageRewardGet[i] == true) {
					isGetAnyItems = true;
				}
			}

			//show window for items if player can get any items
			if (isGetAnyItems) {
				// Each branch enters the same chain at a different point, in this order: stage
				// rewards, event first-clear reward, mission first-clear reward, score-rank
				// stones, then the friend request. If the helper was a friend, the screen finishes
				// instead.
				this.openStageRewardWindow();
			} else if (mBattleGameManager.tEventClearRewardGet) {
				this.onEventClearReward();
			} else if (mBattleGameManager.isFirstTimeClearedMission) {
				this.onMissionReward();
			} else {
				if (mBattleGameManager.rankRewardStone > 0) {
					this.openScoreRankRewardWindow();
				} else {
					if (!this.mGameCtrl._GameMgr._IsHelperFriend) {
						this.openFriendRequestWindow();
					} else {
						this.finishStageClearResult();
					}
				}
			}
			break;
		case 2:
			this.finishStageClearResult();
			
			break;
			
		default:
			break;
		}
	}


	//Stage Reward
	private void openStageRewardWindow() {
		// Adds one reward name and newline per true flag. The type and id arrays are read at the
		// same index, so they must be at least as long as mStageRewardGet. mDataCtrl is the
		// instance created in ItemAssetCheck.
		string tItems = string.Empty;

		for (int i = 0; i < mBattleGameManager.mStageRewardGet.Length; i++) {
			if (mBattleGameManager.mStageRewardGet[i] == true) {
				tItems += mDataCtrl.getRewardName (mBattleGameManager.mStageRewardType [i], mBattleGameManager.mStageRewardId [i]);
				tItems += "\n";
			}
		}
		
		string[] titile = { "ステージクリア報酬", "ステージクリア報酬として\n<color=yellow>" + tItems + "</color>を獲得しました！" };
		
		string callbackMethod = string.Empty;
		// The OK callback goes to the next reward that applies, so this chooses among the event,
		// mission and remaining steps.
		if (mBattleGameManager.tEventClearRewardGet) {
			callbackMethod = "onEventClearReward";
		} else if (mBattleGameManager.isFirstTimeClearedMission) {
			callbackMethod = "onMissionReward";
		} else {
			callbackMethod = "callbackStageReward";
		}
		string[] buttonArry = { "OK" };
		string[] methodArry  = { callbackMethod };
		
		AlertViewCtrl.Instance.OpenViewTitle(titile, this.gameObject, buttonArry, methodArry, 40, 50, 1.5f);
		
		AudioCtrl.GetInstance().playSE(9, 1.0f);
		
	}
    
    private void onEventClearReward() {
		string tItems = mDataCtrl.getRewardName(mBattleGameManager.tEventClearRewardType, mBattleGameManager.tEventClearRewardId);

		string[] methodArry  = { "callbackStageReward" };
		string[] buttonArry = { "OK" };
		string[] titile = { "ステージクリア報酬", "イベント初回クリア報酬として\n<color=yellow>" + tItems + "</color>\nを獲得しました！"};

		AlertViewCtrl.Instance.OpenViewTitle(titile, this.gameObject, buttonArry, methodArry, 40, 50, 1.5f);
	}
    
    private void onMissionReward() {
		string[] methodArry  = { "callbackStageReward" };
		string[] buttonArry = { "OK" };
		// The mission reward amount shown is fixed at 15.
		string[] titile = { "ステージクリア報酬", "ミッション初回クリア報酬として\n<color=yellow>魔晶弾</color>" + 15 + "個を獲得しました！"};
			
		AlertViewCtrl.Instance.OpenViewTitle(titile, this.gameObject, buttonArry, methodArry, 40, 50, 1.5f);
	}
    
    //alert callback
    private void callbackStageReward() {
        // If there are no rank stones and the helper was a friend, the chain ends here with count
        // at 2. Otherwise a further window follows and its callback ends the chain.
        if (mBattleGameManager.rankRewardStone > 0) {
			this.openScoreRankRewardWindow();
		} else {
			if (!this.mGameCtrl._GameMgr._IsHelperFriend) {
				this.openFriendRequestWindow();
			} else {
				count += 1;
				TouchObj.SetActive(true);
			}
		}
    }

	//stone for rank reward
	private void openScoreRankRewardWindow() {
		string[] titile = { "スコアランクボーナス！", "スコアランク" + mBattleGameManager.rankNameThisTime + "を獲得したので\n<color=yellow>魔晶弾</color>" + mBattleGameManager.rankRewardStone + "個をプレゼント！" };
		string[] buttonArry = { "OK" };
		string[] methodArry  = { "callbackScoreRankReward" };
		
		AlertViewCtrl.Instance.OpenViewTitle(titile, this.gameObject, buttonArry, methodArry, 40, 50, 1.5f);
		AudioCtrl.GetInstance().playSE(9, 1.0f);
	}
	
	void callbackScoreRankReward() {
        if (!this.mGameCtrl._GameMgr._IsHelperFriend) {
			this.openFriendRequestWindow();
        } else {
			count += 1;
			TouchObj.SetActive(true);
		}
	}
    
	//call view for requesting for helper
	private void openFriendRequestWindow() {
		// Hands this component to the friend request view, and endFriendRequestResult is public
		// for it.
		mGameCtrl.openFriendRequestView(true, this.gameObject.GetComponent<StageClearResult>() );
	}

	//friend request result
	public void endFriendRequestResult() {
		Debug.Log("FINISHED");
		// Moves count from 1 to 2, so the next touch runs finishStageClearResult.
		this.count += 1;
        TouchObj.SetActive(true);
	}
	
	//close stage clear
	private void finishStageClearResult() {
		// Destroy takes effect at the end of the frame, so endResultWindow below still runs.
		Destroy(this.gameObject);
        mBattleGameManager.endResultWindow();
	}
	
    private IEnumerator ItemDownload()
    {
        // The item window opens only after the download wait in assetBundleDownload ends.
        yield return StartCoroutine(ItemAssetCheck());

        ParamResultWindow.SetActive(false);
		ItemResultWindow.SetActive(true);
        mStageResultWindow = ItemResultWindow.GetComponent<StageResultWindow>();
        mStageResultWindow.SetRank(mGameCtrl, mBattleGameManager, mScoreManager);
		
    }

	
	#region asset
	
	private IEnumerator ItemAssetCheck(){
		
		Debug.Log("ItemAssetCheck");
        
        mDataCtrl = new DataCtrl();

		numbers = new List<int>();

		List<MTreasureBoxes> mMTreasureBoxObtained = mBattleGameManager._teamGirlsCtrl.mMTreasureBoxObtained;

		// Only itemType 1 boxes need a bundle. Their ids are then deduplicated in first-seen
		// order, so 7, 3, 7, 5 becomes 7, 3, 5.
		foreach (MTreasureBoxes treasureBox in mMTreasureBoxObtained)
		{
			if (treasureBox.itemType == 1)
			{
                numbers.Add( treasureBox.itemId );
			}
		}
		
		for (int i = 0; i < numbers.Count; i++)
		{
			Debug.Log( "numbers["+i+"] ; " + numbers[i] );
		}

        int[] ary1 = numbers.ToArray();

        System.Collections.ArrayList al = new System.Collections.ArrayList(ary1.Length);

        foreach (int i in ary1)
        {
            if (!al.Contains(i))
                al.Add(i);
        }

        int[] resultArray = (int[])al.ToArray(typeof(int));
		
		numbers = new List<int>();
		numbers = resultArray.ToList();
		
		for (int i = 0; i < numbers.Count; i++)
		{
			Debug.Log("numbers[" + i + "] ; " + numbers[i]);
		}
		
		yield return StartCoroutine(assetBundleDownload());
	}
	
	private IEnumerator assetBundleDownload() {
		
		ResourcesManager resourcesManager = GameCtrl.GetInstance().gameObject.GetComponent<ResourcesManager>();
		
		this.mResourceType = "Guns";
		
		// Completion comes by method name on this GameObject through completeAssetBundleDownload,
		// which sets the flag polled below.
		resourcesManager.checkAndDownload( mResourceType, numbers ,this.gameObject,"completeAssetBundleDownload");
		
		while (!isDownloadCompleted) {
			yield return null;
		}
		
		Debug.Log( "DownloadCompleted!" );
	}
	
	void completeAssetBundleDownload( List<TResourcesManager> pList = null){
		
		// The flag is set even when files failed, so ItemDownload goes on to the item window while
		// the retry alert is open.
		this.isDownloadCompleted = true;

		Debug.Log( pList.Count +" Files failed");

		if( pList.Count > 0){
			
			this.mUncompletedResources = new List<TResourcesManager>();
			this.mUncompletedResources = pList;
			
			string[] titile = {pList.Count + "つのファイルがダウンロードできませんでした。" };
			string[] buttonArry = { "リトライ" };
			string[] methodArry  = { "retryDownloading" };
			
			AlertViewCtrl.Instance.OpenView(titile, this.gameObject, buttonArry, methodArry, 60, 50, 1.5f, -16f);
		}
		
		// Closes the network window that actionNextBtn opened under the same condition.
		if(mBattleGameManager._teamGirlsCtrl.mMTreasureBoxObtained.Count != 0){
			mAlertViewCtrl.CloseWindow();
		}
		
	}
	
	private void retryDownloading(){
		
		int[] tResourceIds = new int[this.mUncompletedResources.Count];

		for( int i = 0 ; i < this.mUncompletedResources.Count; i++ ){
			
			// mResourceType is set only in assetBundleDownload, where it is always "Guns".
			switch (this.mResourceType) {
			case "Costumes":
				tResourceIds[i] = this.mUncompletedResources[i].mCostumesId;
				break;
			case "Guns":
				tResourceIds[i] = this.mUncompletedResources[i].mGunsId;
				break;
			case "Monsters":
				tResourceIds[i] = this.mUncompletedResources[i].mMonstersId;
				break;

			default:
				break;
			}

		}

		// Runs assetBundleDownload again, which requests the whole numbers list.
		StartCoroutine(this.assetBundleDownload());
		
	}
	
	#endregion
}
