/*
 * Drives the team-edit position board: eight character frames, one per position, whose contents,
 * leader icons and panel colours mirror the member array in mTeamEdit (a TeamEditCtrl).
 * initTeamSelectView shows the team number and builds the frames. It gathers the distinct costume
 * ids of non-helper team members and of every character from GameCtrl.getTCharacter, then waits
 * for ResourcesManager's callback before notifying the parent and calling
 * mTeamEdit.changeTeamList. The arrow handlers save the current team through
 * mTeamEdit.setTeamData, move mTeamEdit.selectTeamNo with wrap-around and ask for a new list.
 * ChangeTeamView and SetTeamView redraw the board from selectTeamCharacter, and positionFrame
 * caches the panel renderers for the alpha and colour methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamPositionCtrl : MonoBehaviour
{
	public enum SCENE
	{
		TEAM_SELECT,
		TEAM_EDIT,
		SKILL_CHANGE
	}
	
	/// <summary>
	/// setDotPoint repositions the team dots only when this is TEAM_EDIT.
	/// </summary>
	public TeamPositionCtrl.SCENE teamScene = TeamPositionCtrl.SCENE.TEAM_EDIT;
	
	public Sprite BASE_COLOR_RED;
	public Sprite BASE_COLOR_BLUE;
	public Sprite BASE_COLOR_GREEN;
	public Sprite BASE_COLOR_YELLOW;
	public Sprite BASE_COLOR_PURPLE;
	/// <summary>
	/// Used for colour codes outside 1 to 5 and by reSetBaseColor to clear every panel.
	/// </summary>
	public Sprite BASE_COLOR_NORMAL;
	/// <summary>
	/// Dot sprites for the selected team and for all others.
	/// </summary>
	public Sprite DOT_HILIGHTED;
	public Sprite DOT_NORMAL;
	
	public GameObject POSITION_LIST;
	public GameObject _TeamObj;
	public GameObject _CharaFrame;
	public GameObject[] FrameSdObj;
	public GameObject LeaderObj;
	/// <summary>
	/// Source of selectTeamNo, mTeam and selectTeamCharacter, and the target of setTeamData and
	/// changeTeamList.
	/// </summary>
	public TeamEditCtrl mTeamEdit;
	
	public SpriteRenderer[] mTeamDot;
	
	private GameObject[] mCharaFrame;
	/// <summary>
	/// Controllers of mCharaFrame at the same indices, so frame i's controller is
	/// mCharaFrameCtrl[i].
	/// </summary>
	private CharacterFrameCtrl[] mCharaFrameCtrl;
	private CharacterEntity mSupport;
	
	/// <summary>
	/// Shows selectTeamNo + 1, so team index 0 is displayed as 1.
	/// </summary>
	public BmpFontNum TeamNo;
	
	private GameCtrl _mGameCtrl;
	
	private bool isBattleScene;
	
	/** AssetBundleDownload **/
	private bool isDownloadCompleted;
	private List<TResourcesManager> mUncompletedResources;
	private string mResourceType;
	private List<int> numbers;
	/** AssetBundleDownload **/
	
	public FriendEntity mFriend;
	
	/// <summary>
	/// One renderer per POSITION_LIST child, built on first use by any of the three methods that
	/// read it.
	/// </summary>
	private SpriteRenderer[] positionFrame;
	
	public void getAssetBundleBeforeLoading ()
	{
		StartCoroutine (getAssetBundleCoroutine ());
	}
	
	IEnumerator getAssetBundleCoroutine ()
	{
		yield return null;
	}
	
	/// <summary>
	/// Same download wait as in the other controller, but ResourcesManager is taken from the
	/// GameCtrl instance.
	/// </summary>
	IEnumerator assetBundleDownload ()
	{
		ResourcesManager resourcesManager = GameCtrl.GetInstance().GetComponent<ResourcesManager> ();
		
		mResourceType = "Costumes";
		
		resourcesManager.checkAndDownload (mResourceType, numbers, base.gameObject, "completeAssetBundleDownload");
		
		while (!isDownloadCompleted) {
			yield return null;
		}
		
		Debug.Log ("DownloadCompleted!");
	}
	
	/// <summary>
	/// With max true, a panel is opaque if any member of selectTeamCharacter stands at its position
	/// and half transparent otherwise. The inner loop writes 0.5 for each non-matching member and
	/// breaks with 1 on a match. An empty member array leaves colours untouched, and max false
	/// makes every panel opaque.
	/// </summary>
	public void setPositionPanelAlpha(bool max = true)
	{
		if(positionFrame == null)
		{
			positionFrame = new SpriteRenderer[POSITION_LIST.transform.childCount];
			for(int i = 0; i < POSITION_LIST.transform.childCount; i++)
			{
				positionFrame[i] = POSITION_LIST.transform.GetChild(i).GetComponent<SpriteRenderer>();
			}
		}
		
		if(max)
		{
			for(int i = 0; i < POSITION_LIST.transform.childCount; i++)
			{
				for(int j = 0; j < mTeamEdit.selectTeamCharacter.Length; j++)
				{
					if(i == mTeamEdit.selectTeamCharacter[j].tTeamMembersPosition)
					{
						positionFrame[i].color = new Color(1, 1, 1, 1);
						break;
					}
					positionFrame[i].color = new Color(1, 1, 1, 0.5f);
				}
			}
		}
		else
		{
			for(int i = 0; i < POSITION_LIST.transform.childCount; i++)
			{
				positionFrame[i].color = new Color(1, 1, 1, 1);
			}
		}
	}
	
	/// <summary>
	/// Sets the flag even on failure so the waiting coroutine resumes; failures add a retry alert
	/// whose button sends retryDownloading here.
	/// </summary>
	void completeAssetBundleDownload (List<TResourcesManager> pList)
	{
		isDownloadCompleted = true;
		
		Debug.Log (pList.Count + " Files failed");
		if (pList.Count > 0) {
			mUncompletedResources = new List<TResourcesManager> ();
			mUncompletedResources = pList;
			
			string[] words = new string[] {
				pList.Count + "つのファイルがダウンロードできませんでした。"
			};
			
			string[] SENDER = new string[] { "retryDownloading" };
			string[] BUTTON_TXT = new string[] { "リトライ" };
			
			
			AlertViewCtrl.Instance.OpenView (
				words, base.gameObject, 
				BUTTON_TXT, SENDER,
				60, 50, 
				1.5f, -16
				);
		}
	}
	
	/// <summary>
	/// Collects the failed ids by mResourceType, then starts assetBundleDownload again.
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
	public void initTeamSelectView (int teamNo = 0)
	{
		// The number shown comes from mTeamEdit.selectTeamNo, not from teamNo.
		TeamNo.ChangeNum(mTeamEdit.selectTeamNo+1);
		StartCoroutine (initTeamSelectViewCoroutine ());
	}
	
	/// <summary>
	/// Clones the given object as "LeaderBtn" with a TapdDragObj that reports back to this object,
	/// offset by (0.5, 0.5).
	/// </summary>
	private void actionTapdLeader (GameObject obj)
	{
		LeaderObj = Instantiate (obj)as GameObject;
		LeaderObj.name = "LeaderBtn";
		TapdDragObj tapdDragObj = LeaderObj.AddComponent<TapdDragObj> ();
		
		tapdDragObj.CallObj = base.gameObject;
		tapdDragObj.distance = new Vector3 (0.5f, 0.5f, 0);
	}
	
	/// <summary>
	/// Re-applies leader icons from tTeamMembersIsLeader for every member with a board position,
	/// through SendMessage to each frame.
	/// </summary>
	public void dropLeaderBtn ()
	{
		CharacterEntity[] chara = mTeamEdit.selectTeamCharacter;
		
		for (int i = 0; i < chara.Length; i++) {
			if (chara [i].tTeamMembersPosition != 8) {
				int position = chara [i].tTeamMembersPosition;
				if (chara [i].tTeamMembersIsLeader == 1) {
					mCharaFrame [position].SendMessage ("setLeaderIcon", true);
				} else {
					mCharaFrame [position].SendMessage ("setLeaderIcon", false);
				}
			}
		}
	}
	
	/// <summary>
	/// Clears all icons, sets tTeamMembersIsLeader to 1 only for members whose tCharactersId
	/// matches chara's and 0 for the rest, and saves through setTeamData. It then shows the icon on
	/// the leader's frame.
	/// </summary>
	private void setTeamLeader (CharacterEntity chara)
	{
		CharacterEntity[] mCharaList = mTeamEdit.selectTeamCharacter;
		
		for (int i = 0; i < mCharaFrame.Length; i++) {
			mCharaFrame [i].SendMessage ("setLeaderIcon", false);
		}
		
		for (int i = 0; i < mCharaList.Length; i++) {
			if (mCharaList [i].tCharactersId != chara.tCharactersId) {
				mCharaList [i].tTeamMembersIsLeader = 0;
			} else {
				mCharaList [i].tTeamMembersIsLeader = 1;
			}
		}
		
		mTeamEdit.selectTeamCharacter = mCharaList;
		mTeamEdit.setTeamData ();
		
		for (int i = 0; i < mCharaList.Length; i++) {
			if (mCharaList [i].tTeamMembersPosition != 8) {
				int position = mCharaList [i].tTeamMembersPosition;
				if (mCharaList [i].tTeamMembersIsLeader == 1) {
					mCharaFrame [position].SendMessage ("setLeaderIcon", true);
				}
			}
		}
	}
	
	//--------------------------------------------------------------------// 
	//-- （注意）	initTeamSelectView	Coroutine　　　　　　　　　　　　 --//
	//-- 役割　	: チーム編成画面にキャラを配置 	Coroutine　　　　　　　　	--// 
	//-- 受け渡し	: 無し						　　　　　　　　　　　　　　--// 
	//--------------------------------------------------------------------// 
	IEnumerator initTeamSelectViewCoroutine ()
	{
		// The small loading indicator stays up until the end of this coroutine.
		GameCtrl.GetInstance ().startSmallLoading ();
		
		mCharaFrame = new GameObject[8];
		mCharaFrameCtrl = new CharacterFrameCtrl[mCharaFrame.Length];
		
		int aCharaFrame = mCharaFrame.Length;
		
		for (int i = 0; i < aCharaFrame; i++) {
			mCharaFrame [i] = Instantiate (_CharaFrame)as GameObject;
			mCharaFrame [i].transform.parent = _TeamObj.transform;
			
			mCharaFrameCtrl [i] = mCharaFrame [i].GetComponent<CharacterFrameCtrl> ();
			
			mCharaFrameCtrl [i].setPosition (i, POSITION_LIST);

			mCharaFrame [i].GetComponent<TouchDownCtrl> ()._ScaleUp = false;
			// Tells each frame to report back to this object.
			mCharaFrame [i].SendMessage("setCallObj",base.gameObject);
		}
		numbers = new List<int> ();
		
		for (int i = 0; i < mTeamEdit.mTeam.Length; i++) {
			TeamList team = mTeamEdit.mTeam [i];
			
			/*** 目的：キャラのAssetBundle取得をリスト化する。
			 *  ロード画面でDownload処理を行わせる。
			 * 　メモ: mTeamList.Length * mTeamCharacterList.Length
			 *  3                    　8                          24(人数分)　***/
			for (int j = 0; j < team.CharacterObj.Length; j++) {
				CharacterEntity character = team.CharacterObj [j];
				if (character.tTeamMembersIsHelper == 1) {
					continue;
				} else {
					if (!numbers.Contains (character.costumeEntity.mCostumesId)) {
						numbers.Add (character.costumeEntity.mCostumesId);
					}
				}
			}
		}
		
		// Also queues the costume of every character from getTCharacter, with no helper check,
		// skipping ids already listed.
		CharacterEntity[] mCharacter = GameCtrl.GetInstance().getTCharacter();
		
		for (int i = 0; i < mCharacter.Length; i++) {
			if (!numbers.Contains (mCharacter [i].costumeEntity.mCostumesId)) {
				numbers.Add (mCharacter [i].costumeEntity.mCostumesId);
			}
		}
		
		/** FYI: 見た目のレスポンスをよくするため
		 *  チーム編成にキャラを配置し終える前にAssetBundleダウンロードが完了した場合は、
		 * 　ロードメッセージを直ちに消す。		*/
		yield return StartCoroutine (assetBundleDownload ());
		
		// DontRequireReceiver lets this pass silently if nothing on the parent handles the
		// message.
		transform.parent.SendMessage ("onCompleteAssetBundleDownload", SendMessageOptions.DontRequireReceiver);
		
		mTeamEdit.changeTeamList ();
		
		GameCtrl.GetInstance().stopSmallLoading ();
	}
	
	public void resetTeamList ()
	{
		ChangeTeamView ();
	}
	
	/// <summary>
	/// For each frame i, finds the member whose position is i; if several match, the last one wins.
	/// A non-helper is drawn with its leader icon and panel colour, a helper is drawn with the
	/// second argument true and no colour, and a frame with no member is cleared.
	/// </summary>
	private void setTeamCharacterData ()
	{
		int j = 1;
		CharacterEntity[] chara = mTeamEdit.selectTeamCharacter;
		int temp = 0;
		
		for (int i = 0; i < mCharaFrame.Length; i++) {
			bool move = false;
			
			for (int k = 0; k < chara.Length; k++) {
				if (chara [k].tTeamMembersPosition == i) {
					temp = k;
					move = true;
				}
			}
			
			if (move) {
				if (i != 8) {
					CharacterEntity _chara = chara [temp];
					
					if (_chara.tTeamMembersIsHelper == 0) {
						mCharaFrameCtrl [i].removeCharaData ();
						mCharaFrameCtrl [i].setCharacter (_chara, false, false);
						
						if (_chara.tTeamMembersIsLeader == 1) {
							mCharaFrameCtrl [i].setLeaderIcon (true);
						} else {
							mCharaFrameCtrl [i].setLeaderIcon (false);
							j++;
						}
						setBaseColor (_chara.tTeamMembersPosition, _chara.costumeEntity.mCostumesColor);
					} else {
						mCharaFrameCtrl [i].removeCharaData ();
						mCharaFrameCtrl [i].setCharacter (_chara, true, false);
					}
				}
			} else {
				mCharaFrameCtrl [i].removeCharaData ();
			}
		}
	}
	
	/// <summary>
	/// Sets every panel back to BASE_COLOR_NORMAL so positions left empty by a team change lose
	/// their old colour.
	/// </summary>
	private void reSetBaseColor()
	{
		if(positionFrame == null)
		{
			positionFrame = new SpriteRenderer[POSITION_LIST.transform.childCount];
			for(int i = 0; i < POSITION_LIST.transform.childCount; i++)
			{
				positionFrame[i] = POSITION_LIST.transform.GetChild(i).GetComponent<SpriteRenderer>();
			}
		}
		
		for (int i = 0; i < POSITION_LIST.transform.childCount; i++) {
			positionFrame[i].sprite = BASE_COLOR_NORMAL;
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
		Sprite im;
		
		// For example, the -1 passed by SetTeamView falls to BASE_COLOR_NORMAL.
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
			im = BASE_COLOR_NORMAL;
			break;
		}
		
		if(positionFrame == null)
		{
			positionFrame = new SpriteRenderer[POSITION_LIST.transform.childCount];
			for(int i = 0; i < POSITION_LIST.transform.childCount; i++)
			{
				positionFrame[i] = POSITION_LIST.transform.GetChild(i).GetComponent<SpriteRenderer>();
			}
		}
		
		// Only the panel at pTeamIndex changes; other indices are left as they are.
		for (int i = 0; i < POSITION_LIST.transform.childCount; i++) {
			if (i == pTeamIndex) {
				positionFrame[i].sprite = im;
			}
		}
	}
	
	/// <summary>
	/// Saves the current team before moving right, wraps past the last team to 0, and sets
	/// TeamChangeFlg before requesting the new list.
	/// </summary>
	public void actionArrowRight (GameObject pObject)
	{
		Debug.Log ("LeftBtn");
		mTeamEdit.setTeamData ();
		if (mTeamEdit.selectTeamNo < mTeamEdit.mTeam.Length - 1) {
			mTeamEdit.selectTeamNo ++;
		} else {
			mTeamEdit.selectTeamNo = 0;
		}
		mTeamEdit.TeamChangeFlg = true;
		mTeamEdit.changeTeamList ();
	}
	
	/// <summary>
	/// Saves the current team, then moves left, wrapping from 0 to the last team.
	/// </summary>
	public void actionArrowLeft (GameObject pObject)
	{
		Debug.Log ("LeftBtn");
		mTeamEdit.setTeamData ();
		if (mTeamEdit.selectTeamNo > 0) {
			mTeamEdit.selectTeamNo --;
		} else {
			mTeamEdit.selectTeamNo = mTeamEdit.mTeam.Length - 1;
		}
		mTeamEdit.TeamChangeFlg = true;
		mTeamEdit.changeTeamList ();
	}
	
	/// <summary>
	/// Updates only frames whose content changed. The first pass clears a frame and its colour if
	/// it is empty, if no member stands at its position, or if that member's mCharactersId differs
	/// from the one shown. The second pass fills every empty frame that has a member. For example,
	/// if frame 2 shows character 5 and position 2 now holds 7, it is cleared and then filled with
	/// 7.
	/// </summary>
	public void SetTeamView ()
	{
		CharacterEntity[] mCharaList = mTeamEdit.selectTeamCharacter;
		int j = 0;
		int n = 0;
		for (int i = 0; i < mCharaFrame.Length; i++) {
			n = 0;
			if (mCharaFrameCtrl [i].setCharaData != null) {
				for (j = 0; j < mCharaList.Length; j++) {
					if (i == mCharaList [j].tTeamMembersPosition) {
						if (mCharaList [j].mCharactersId != mCharaFrameCtrl [i].setCharaData.mCharactersId) {
							n = 0;
						} else {
							n = 1;
						}
						break;
					}
				}
				if (n == 0) {
					mCharaFrameCtrl [i].removeCharaData ();
					setBaseColor (i, -1);
				}
			} else {
				mCharaFrameCtrl [i].removeCharaData ();
				setBaseColor (i, -1);
			}
		}
		for (int i = 0; i < mCharaList.Length; i++) {
			if (mCharaList [i].tTeamMembersPosition != 8) {
				if (mCharaFrameCtrl [mCharaList [i].tTeamMembersPosition].setCharaData == null) {
					mCharaFrameCtrl [mCharaList [i].tTeamMembersPosition].setCharacter (mCharaList [i], false, false);
					setBaseColor (mCharaList [i].tTeamMembersPosition, mCharaList [i].costumeEntity.mCostumesColor);
				}
			}
		}
	}
	
	/// <summary>
	/// Shares the copy object of frame copyArrayNum with frame arrayNum.
	/// </summary>
	public void setCopyObj (int arrayNum,int copyArrayNum)
	{
		mCharaFrameCtrl[arrayNum].copyObj = mCharaFrameCtrl[copyArrayNum].copyObj;
	}
	
	/// <summary>
	/// Does nothing before the frames exist or for position 8; otherwise it optionally stores
	/// copyObj and toggles the select panel on the member's frame.
	/// </summary>
	public void selectFrameChange (bool changeFlg,CharacterEntity _chara,GameObject copyObj = null)
	{
		if (mCharaFrame != null && _chara.tTeamMembersPosition != 8) {
			if(copyObj != null)
			{
				Debug.Log("SetCopyObj");
				mCharaFrameCtrl[_chara.tTeamMembersPosition].copyObj = copyObj;
			}
			mCharaFrameCtrl [_chara.tTeamMembersPosition].setSelectPanel (changeFlg);
		}
	}
	
	/// <summary>
	/// Clears the panel colours and updates the team number. The first call builds the frames;
	/// later calls reset each frame's colour and copyObj. The board is then redrawn and the dots
	/// updated.
	/// </summary>
	public void ChangeTeamView ()
	{
		reSetBaseColor ();
		
		TeamNo.ChangeNum(mTeamEdit.selectTeamNo+1);
		
		Resources.UnloadUnusedAssets ();
		
		if (mCharaFrame == null) {
			mCharaFrame = new GameObject[8];
			mCharaFrameCtrl = new CharacterFrameCtrl[mCharaFrame.Length];
			int aCharaFrame = mCharaFrame.Length;
			
			for (int i = 0; i < aCharaFrame; i++) {
				mCharaFrame [i] = Instantiate (_CharaFrame)as GameObject;
				mCharaFrame [i].transform.parent = _TeamObj.transform;
				
				mCharaFrameCtrl [i] = mCharaFrame [i].GetComponent<CharacterFrameCtrl> ();
				
				mCharaFrameCtrl [i].setPosition (i, POSITION_LIST);
				
				mCharaFrame [i].GetComponent<TouchDownCtrl> ()._ScaleUp = false;
				mCharaFrame [i].SendMessage("setCallObj",base.gameObject);
			}
		}else{
			for (int i = 0; i < mCharaFrameCtrl.Length; i++) {
				mCharaFrameCtrl [i].resetColor ();
				mCharaFrameCtrl [i].copyObj = null;
				
			}
		}
		
		setTeamCharacterData ();
		
		setDotPoint (mTeamEdit.selectTeamNo);
	}
	
	/// <summary>
	/// In TEAM_EDIT, dot i is placed at x = -0.8 + 0.5·i, y = 4.5, so dot 2 sits at x = 0.2. Only
	/// the dot at selectedNum is highlighted.
	/// </summary>
	public void setDotPoint (int selectedNum)
	{
		for (int i = 0; i < mTeamDot.Length; i++) {
			if (teamScene == SCENE.TEAM_EDIT) {
				mTeamDot[i].transform.localPosition = new Vector3 (-0.8f + i * 0.5f, 4.5f, 0);
			}
			if (i == selectedNum) {
				mTeamDot [i].sprite = DOT_HILIGHTED;
			} else {
				mTeamDot [i].sprite = DOT_NORMAL;
			}
		}
	}
}
