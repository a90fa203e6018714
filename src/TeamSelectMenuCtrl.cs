/*
 * Drives the team selection screen used from the map and, after setBattleGameManager, inside a
 * battle. initTeamSelectView builds eight character frames. It gathers the costume ids of all
 * non-helper members and waits for their asset bundles, then fills frames, base colours, skill
 * texts, info icons and page dots for the team at selectTeamNo. The arrow handlers move
 * selectTeamNo with wrap-around and redraw through ChangeTeamView. actionstart builds the chosen
 * team, swapping in the support character, and passes it to the battle manager or the map scene.
 * setSupportCharacter must run before drawing or starting a team that has a helper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamSelectMenuCtrl : MonoBehaviour
{
	public enum SCENE
	{
		TEAM_SELECT,
		TEAM_EDIT,
		SKILL_CHANGE
	}

	/// <summary>
	/// Index into mTeamList of the team on display; shared by drawing, the dots, the name label and
	/// actionstart.
	/// </summary>
	private int selectTeamNo;

	public Sprite BASE_COLOR_RED;

	public Sprite BASE_COLOR_BLUE;

	public Sprite BASE_COLOR_GREEN;

	public Sprite BASE_COLOR_YELLOW;

	public Sprite BASE_COLOR_PURPLE;

	public Sprite BASE_COLOR_NONE;

	public Sprite DOT_HILIGHTED;

	public Sprite DOT_NORMAL;

	public GameObject POSITION_LIST;

	public GameObject _TeamObj;

	public GameObject _CharaFrame;

	public TextMesh _LeaderSkill;

	public TextMesh _FriendSkill;

	public GameObject _STAGE_INFO;

	public GameObject _start;

	public Sprite startSpriteBattleScene;

	public GameObject _MagicCircle;

	public GameObject _TeamInfoParent;

	public Vector3 defaltPositionMagicCircle;

	public Vector3 defaltPositionTeamInfoParent;

	public Vector3 defaltPositionStart;

	public BmpFontNum _CostStamina;

	public BmpFontNum _StageLevel;

	public TextMesh _stageName;

	public SpriteRenderer[] mTeamDot;

	private GameObject[] mCharaFrame;

	/// <summary>
	/// Support character set from outside; shown in the last info icon and the friend skill text,
	/// and used for the helper slot at start.
	/// </summary>
	private CharacterEntity mSupport;

	private DataCtrl mDataCtrl;

	private TeamList[] mTeamList;

	private CharacterEntity[] mTeamCharacterList;

	private MapScene mMainCtrl;

	private BattleGameManager mBattleGameManager;

	private GameCtrl _mGameCtrl;

	public TeamSelectMenuCtrl.SCENE teamScene;

	private bool isBattleScene;

	private bool isDownloadCompleted;

	/// <summary>
	/// Resources that failed in the last download callback; retryDownloading reads them.
	/// </summary>
	private List<TResourcesManager> mUncompletedResources;

	private string mResourceType;

	/// <summary>
	/// Distinct costume ids to download, filled in initTeamSelectViewCoroutine.
	/// </summary>
	private List<int> numbers;

	/// <summary>
	/// Stays false until loading and drawing finish, so actionstart ignores taps made while the
	/// screen is still loading.
	/// </summary>
	private bool isReadyToStart;

	public bool isSetTeamData;

	public GameObject _teamInfo;

	private CharacterEntity[] charactersFromUs;

	public FriendEntity mFriend;

	public TeamList aTeamList;

	/// <summary>
	/// Outside battle during the tutorial, the tutorial moves on when its scene is "teamSelection";
	/// this needs an object named "Sc03Home".
	/// </summary>
	private void Start()
	{
		if (_mGameCtrl == null)
		{
			_mGameCtrl = GameCtrl.GetInstance();
		}
		if (!isBattleScene && _mGameCtrl._IsTutorial)
		{
			Sc03HomeViewCtrl component = GameObject.Find("Sc03Home").GetComponent<Sc03HomeViewCtrl>();
			if (component.mTutorialManager.mScene == "teamSelection")
			{
				component.goOnTutorial();
			}
		}
	}

	public void setMainCtrl(GameObject pObj)
	{
		mMainCtrl = pObj.GetComponent<MapScene>();
		_mGameCtrl = GameCtrl.GetInstance();
	}

	/// <summary>
	/// Turns the view into its battle form: it moves and scales the screen, hides stage info and
	/// swaps the start sprite. It saves the resting positions of three parts, pushes them 5 units
	/// off screen and tweens them back over 0.5 s. Because the tweens ignore time scale, they still
	/// run while the game is paused.
	/// </summary>
	public void setBattleGameManager(BattleGameManager pBattleGameManager)
	{
		mBattleGameManager = pBattleGameManager;
		base.gameObject.transform.localPosition = new Vector3(base.gameObject.transform.localPosition.x - 8f, base.gameObject.transform.localPosition.y + 1f, base.gameObject.transform.localPosition.z - 16.5f);
		base.gameObject.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
		isBattleScene = true;
		_STAGE_INFO.SetActive(false);
		_start.GetComponent<SpriteRenderer>().sprite = startSpriteBattleScene;
		// The positions must be saved before they are offset, because the tweens move back to
		// these values and actionstart slides out relative to them.
		defaltPositionMagicCircle = _MagicCircle.transform.localPosition;
		defaltPositionTeamInfoParent = _TeamInfoParent.transform.localPosition;
		defaltPositionStart = _start.transform.localPosition;
		_MagicCircle.transform.localPosition += new Vector3(-5f, 0f, 0f);
		_TeamInfoParent.transform.localPosition += new Vector3(5f, 0f, 0f);
		_start.transform.localPosition += new Vector3(0f, -5f, 0f);
		float time = 0.5f;
		float delay = 0f;
		iTween.MoveTo(_MagicCircle, iTween.Hash(new object[]
		{
			"position",
			defaltPositionMagicCircle,
			"time",
			time,
			"delay",
			delay,
			"isLocal",
			true,
			"ignoretimescale",
			true,
			"easetype",
			iTween.EaseType.easeOutQuad
		}));
		iTween.MoveTo(_TeamInfoParent, iTween.Hash(new object[]
		{
			"position",
			defaltPositionTeamInfoParent,
			"time",
			time,
			"delay",
			delay,
			"isLocal",
			true,
			"ignoretimescale",
			true,
			"easetype",
			iTween.EaseType.easeOutQuad
		}));
		iTween.MoveTo(_start, iTween.Hash(new object[]
		{
			"position",
			defaltPositionStart,
			"time",
			time,
			"delay",
			delay,
			"isLocal",
			true,
			"ignoretimescale",
			true,
			"easetype",
			iTween.EaseType.easeOutQuad
		}));
	}

	public void getAssetBundleBeforeLoading()
	{
		base.StartCoroutine(getAssetBundleCoroutine());
	}

	private System.Collections.IEnumerator getAssetBundleCoroutine()
	{
		yield return null;
	}

	/// <summary>
	/// Asks the resource manager for the "Costumes" bundles in numbers and polls each frame until
	/// the callback sets isDownloadCompleted.
	/// </summary>
	private System.Collections.IEnumerator assetBundleDownload()
	{
		ResourcesManager mResourceManager = GameCtrl.GetInstance().gameObject.GetComponent<ResourcesManager>();
		mResourceType = "Costumes";
		mResourceManager.checkAndDownload(mResourceType, numbers, base.gameObject, "completeAssetBundleDownload");
		while (!isDownloadCompleted)
		{
			yield return null;
		}
		UnityEngine.Debug.Log("DownloadCompleted!");
	}

	private void completeAssetBundleDownload(List<TResourcesManager> pList)
	{
		// The flag turns true only when no file failed. If a file failed, the wait loop keeps
		// spinning and the retry alert is shown.
		isDownloadCompleted = pList.Count == 0;
		UnityEngine.Debug.Log(pList.Count + " Files failed");
		if (pList.Count > 0)
		{
			mUncompletedResources = new List<TResourcesManager>();
			mUncompletedResources = pList;
			string[] text = new string[]
			{
				pList.Count + "つのファイルがダウンロードできませんでした。"
			};
			string[] buttonType = new string[]
			{
				"retryDownloading"
			};
			string[] button = new string[]
			{
				"リトライ"
			};
			// The button type is the method that the alert sends back to this object.
			AlertViewCtrl.Instance.OpenView(text, base.gameObject, button, buttonType, 60, 50, 1.5f, -16f);
		}
	}

	/// <summary>
	/// Runs when the alert's retry button is pressed. It starts assetBundleDownload again with the
	/// full numbers list; a later callback with zero failures ends the earlier wait in
	/// initTeamSelectViewCoroutine as well.
	/// </summary>
	private void retryDownloading()
	{
		int[] array = new int[mUncompletedResources.Count];
		for (int i = 0; i < mUncompletedResources.Count; i++)
		{
			switch (mResourceType)
			{
			case "Costumes":
				array[i] = mUncompletedResources[i].mCostumesId;
				break;
			case "Guns":
				array[i] = mUncompletedResources[i].mGunsId;
				break;
			case "Monsters":
				array[i] = mUncompletedResources[i].mMonstersId;
				break;
			}
		}
		base.StartCoroutine(assetBundleDownload());
	}

	public void initTeamSelectView()
	{
		isSetTeamData = false;
		base.StartCoroutine(initTeamSelectViewCoroutine());
	}

	/// <summary>
	/// The order matters: frames must exist and the team data must be loaded before costume ids are
	/// gathered. The download must finish before anything is drawn, and isReadyToStart is set last.
	/// </summary>
	private System.Collections.IEnumerator initTeamSelectViewCoroutine()
	{
		GameCtrl.GetInstance().startSmallLoading();
		isReadyToStart = false;
		// Eight frames, one per slot index 0 to 7, placed by the matching child of POSITION_LIST.
		mCharaFrame = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			mCharaFrame[i] = (UnityEngine.Object.Instantiate(_CharaFrame) as GameObject);
			mCharaFrame[i].transform.parent = _TeamObj.transform;
			mCharaFrame[i].GetComponent<CharacterFrameCtrl>().setPosition(i, POSITION_LIST);
			mCharaFrame[i].GetComponent<TouchDownCtrl>()._ScaleUp = false;
		}
		mDataCtrl = new DataCtrl();
		getTeamCharacterData();
		numbers = new List<int>();
		UnityEngine.Debug.Log("mTeamList.Length * mTeamCharacterList.Length : " + mTeamList.Length * mTeamCharacterList.Length);
		// Helpers are skipped and each costume id is added once; members with costumes 5, 5 and 7
		// give numbers [5, 7].
		for (int j = 0; j < mTeamList.Length; j++)
		{
			TeamList teamList = mTeamList[j];
			for (int k = 0; k < teamList.CharacterObj.Length; k++)
			{
				CharacterEntity characterEntity = teamList.CharacterObj[k];
				UnityEngine.Debug.Log("character : " + characterEntity.mCharactersName);
				if (characterEntity.tTeamMembersIsHelper == 1)
				{
					UnityEngine.Debug.Log("is helper");
				}
				else if (!numbers.Contains(characterEntity.costumeEntity.mCostumesId))
				{
					numbers.Add(characterEntity.costumeEntity.mCostumesId);
				}
			}
		}
		for (int l = 0; l < numbers.Count; l++)
		{
			UnityEngine.Debug.Log("numbers[" + l + "] ; " + numbers[l]);
		}
		yield return StartCoroutine(assetBundleDownload());
		setLblTeamNuber();
		setTeamCharacterData();
		setDotPoint(selectTeamNo);
		isSetTeamData = true;
		GameCtrl.GetInstance().stopSmallLoading();
		isReadyToStart = true;
	}

	/// <summary>
	/// In the tutorial step "inputUserNameComplete" it builds one team, numbered 1, from the
	/// tutorial area of mMainCtrl's chapter, so setMainCtrl must run first. In every other case it
	/// loads all teams and picks the one at selectTeamNo.
	/// </summary>
	private void getTeamCharacterData()
	{
		if (_mGameCtrl == null)
		{
			_mGameCtrl = GameCtrl.GetInstance();
		}
		if (_mGameCtrl._IsTutorial)
		{
			GameObject gameObject = GameObject.Find("Sc03Home");
			if (gameObject != null)
			{
				string tutorialStep = gameObject.GetComponent<Sc03HomeViewCtrl>().mTutorialManager.getTutorialStep();
				UnityEngine.Debug.Log("level: " + tutorialStep);
				if (tutorialStep == "inputUserNameComplete")
				{
					UnityEngine.Debug.Log("SECOND BATTLE!");
					mTeamCharacterList = mDataCtrl.getTutorialFirstArea(mMainCtrl.mChapter.id);
					mTeamList = new TeamList[1];
					TeamList teamList = new TeamList();
					teamList.CharacterObj = mTeamCharacterList;
					teamList.teamName = "TEAM";
					teamList.teamNo = 1;
					mTeamList[0] = teamList;
					return;
				}
			}
		}
		UnityEngine.Debug.Log("NORMAL");
		mTeamList = _mGameCtrl.getTeams();
		mTeamCharacterList = mTeamList[selectTeamNo].CharacterObj;
		UnityEngine.Debug.Log("mTeamCharacterList =" + mTeamCharacterList.Length);
	}

	/// <summary>
	/// Members at position 8 are skipped. A helper fills its frame and sets the friend skill text,
	/// and needs mSupport when the helper is a friend. Other members set their frame, leader icon
	/// and base colour. The leader goes to charactersFromUs[0] and the rest fill from index 1 in
	/// list order. Leader at list index 2 and members at 0 and 1 give [leader, m0, m1]. Only two
	/// non-leaders fit.
	/// </summary>
	private void setTeamCharacterData()
	{
		charactersFromUs = new CharacterEntity[3];
		int num = 1;
		for (int i = 0; i < mTeamCharacterList.Length; i++)
		{
			if (mTeamCharacterList[i].tTeamMembersPosition != 8)
			{
				CharacterEntity characterEntity = mTeamCharacterList[i];
				UnityEngine.Debug.Log(characterEntity.tTeamMembersPosition);
				if (characterEntity.tTeamMembersIsHelper == 1)
				{
					if (isBattleScene)
					{
						mCharaFrame[characterEntity.tTeamMembersPosition].GetComponent<CharacterFrameCtrl>().setCharacter(characterEntity, true, isBattleScene);
					}
					else
					{
						mCharaFrame[characterEntity.tTeamMembersPosition].GetComponent<CharacterFrameCtrl>().setCharacter(characterEntity, true, false);
					}
					if (_mGameCtrl.getHelperIsFriend())
					{
						_FriendSkill.text = mSupport.getLeaderSkillName();
					}
					else
					{
						_FriendSkill.text = "スキルはフレンドのみ使えます。";
					}
				}
				else
				{
					if (isBattleScene)
					{
						mCharaFrame[characterEntity.tTeamMembersPosition].GetComponent<CharacterFrameCtrl>().setCharacter(characterEntity, false, isBattleScene);
					}
					else
					{
						mCharaFrame[characterEntity.tTeamMembersPosition].GetComponent<CharacterFrameCtrl>().setCharacter(characterEntity, false, false);
					}
					if (characterEntity.tTeamMembersIsLeader == 1)
					{
						mCharaFrame[characterEntity.tTeamMembersPosition].GetComponent<CharacterFrameCtrl>().setLeaderIcon(true);
						charactersFromUs[0] = characterEntity;
						_LeaderSkill.text = characterEntity.getLeaderSkillName();
					}
					else
					{
						mCharaFrame[characterEntity.tTeamMembersPosition].GetComponent<CharacterFrameCtrl>().setLeaderIcon(false);
						charactersFromUs[num] = characterEntity;
						num++;
					}
					setBaseColor(characterEntity.tTeamMembersPosition, characterEntity.costumeEntity.mCostumesColor);
				}
			}
		}
		// Team edit fills its own info, so the icons are set only in the other scenes.
		if (teamScene != TeamSelectMenuCtrl.SCENE.TEAM_EDIT)
		{
			setTeamInfoParams(charactersFromUs);
		}
	}

	/// <summary>
	/// Each child of _teamInfo except the last shows pCharacters at the same index and is hidden
	/// when that entry is null, so pCharacters needs at least childCount − 1 entries. The last
	/// child always shows mSupport.
	/// </summary>
	public void setTeamInfoParams(CharacterEntity[] pCharacters)
	{
		int childCount = _teamInfo.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			GirlIconSetting component = _teamInfo.transform.GetChild(i).GetComponent<GirlIconSetting>();
			if (i < _teamInfo.transform.childCount - 1)
			{
				if (pCharacters[i] != null)
				{
					UnityEngine.Debug.Log("i:" + i);
					component.gameObject.SetActive(true);
					component.setParams(pCharacters[i]);
					if (_mGameCtrl._IsTutorial)
					{
						GameObject gameObject = GameObject.Find("Sc03Home");
						if (gameObject != null)
						{
							string tutorialStep = gameObject.GetComponent<Sc03HomeViewCtrl>().mTutorialManager.getTutorialStep();
							if (tutorialStep == "inputUserNameComplete")
							{
								// In that tutorial step the icons are drawn in black.
								component.colorBlack();
							}
						}
					}
				}
				else
				{
					UnityEngine.Debug.Log("i:" + i + " no girl's set");
					component.gameObject.SetActive(false);
				}
			}
			else
			{
				component.setParams(mSupport);
			}
		}
	}

	/// <summary>
	/// Clears every base before a team is redrawn, so colours from the previous team do not stay.
	/// </summary>
	private void setDefaultBaseColor()
	{
		for (int i = 0; i < POSITION_LIST.transform.childCount; i++)
		{
			POSITION_LIST.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = BASE_COLOR_NONE;
		}
	}

	/// <summary>
	/// Colour codes 1 to 5 map to red, blue, green, yellow and purple; any other code gives the
	/// plain base. Only the base at pTeamIndex changes, and an index out of range changes nothing.
	/// </summary>
	private void setBaseColor(int pTeamIndex, int pColor)
	{
		UnityEngine.Debug.Log("COLOR is " + pColor);
		Sprite sprite;
		switch (pColor)
		{
		case 1:
			sprite = BASE_COLOR_RED;
			break;
		case 2:
			sprite = BASE_COLOR_BLUE;
			break;
		case 3:
			sprite = BASE_COLOR_GREEN;
			break;
		case 4:
			sprite = BASE_COLOR_YELLOW;
			break;
		case 5:
			sprite = BASE_COLOR_PURPLE;
			break;
		default:
			sprite = BASE_COLOR_NONE;
			break;
		}
		for (int i = 0; i < POSITION_LIST.transform.childCount; i++)
		{
			if (i == pTeamIndex)
			{
				POSITION_LIST.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = sprite;
			}
		}
	}

	/// <summary>
	/// Same as actionArrowRight: moves to the next team and wraps from the last team to the first;
	/// with 3 teams, 2 goes to 0.
	/// </summary>
	public void actionarrow(GameObject pObject)
	{
		UnityEngine.Debug.Log("MENU:" + pObject.name);
		if (selectTeamNo < mTeamList.Length - 1)
		{
			selectTeamNo++;
		}
		else
		{
			selectTeamNo = 0;
		}
		ChangeTeamView();
		setLblTeamNuber();
	}

	public void actionArrowRight(GameObject pObject)
	{
		UnityEngine.Debug.Log("MENU:" + pObject.name);
		if (selectTeamNo < mTeamList.Length - 1)
		{
			selectTeamNo++;
		}
		else
		{
			selectTeamNo = 0;
		}
		ChangeTeamView();
		setLblTeamNuber();
	}

	/// <summary>
	/// Moves to the previous team and wraps from the first to the last; with 3 teams, 0 goes to 2.
	/// </summary>
	public void actionArrowLeft(GameObject pObject)
	{
		UnityEngine.Debug.Log("MENU:" + pObject.name);
		if (selectTeamNo > 0)
		{
			selectTeamNo--;
		}
		else
		{
			selectTeamNo = mTeamList.Length - 1;
		}
		ChangeTeamView();
		setLblTeamNuber();
	}

	/// <summary>
	/// Looks only at direct children named "LblTeamName"; if there is none, no label changes.
	/// </summary>
	public void setLblTeamNuber()
	{
		int childCount = base.gameObject.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			if (base.gameObject.transform.GetChild(i).gameObject.name == "LblTeamName")
			{
				UnityEngine.Debug.Log(selectTeamNo.ToString());
				base.gameObject.transform.GetChild(i).gameObject.GetComponent<TextMesh>().text = mTeamList[selectTeamNo].teamName;
			}
		}
	}

	public void actionstart(GameObject pObject)
	{
		if (!isReadyToStart)
		{
			return;
		}
		_mGameCtrl.startSmallLoading();
		UnityEngine.Debug.Log("MENU:" + pObject.name);
		aTeamList = new TeamList();
		int num = 0;
		// Counts members not at position 8; this is the size of the team that is sent.
		for (int i = 0; i < mTeamCharacterList.Length; i++)
		{
			if (mTeamCharacterList[i].tTeamMembersPosition != 8)
			{
				num++;
			}
		}
		int num2 = 0;
		int tTeamMembersPosition = 0;
		CharacterEntity[] array = new CharacterEntity[num];
		for (int j = 0; j < mTeamCharacterList.Length; j++)
		{
			if (mTeamCharacterList[j].tTeamMembersPosition != 8)
			{
				array[num2] = new CharacterEntity();
				array[num2] = mTeamCharacterList[j];
				// Id 10001 is the slot for the support character. mSupport takes its place and is
				// given that slot's position, which changes the shared mSupport object.
				if (array[num2].mCharactersId == 10001)
				{
					tTeamMembersPosition = array[num2].tTeamMembersPosition;
					array[num2] = mSupport;
					array[num2].tTeamMembersPosition = tTeamMembersPosition;
				}
				num2++;
			}
		}
		aTeamList.CharacterObj = array;
		// In battle, the three parts slide 10 units out from their saved resting points before the
		// formation changes. Outside battle, the map scene starts the battle instead.
		if (isBattleScene)
		{
			defaltPositionMagicCircle += new Vector3(-10f, 0f, 0f);
			defaltPositionTeamInfoParent += new Vector3(10f, 0f, 0f);
			defaltPositionStart += new Vector3(0f, -10f, 0f);
			float time = 0.5f;
			float delay = 0f;
			iTween.MoveTo(_MagicCircle, iTween.Hash(new object[]
			{
				"position",
				defaltPositionMagicCircle,
				"time",
				time,
				"delay",
				delay,
				"isLocal",
				true,
				"ignoretimescale",
				true,
				"easetype",
				iTween.EaseType.easeOutQuad
			}));
			iTween.MoveTo(_TeamInfoParent, iTween.Hash(new object[]
			{
				"position",
				defaltPositionTeamInfoParent,
				"time",
				time,
				"delay",
				delay,
				"isLocal",
				true,
				"ignoretimescale",
				true,
				"easetype",
				iTween.EaseType.easeOutQuad
			}));
			iTween.MoveTo(_start, iTween.Hash(new object[]
			{
				"position",
				defaltPositionStart,
				"time",
				time,
				"delay",
				delay,
				"isLocal",
				true,
				"ignoretimescale",
				true,
				"easetype",
				iTween.EaseType.easeOutQuad
			}));
			mBattleGameManager.changeFormation(aTeamList, selectTeamNo);
			_mGameCtrl.stopSmallLoading();
		}
		else
		{
			mMainCtrl.BattleStart(aTeamList, selectTeamNo);
		}
	}

	public void battleGameManagerChangeFormation()
	{
		mBattleGameManager.changeFormation(aTeamList, selectTeamNo);
	}

	/// <summary>
	/// Destroys and rebuilds all eight frames rather than reusing them, then resets base colours
	/// before drawing the new team, so nothing from the old team is left.
	/// </summary>
	public void ChangeTeamView()
	{
		Resources.UnloadUnusedAssets();
		for (int i = 0; i < mCharaFrame.Length; i++)
		{
			UnityEngine.Object.Destroy(mCharaFrame[i]);
		}
		mCharaFrame = new GameObject[8];
		int num = 8;
		for (int j = 0; j < num; j++)
		{
			mCharaFrame[j] = (UnityEngine.Object.Instantiate(_CharaFrame) as GameObject);
			mCharaFrame[j].transform.parent = _TeamObj.transform;
			mCharaFrame[j].GetComponent<CharacterFrameCtrl>().setPosition(j, POSITION_LIST);
			mCharaFrame[j].GetComponent<TouchDownCtrl>()._ScaleUp = false;
		}
		mTeamCharacterList = mTeamList[selectTeamNo].CharacterObj;
		setDefaultBaseColor();
		setTeamCharacterData();
		setDotPoint(selectTeamNo);
	}

	public void fadeInView()
	{
		iTween.MoveFrom(base.gameObject, iTween.Hash(new object[]
		{
			"x",
			-14f,
			"time",
			0.4f,
			"easetype",
			iTween.EaseType.easeOutQuad
		}));
		iTween.FadeFrom(base.gameObject, 0f, 0.2f);
	}

	public void fadeOutView()
	{
		GameObject gameObject = base.gameObject;
		iTween.MoveTo(gameObject, iTween.Hash(new object[]
		{
			"x",
			-14f,
			"time",
			0.4f,
			"easetype",
			iTween.EaseType.easeOutQuad
		}));
		iTween.FadeTo(gameObject, 0f, 0.2f);
		// The object is removed after 1 s, which lets the 0.4 s slide and 0.2 s fade finish.
		UnityEngine.Object.Destroy(base.gameObject, 1f);
	}

	/// <summary>
	/// In team edit, the dots are first laid out at x = −0.5 + 0.5·i: dot 0 at −0.5 and dot 2 at
	/// 0.5. The dot whose index equals selectedNum is highlighted.
	/// </summary>
	public void setDotPoint(int selectedNum)
	{
		for (int i = 0; i < mTeamDot.Length; i++)
		{
			if (teamScene == TeamSelectMenuCtrl.SCENE.TEAM_EDIT)
			{
				mTeamDot[i].transform.localPosition = new Vector3(-0.5f + (float)i * 0.5f, 4f, 0f);
			}
			if (i == selectedNum)
			{
				mTeamDot[i].sprite = DOT_HILIGHTED;
			}
			else
			{
				mTeamDot[i].sprite = DOT_NORMAL;
			}
		}
	}

	public void setSupportCharacter(CharacterEntity pSupport)
	{
		mSupport = pSupport;
	}
}
