/*
 * Runs the top of the girl union menu. Start or initMenu creates a character list, registers this
 * object as its receiver, and loads the player's characters and union items. A character can be
 * chosen from the list through actionBtnCharacter, which reads the master id from the button's
 * name, or from team editing through TeamEditCharacter. Either way the owned character is looked
 * up and handed to the item selection menu, which is shared and stored on the main controller. The
 * scene state then moves to item selection and this menu hides itself. endUnionAnimation swaps the
 * union animation for the result screen and sends the result screen's taps to "endUnion".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GirlUnionTopCtrl : CompositionMenuBase
{
	public GameObject _CharacterList;

	public GameObject _UnionItemSelectionMenu;

	public GameObject _UnionAnimeObj;

	private GameObject mSelectBase;

	public GameObject mGirlsItemSelectionMenu;

	private GameObject[] mSelectAdd;

	private GameObject mAddListObj;

	private GameObject mConfirmObj;

	private GameObject mUnionAnimeObj;

	private GameObject mUnionResult;

	private CharacterEntity BaseChara;

	public GameObject mCharacterListObj;

	private GameObject[] mBaseCharaList;

	private int mAddItemCount;

	private UnionItemEntity[] mSelectItemList;

	private GameObject[] mAddItem;

	private GameObject[] mCharaFrame;

	private DataCtrl mDataCtrl;

	private TeamList[] mTeamList;

	private CharacterEntity[] mCharacterList;

	private UnionItemEntity[] mUnionItemList;

	private GameCtrl _mGameCtrl;

	private int selectTeamNo;

	/// <summary>
	/// Set by TeamEditCharacter. The next Start or initMenu then skips creating the list once and
	/// resets the flag to false.
	/// </summary>
	public bool setTeamMemBer;

	public void TeamEditCharacter(CharacterEntity mcharacter)
	{
		this.setTeamMemBer = true;
		// This path builds its own list; if Start has not run yet, the flag set above makes Start
		// skip building a second one.
		this.mCharacterListObj = (GameObject)UnityEngine.Object.Instantiate(this._CharacterList);
		this.mCharacterListObj.transform.parent = base.transform;
		this.mCharacterListObj.GetComponent<CharacterListManager>().setReceiveObject(base.gameObject);
		int mCharactersId = mcharacter.mCharactersId;
		Debug.Log("CharacterMasterId" + mCharactersId);
		CharacterDataCtrl characterDataCtrl = new CharacterDataCtrl();
		this.BaseChara = characterDataCtrl.getTCharacterDataFromMCharacterId(mCharactersId);
		// The selection menu lives on mMainCtrl so it can be reused: it is created on first use
		// and only reactivated after that.
		if (this.mMainCtrl.mGirlsItemSelectionMenu == null)
		{
			this.mMainCtrl.mGirlsItemSelectionMenu = (UnityEngine.Object.Instantiate(this._UnionItemSelectionMenu) as GameObject);
			// Copying the prefab's name drops the "(Clone)" suffix that Unity adds to instances.
			this.mMainCtrl.mGirlsItemSelectionMenu.name = this._UnionItemSelectionMenu.name;
			this.mMainCtrl.mGirlsItemSelectionMenu = this.mMainCtrl.mGirlsItemSelectionMenu;
			this.mMainCtrl.mGirlsItemSelectionMenu.transform.parent = this.mMainCtrl.transform;
			// setParentCtrl runs only when the menu is created, so later reactivations keep the
			// first controller as its parent.
			this.mMainCtrl.mGirlsItemSelectionMenu.GetComponent<GirlsUnionItemSelectionCtrl>().setParentCtrl(this);
		}
		else
		{
			this.mMainCtrl.mGirlsItemSelectionMenu.SetActive(true);
		}
		this.mMainCtrl.mGirlsItemSelectionMenu.GetComponent<GirlsUnionItemSelectionCtrl>().setBaseCharacter(this.BaseChara);
		this.mMainCtrl.mGirlsItemSelectionMenu.GetComponent<GirlsUnionItemSelectionCtrl>().showSetItems();
		// Only the team-edit path hides the girl change button.
		this.mMainCtrl.mGirlsItemSelectionMenu.GetComponent<GirlsUnionItemSelectionCtrl>().BTN_GIRL_CHANGE.SetActive(false);
		this.mMainCtrl.changeScene(CompositionMenuCtrl.COMPOSITION_STATE.GIRLS_ITEM_SELECTION);
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Does the same steps as Start, so the list and data can be built again by an explicit call.
	/// </summary>
	public void initMenu()
	{
		this._mGameCtrl = GameCtrl.GetInstance();
		if (!this.setTeamMemBer)
		{
			this.mCharacterListObj = (GameObject)UnityEngine.Object.Instantiate(this._CharacterList);
			this.mCharacterListObj.transform.parent = base.transform;
			this.mCharacterListObj.GetComponent<CharacterListManager>().setReceiveObject(base.gameObject);
			this.initTeamSelectView();
		}
		else
		{
			this.setTeamMemBer = false;
		}
	}

	private void Start()
	{
		this._mGameCtrl = GameCtrl.GetInstance();
		if (!this.setTeamMemBer)
		{
			this.mCharacterListObj = (GameObject)UnityEngine.Object.Instantiate(this._CharacterList);
			this.mCharacterListObj.transform.parent = base.transform;
			this.mCharacterListObj.GetComponent<CharacterListManager>().setReceiveObject(base.gameObject);
			this.initTeamSelectView();
		}
		else
		{
			this.setTeamMemBer = false;
		}
	}

	public void setMainCtrl(GameObject pObj)
	{
		this.mMainCtrl = pObj.GetComponent<CompositionMenuCtrl>();
	}

	public void fadeInView()
	{
		int childCount = base.transform.childCount;
		// Only children named "BtnBack" and "TitleBar" move. They slide to x 5.3 and 3.35 over 0.4
		// s, and fadeOutView sends them back to 16 and 13.
		for (int i = 0; i < childCount; i++)
		{
			if (base.transform.GetChild(i).gameObject.name == "BtnBack")
			{
				iTween.MoveTo(base.transform.GetChild(i).gameObject, iTween.Hash(new object[]
				{
					"x",
					5.3f,
					"time",
					0.4f,
					"easetype",
					iTween.EaseType.easeOutQuad
				}));
			}
			else if (base.transform.GetChild(i).gameObject.name == "TitleBar")
			{
				// Sets the title bar's label as part of bringing the bar in.
				base.transform.GetChild(i).gameObject.GetComponent<TitleBarCtrl>().setTitleLabel("強化画面");
				iTween.MoveTo(base.transform.GetChild(i).gameObject, iTween.Hash(new object[]
				{
					"x",
					3.35f,
					"time",
					0.4f,
					"easetype",
					iTween.EaseType.easeOutQuad
				}));
			}
		}
	}

	public void fadeOutView()
	{
		int childCount = base.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			if (base.transform.GetChild(i).gameObject.name == "BtnBack")
			{
				iTween.MoveTo(base.transform.GetChild(i).gameObject, iTween.Hash(new object[]
				{
					"x",
					16f,
					"time",
					0.4f,
					"easetype",
					iTween.EaseType.easeInQuad
				}));
			}
			else if (base.transform.GetChild(i).gameObject.name == "TitleBar")
			{
				iTween.MoveTo(base.transform.GetChild(i).gameObject, iTween.Hash(new object[]
				{
					"x",
					13f,
					"time",
					0.4f,
					"easetype",
					iTween.EaseType.easeInQuad
				}));
			}
		}
	}

	public void initTeamSelectView()
	{
		this.mDataCtrl = new DataCtrl();
		this.getUnionCharacterData();
	}

	private void getUnionCharacterData()
	{
		// Each data load starts with team number 0.
		this.selectTeamNo = 0;
		this.mCharacterList = this._mGameCtrl.getTCharacter();
		Debug.Log("mTeamCharacterList" + this.mCharacterList.Length);
		// Called with an empty string. A null result is allowed and only skips the count log.
		this.mUnionItemList = this.mDataCtrl.getUnionItemList(string.Empty);
		if (this.mUnionItemList != null)
		{
			Debug.Log("mUnionItemList" + this.mUnionItemList.Length);
		}
	}

	public void delMyArea()
	{
		int childCount = base.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			// Deactivates every direct child along with its descendants, leaving this object
			// itself active.
			base.transform.GetChild(i).gameObject.SetActiveRecursively(false);
		}
	}

	public void actionBtnCharacter(GameObject pObj)
	{
		// Each character button's GameObject name must be an integer master id; any other name
		// throws FormatException.
		int mCharactersId = int.Parse(pObj.name);
		Debug.Log("CharacterMasterId" + mCharactersId);
		CharacterDataCtrl characterDataCtrl = new CharacterDataCtrl();
		this.BaseChara = characterDataCtrl.getTCharacterDataFromMCharacterId(mCharactersId);
		if (this.mMainCtrl.mGirlsItemSelectionMenu == null)
		{
			this.mMainCtrl.mGirlsItemSelectionMenu = (UnityEngine.Object.Instantiate(this._UnionItemSelectionMenu) as GameObject);
			this.mMainCtrl.mGirlsItemSelectionMenu.name = this._UnionItemSelectionMenu.name;
			this.mMainCtrl.mGirlsItemSelectionMenu = this.mMainCtrl.mGirlsItemSelectionMenu;
			this.mMainCtrl.mGirlsItemSelectionMenu.transform.parent = this.mMainCtrl.transform;
			this.mMainCtrl.mGirlsItemSelectionMenu.GetComponent<GirlsUnionItemSelectionCtrl>().setParentCtrl(this);
		}
		else
		{
			this.mMainCtrl.mGirlsItemSelectionMenu.SetActive(true);
		}
		this.mMainCtrl.mGirlsItemSelectionMenu.GetComponent<GirlsUnionItemSelectionCtrl>().setBaseCharacter(this.BaseChara);
		this.mMainCtrl.mGirlsItemSelectionMenu.GetComponent<GirlsUnionItemSelectionCtrl>().showSetItems();
		this.mMainCtrl.changeScene(CompositionMenuCtrl.COMPOSITION_STATE.GIRLS_ITEM_SELECTION);
		base.gameObject.SetActive(false);
	}

	public void endUnionAnimation()
	{
		Debug.Log("アニメーション終了");
		this.mUnionAnimeObj.SetActive(false);
		this.mUnionResult.SetActive(true);
		this.mUnionResult.GetComponent<GirlUnionResultCtrl>().setMainCtrl(this);
		// Sets up the result screen's TouchUpCtrl so a tap calls "endUnion" on this object, with
		// scale-up turned off.
		this.mUnionResult.GetComponent<TouchUpCtrl>()._ScaleUp = false;
		this.mUnionResult.GetComponent<TouchUpCtrl>()._RecvObject = base.gameObject;
		this.mUnionResult.GetComponent<TouchUpCtrl>()._RecvMethod = "endUnion";
		// The base selection object is destroyed after the result screen is set up.
		UnityEngine.Object.Destroy(this.mSelectBase);
	}

	/// <summary>
	/// Only waits pTime seconds before it ends.
	/// </summary>
	private IEnumerator EndUnion(float pTime)
	{
		yield return new WaitForSeconds(pTime);
	}
}
