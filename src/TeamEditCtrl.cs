/*
 * Runs a team-editing screen. Start launches getTeams, which copies the game's teams into mTeam
 * and a backup and copies the owned characters into mCharacter. It then builds the position
 * controller and the header; onCompleteAssetBundleDownload later fills a horizontal strip with one
 * frame per character. Edits go into the working copy selectTeamCharacter, setTeamData commits
 * them to mTeam, and checkTeamMember keeps each strip frame in step. Most handlers are reached by
 * SendMessage names. sceneCount records how many sub-views are open so actionBackBtn can close
 * them one at a time. At the top level, leaving either saves mTeam to the server or restores the
 * backup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamEditCtrl : MonoBehaviour
{
		/// <summary>
		/// Parent of the character strip frames; it scrolls horizontally and its ScrollObjCtrl
		/// takes minScroll as its lower bound.
		/// </summary>
		public GameObject haveMember;
		public GameObject TeamPositionCtrl;
		public GameObject CharacterFrame;
		/// <summary>
		/// Instance of the TeamPositionCtrl prefab created in getTeams; it is hidden while a
		/// character view is open and shown again by actionBackBtn.
		/// </summary>
		private GameObject mTeamPosition;
		private TeamPositionCtrl mTeamPositionCtrl;
		/// <summary>
		/// Drag copy spawned by a long tap; only one exists at a time, because the previous one is
		/// destroyed before it is replaced.
		/// </summary>
		private GameObject characterSd;
		public GameObject HeaderObj;
		public GameObject TapCharaObj;
		private GameObject mHeaderObj;
		public GameObject FlickCtrl;
		/// <summary>
		/// Header sprites by screen: index 0 for the team top, 1 for the costume list, 2 for the
		/// gun list, 3 for the scenario room.
		/// </summary>
		public Sprite[] sceneName;
		/// <summary>
		/// Copies of every owned character; index i matches the strip frame mCharacterList[i].
		/// </summary>
		private CharacterEntity[] mCharacter;
		private GameObject[] mCharacterList;
		private Sc03HomeViewCtrl _mHomeCtrl;
		/// <summary>
		/// Set through setChangeCharacter; when leaving the character view, it is written into the
		/// matching placed team slot and then cleared.
		/// </summary>
		public CharacterEntity changeCharacter;
		/// <summary>
		/// Working copies of all teams; only SaveTeamList sends them to the server and publishes
		/// them to the game manager.
		/// </summary>
		public TeamList[] mTeam;
		public int selectTeamNo;
		/// <summary>
		/// Working copy of the selected team's members; setTeamData pushes it into mTeam and
		/// changeTeamList rebuilds it from mTeam.
		/// </summary>
		public CharacterEntity[] selectTeamCharacter;
		/// <summary>
		/// Copy of the character being handled; ScrollStart sets it to null when a drag is refused,
		/// which makes LongTap stop early.
		/// </summary>
		public CharacterEntity TapCharacter;
		public Camera ScroolCamera;
		/// <summary>
		/// Right bound for ScrollEnd; nothing here changes it from 0.
		/// </summary>
		private float maxScroll = 0f;
		/// <summary>
		/// Left bound of the strip, set in getTeams from the number of characters.
		/// </summary>
		public float minScroll = 0f;
		private GameObject mViewChara;
		/// <summary>
		/// Depth of open sub-views: 0 is the team top, 1 the character view, 2 a costume, gun or
		/// scenario view opened from it.
		/// </summary>
		private int sceneCount = 0;
		public GameObject ViewCharacterData;
		public GameObject ScnarioRoom;
		private GameObject mScnarioRoom;
		public GameObject WeaponCosList;
		private GameObject mWwaponCosList;
		public GameObject WeaponGunList;
		private GameObject mWeaponGun;
		/// <summary>
		/// Set when a costume or gun list opens, so the first back press asks that list to save
		/// instead of closing it.
		/// </summary>
		private bool callBackFlg = false;
		private TapdDragObj DragObj;
		/// <summary>
		/// Snapshot of the teams taken before any edit; CancelTeamList restores the game manager's
		/// teams from it.
		/// </summary>
		private TeamList[] backUpTeamList;
		public GameObject RemoveBtn;
		public GameObject LeaderBtn;
		public GameObject DragCtrl;
		/// <summary>
		/// Raised by every team edit; at the top level it decides whether the save dialog appears.
		/// </summary>
		public bool TeamChangeFlg = false;
		/// <summary>
		/// Member awaiting confirmation in the remove dialog; RemoveSelect reads it.
		/// </summary>
		private CharacterEntity RemoveChara;
		/// <summary>
		/// Count of placed non-helper members, refreshed by checkTeamMemberNum.
		/// </summary>
		private int teamMemberCount;
		/// <summary>
		/// Team position whose buttons were last shown, so a second tap on the same slot toggles
		/// them instead of reopening them.
		/// </summary>
		int viewRemoveBtnPosition = -1;
		/// <summary>
		/// Cleared before a bundle load starts and set by the completeAssetBundle callback;
		/// loadAsset polls it.
		/// </summary>
		private bool assetLoadFlg;
		/// <summary>
		/// True while the save request is outstanding; SaveUserData clears it, which releases
		/// SaveCoroutine.
		/// </summary>
		private bool saveTeamFlg;

		/// <summary>
		/// Opens the gun list over the character view. sceneCount goes from 1 to 2, and callBackFlg
		/// makes the next back press save gun data first.
		/// </summary>
		void actionBtnGunWeapon (CharacterEntity chara)
		{
			AlertViewCtrl.Instance.closeTutorial ();
			//header 解除
			mHeaderObj.SendMessage ("setMenuSprite", sceneName [2]);
	

			//キャラビュー非表示
			mViewChara.SetActive (false);
			callBackFlg = true;
	
			mWeaponGun = Instantiate (WeaponGunList) as GameObject;
			mWeaponGun.name = WeaponGunList.name;
			mWeaponGun.transform.parent = this.transform;
			mWeaponGun.SendMessage ("setCharacterData", chara);
			sceneCount ++;
			callBackFlg = true;
		}

		/// <summary>
		/// Hides the whole editor and registers it with the home controller as the view to return
		/// to, then hands the character to the home controller.
		/// </summary>
		void actionBtnComposition (CharacterEntity chara)
		{
			this.gameObject.SetActive (false);
			_mHomeCtrl.mViewCharacter = this.gameObject;
			_mHomeCtrl.TeamEditViewComposition (chara);
		}

		/// <summary>
		/// Only characters already in the selected team, matched by tCharactersId, can open the
		/// costume list; any other character gets an alert instead.
		/// </summary>
		void actionBtnCosWeapon (CharacterEntity chara)
		{
			bool Check = false;
			for (int i = 0; i < selectTeamCharacter.Length; i ++) {
				if (selectTeamCharacter [i].tCharactersId == chara.tCharactersId) {
					Check = true;
					break;
				}
			}
			if (Check) {
				//header 解除
				mHeaderObj.SendMessage ("setMenuSprite", sceneName [1]);

				//キャラビュー非表示
				mViewChara.SetActive (false);

				callBackFlg = true;

				mWwaponCosList = Instantiate (WeaponCosList) as GameObject;
				mWwaponCosList.transform.parent = this.transform;
				mWwaponCosList.SendMessage ("setCharacter", chara);
				sceneCount ++;

				callBackFlg = true;

				AlertViewCtrl.Instance.closeTutorial ();


			} else {
				string[] inputAlertMass = {"衣装きりかえ", "チームメンバーに加えて衣装を切り替えてね"};
				string[] alertBtnMass = {"OK"};
				AlertViewCtrl.Instance.OpenViewTitle (inputAlertMass, gameObject, alertBtnMass, null, 40, 50, 1.5f);
			}
		}
	
		/// <summary>
		/// Opens the scenario room without setting callBackFlg, so the first back press destroys it
		/// directly.
		/// </summary>
		void actionBtnScenario ()
		{
			//header 解除
			mHeaderObj.SendMessage ("setMenuSprite", sceneName [3]);
	
			//キャラビュー非表示
			mViewChara.SetActive (false);
			mScnarioRoom = Instantiate (ScnarioRoom) as GameObject;
			mScnarioRoom.transform.parent = this.transform;
			sceneCount ++;
		}

		/// <summary>
		/// Hides the team widgets and the two buttons and opens the character detail view;
		/// sceneCount goes from 0 to 1, and actionBackBtn at 1 shows the widgets again.
		/// </summary>
		void viewCharacter (CharacterEntity chara)
		{
				RemoveBtn.SetActive (false);
				LeaderBtn.SetActive (false);
				mTeamPosition.SetActive (false);
				haveMember.SetActive (false);
				DragCtrl.SetActive (false);
				FlickCtrl.SetActive (false);
				mViewChara = Instantiate (ViewCharacterData) as GameObject;
				mViewChara.name = ViewCharacterData.name;
				mViewChara.transform.parent = this.transform;
				mViewChara.SendMessage ("setCharacterData", chara);
				mViewChara.SendMessage ("setHeader", mHeaderObj);
				sceneCount ++;
		}
	
		/// <summary>
		/// Needs mCharacter and mCharacterList, which getTeams allocates, so it must run after
		/// getTeams. Frame i sits at x = i*2.75+1; for example, index 2 lands at 6.5.
		/// </summary>
		void onCompleteAssetBundleDownload ()
		{
				for (int i=0; i<mCharacter.Length; i++) {
						mCharacterList [i] = Instantiate (CharacterFrame) as GameObject;
						mCharacterList [i].transform.parent = haveMember.transform;
						mCharacterList [i].transform.localPosition = new Vector3 ((i * 2.75f) + 1, 0, 0);
						// The strip copy is marked with position 8, the value written when a
						// member leaves the team, so team membership shown on the frame comes only
						// from selectTeamCharacter through checkTeamMember.
						mCharacter [i].tTeamMembersPosition = 8;
						mCharacterList [i].name = CharacterFrame.name;
						checkTeamMember (i);
				}
				if (GameCtrl.GetInstance ()._IsTutorial) {
					TutorialManager tutorialManager = GameCtrl.GetInstance ().gameObject.GetComponent<TutorialManager> ();
					Debug.Log ("TeamEditorTutorial" + tutorialManager.mScene);
					// Moves the tutorial forward only when it is waiting at the team-add start
					// scene.
					if (tutorialManager.mScene == "teamAddFlowStart") {
						tutorialManager.goOn ("teamAddMemberDescription");
					}
				}
		}

		/// <summary>
		/// Flicks are passed on to the position controller, which receives this object for its
		/// callbacks.
		/// </summary>
		void actionFlickRight ()
		{
				Debug.Log ("hitCheckColiderRightFlick");
				mTeamPositionCtrl.actionArrowRight (this.gameObject);
		}

		void actionFlickLeft ()
		{
				Debug.Log ("hitCheckColiderLeftFlick");
				mTeamPositionCtrl.actionArrowLeft (this.gameObject);
		}

		// Use this for initialization
		void Start ()
		{
				StartCoroutine (getTeams ());
		}

		/// <summary>
		/// The order matters: master costumes, teams, backup, character data, then the position
		/// controller. The controller's init and the header come last, because both read data
		/// loaded above.
		/// </summary>
		IEnumerator getTeams ()
		{
				GameCtrl.GetInstance ().startSmallLoading ();

				yield return StartCoroutine (GameCtrl.GetInstance ().setMasterCostumeList ());

				//Team コピー
				Debug.Log ("getTeams");
				// Each team is cloned, so edits leave the game's own teams untouched until a save
				// publishes mTeam.
				mTeam = new TeamList[GameCtrl.GetInstance ().getTeams ().Length];
				for (int i = 0; i < mTeam.Length; i ++) {
						mTeam [i] = new TeamList ();
						mTeam [i].clone (GameCtrl.GetInstance ().getTeams () [i]);
				}

				// The backup is cloned from the working copy before any edit, so it equals the
				// teams as loaded.
				backUpTeamList = new TeamList[mTeam.Length];
				for (int i = 0; i < backUpTeamList.Length; i ++) {
						backUpTeamList [i] = new TeamList ();
						backUpTeamList [i].clone (mTeam [i]);
				}

				RemoveBtn.SetActive (false);
				LeaderBtn.SetActive (false);

				selectTeamNo = 0;

				//キャラ情報取得
				yield return StartCoroutine (GameCtrl.GetInstance ().setTCharaDataAll ());

				GameCtrl.GetInstance ().setTCharaData ();
				CharacterEntity[] setChara = GameCtrl.GetInstance ().getTCharacter ();

				mCharacter = new CharacterEntity[setChara.Length];
				
				for (int i = 0; i < mCharacter.Length; i ++) {
						mCharacter [i] = new CharacterEntity ();
						mCharacter [i].Clone (setChara [i]);
				}
		
				//strart前に情報取得が終わっていなければいけない
				mTeamPosition = Instantiate (TeamPositionCtrl) as GameObject;
				mTeamPosition.transform.parent = this.transform;
				mTeamPosition.transform.localPosition = new Vector3 (0, -0.3f, 0);
				mTeamPositionCtrl = mTeamPosition.GetComponent<TeamPositionCtrl> ();
				mTeamPositionCtrl.mTeamEdit = this.GetComponent<TeamEditCtrl> ();
				// The working copy starts from team 0, matching selectTeamNo set above.
				selectTeamCharacter = new CharacterEntity[mTeam [selectTeamNo].CharacterObj.Length];

				for (int i = 0; i < selectTeamCharacter.Length; i ++) {
						selectTeamCharacter [i] = new CharacterEntity ();
						selectTeamCharacter [i].Clone (mTeam [selectTeamNo].CharacterObj [i]);
				}
				// Only allocated here; onCompleteAssetBundleDownload fills the entries.
				mCharacterList = new GameObject[mCharacter.Length];
				
				// For example, 5 characters give (5-3)*-2.75 = -5.5. With 3 or fewer, minScroll
				// stays 0 and the strip cannot scroll left.
				if (mCharacter.Length > 3) {
						minScroll = (mCharacter.Length - 3) * -2.75f;
				}

				mTeamPositionCtrl.initTeamSelectView (0);
				haveMember.GetComponent<ScrollObjCtrl> ().scrollMin = minScroll;
				
				mHeaderObj = Instantiate (HeaderObj) as GameObject;
				mHeaderObj.name = HeaderObj.name;
				// The header keeps this object as _callObj, so its messages come back to this
				// component.
				mHeaderObj.GetComponent<MenuHeaderScript> ()._callObj = this.gameObject;
				mHeaderObj.transform.parent = this.transform;
				mHeaderObj.transform.localPosition = Vector3.zero;
				mHeaderObj.SendMessage ("setMenuSprite", sceneName [0]);

				tutorialCheck ();
		}

		/// <summary>
		/// Moves the tutorial forward if the home controller's tutorial is at either of the two
		/// team intro scenes.
		/// </summary>
		void tutorialCheck ()
		{
				if (GameCtrl.GetInstance ()._IsTutorial) {
						Sc03HomeViewCtrl homeController = GameObject.Find ("Sc03Home").GetComponent<Sc03HomeViewCtrl> ();
						if (homeController.mTutorialManager.mScene == "teamDescription") {
								homeController.goOnTutorial ();
						}
						if (homeController.mTutorialManager.mScene == "teamAddMemberDescription") {
								homeController.goOnTutorial ();
						}

				}
		}

		/// <summary>
		/// Gives the leader flag (1) to the tapped character and 0 to every other slot in the
		/// working copy; setTeamData then commits the change to mTeam.
		/// </summary>
		private void actionLeaderBtn ()
		{
				if (checkDontWork ()) {
						return;
				}

				TeamChangeFlg = true;

				for (int i=0; i<selectTeamCharacter.Length; i++) {
						if (selectTeamCharacter [i].tCharactersId == TapCharacter.tCharactersId) {
								selectTeamCharacter [i].tTeamMembersIsLeader = 1;
						} else {
								selectTeamCharacter [i].tTeamMembersIsLeader = 0;
						}
				}
				mTeamPositionCtrl.dropLeaderBtn ();
				RemoveBtn.SetActive (false);
				LeaderBtn.SetActive (false);
				AlertViewCtrl.Instance.closeTutorial ();
				GameCtrl gameCtrl = GameCtrl.GetInstance ();
				if (gameCtrl._IsTutorial) {
						if (_mHomeCtrl.mTutorialManager.mScene == "teamLeaderComplete") {
								_mHomeCtrl.goOnTutorial ();
						}
				}


				setTeamData ();
		}

		/// <summary>
		/// Blocked during the locked tutorial scenes; otherwise it starts the same confirmation
		/// flow as dropping a member off the team area.
		/// </summary>
		void actionBtnRemove ()
		{
				if (checkDontWork ()) {
						return;
				}

				AlertViewCtrl.Instance.closeTutorial ();
				RemoveMemberObj (TapCharacter);
		}

		/// <summary>
		/// Reads mTeam, not the working copy, so it reflects the last commit. Slots at position 8
		/// and helpers are skipped. At exactly 3 the panel alpha is set true, and ScrollStart
		/// refuses new drags once the count is above 2.
		/// </summary>
		void checkTeamMemberNum ()
		{
				teamMemberCount = 0;
				for (int i=0; i<mTeam[selectTeamNo].CharacterObj.Length; i++) {
						if (mTeam[selectTeamNo].CharacterObj[i].tTeamMembersPosition != 8 && mTeam[selectTeamNo].CharacterObj[i].tTeamMembersIsHelper == 0) {
								teamMemberCount++;
						}
				}

				if (teamMemberCount == 3) {
						mTeamPositionCtrl.setPositionPanelAlpha (true);
				} else {
						mTeamPositionCtrl.setPositionPanelAlpha (false);
				}
		}

		/// <summary>
		/// A team with fewer than 2 own members cannot lose one. An alert appears only if the
		/// character is actually placed, and unplaced characters return silently. A placed
		/// non-helper gets a yes/no dialog whose buttons call RemoveCancel or RemoveSelect on this
		/// object.
		/// </summary>
		void RemoveMemberObj (CharacterEntity _character)
		{

				if (checkDontWork ()) {
						return;
				}
				RemoveBtn.SetActive (false);
				LeaderBtn.SetActive (false);
				checkTeamMemberNum ();

				if (teamMemberCount < 2) {
						if (_character.tTeamMembersPosition != 8) {
								string[] inputAlertMass = {
										"チーム編成", 
										"チームメンバーを一人にする事は出来ません。"
								};
								string[] alertBtnMass = {
										"OK"
								};
								AlertViewCtrl.Instance.OpenViewTitle (inputAlertMass, gameObject, alertBtnMass, null, 40, 50, 1.5f);
						}
			
						return;
				}

				if (_character.tTeamMembersPosition != 8 && _character.tTeamMembersIsHelper == 0) {
						Debug.Log ("removeMember" + _character.mCharactersName);

						string[] inputAlertMass = {
								"メンバーを外す ", 
								_character.mCharactersName + "をメンバーから外しますか？"
						};
						string[] alertBtnMass = {
								"いいえ ", 
								"はい"
						};
						string[] alertBtnFunc = {
								"RemoveCancel",
								"RemoveSelect"
						};
						AlertViewCtrl.Instance.OpenViewTitle (inputAlertMass, gameObject, alertBtnMass, alertBtnFunc, 50, 50, 1); 
						// Stored right after the dialog opens; RemoveSelect reads it when the yes
						// button is pressed.
						RemoveChara = _character;
						GameCtrl gameCtrl = GameCtrl.GetInstance ();
						if (gameCtrl._IsTutorial) {
								if (_mHomeCtrl.mTutorialManager.mScene == "teamRemoveMemberIconConfirm") {
										_mHomeCtrl.goOnTutorialInSeconds (0.3f);
								}
						}
				}


		}

		/// <summary>
		/// Edits mTeam directly and then calls changeTeamList, which rebuilds the working copy from
		/// mTeam, so the removal must be written to mTeam first.
		/// </summary>
		void RemoveSelect ()
		{
				TeamChangeFlg = true;
				Debug.Log ("removeMemberSelect:" + RemoveChara.mCharactersName);
				bool LeaderMemberCheck = false;
				for (int i =0; i<mTeam[selectTeamNo].CharacterObj.Length; i++) {

						if (mTeam[selectTeamNo].CharacterObj[i].tCharactersId == RemoveChara.tCharactersId) {
								if (mTeam[selectTeamNo].CharacterObj[i].tTeamMembersIsLeader == 1) {
										LeaderMemberCheck = true;
										mTeam[selectTeamNo].CharacterObj[i].tTeamMembersIsLeader = 0;
								}
								// Writing position 8 takes the member out of the team; the loop
								// stops at the first id match.
								mTeam[selectTeamNo].CharacterObj[i].tTeamMembersPosition = 8;
								break;
						}
				}
				// When the removed member was leader, leadership goes to the first still-placed girl
				// (not the helper's slot) in array order, so the team always keeps a leader of its own.
				if (LeaderMemberCheck) {
						for (int i =0; i<mTeam[selectTeamNo].CharacterObj.Length; i++) {
								if (mTeam[selectTeamNo].CharacterObj [i].tTeamMembersPosition != 8 && mTeam[selectTeamNo].CharacterObj [i].tTeamMembersIsHelper == 0) {
										mTeam [selectTeamNo].CharacterObj [i].tTeamMembersIsLeader = 1;
										break;
								}
						}
				}

				//表示更新
				changeTeamList ();
				mTeamPositionCtrl.resetTeamList ();
				checkTeamMemberNum ();
				GameCtrl gameCtrl = GameCtrl.GetInstance ();
				if (gameCtrl._IsTutorial) {
						if (_mHomeCtrl.mTutorialManager.mScene == "teamRemoveMemberComplete") {
								_mHomeCtrl.goOnTutorialInSeconds (0.5f);
						}
				}
		}
	
		/// <summary>
		/// Only redraws the team list; nothing was changed while the dialog was open.
		/// </summary>
		void RemoveCancel ()
		{
				mTeamPositionCtrl.resetTeamList ();
		}

		void LongTapEnd ()
		{
		}

		/// <summary>
		/// Lets another object replace TapCharacter with a fresh copy of the given character.
		/// </summary>
		void reInpuSelectCharacter (CharacterEntity _character)
		{
				setSelectCharacter (_character);
		}

		/// <summary>
		/// Hides the buttons, then builds a draggable copy of the tapped character. Non-helpers
		/// load their costume asset asynchronously through loadAsset. Helpers reuse TapCharaObj,
		/// which setTapdHelper provides.
		/// </summary>
		void LongTap (GameObject obj = null)
		{
				RemoveBtn.SetActive (false);
				LeaderBtn.SetActive (false);
		
				if (TapCharacter == null) {
						return;
				}
				mTeamPositionCtrl.setPositionPanelAlpha (false);
				DataCtrl ctrl = new DataCtrl ();
				// The costume path is built from the character's costume id before the helper
				// check, though only the non-helper branch uses it.
				string path = ctrl.getCostumeResourcePath (TapCharacter.costumeEntity.mCostumesId, "sd");

				if (TapCharacter.tTeamMembersIsHelper == 0) {

						StartCoroutine (loadAsset (path));
				} else {
						//NoAssetリソース
						if (TapCharaObj != null) {
								GameObject obj2 = null;
								GameCtrl gameCtrl = GameCtrl.GetInstance ();
								SpriteRenderer sRenderer = TapCharaObj.GetComponent<SpriteRenderer> ();
								// The material and the gray tint are set on the source object
								// before Instantiate, so the copy inherits them.
								sRenderer.material = gameCtrl._SpriteCustom;
								sRenderer.color = new Color (0.5f, 0.5f, 0.5f, 1);
								obj2 = Instantiate (TapCharaObj) as GameObject;
								obj2.transform.parent = this.transform;
								obj2.transform.position = this.transform.position;
								// Placed at the pointer, converted from screen to world with depth
								// 19.
								obj2.transform.localPosition = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 19f));

								if (characterSd != null) {
										Destroy (characterSd);
								}
								characterSd = obj2;
								characterSd.name = "CharacterSd";
								// The trigger collider plus a kinematic rigidbody without gravity
								// let the copy register hits while TapdDragObj moves it;
								// TapdDragObj reports back to this object.
								characterSd.layer = 20;
								characterSd.AddComponent<BoxCollider> ();
								characterSd.collider.isTrigger = true;
								characterSd.GetComponent<BoxCollider> ().size = new Vector3 (1, 1, 1);
								characterSd.AddComponent<Rigidbody> ();
								characterSd.rigidbody.isKinematic = true;
								characterSd.rigidbody.useGravity = false;
								DragObj = characterSd.AddComponent<TapdDragObj> ();
								DragObj.CallObj = this.gameObject;
								// The offset between pointer and copy is (0.5, 0.5) here, and (0,
								// 2) for the bundle-loaded copy in loadAsset.
								DragObj.distance = new Vector3 (0.5f, 0.5f, 0f);
						}
				}
		}

		/// <summary>
		/// Stores the object LongTap uses for helper characters.
		/// </summary>
		private void setTapdHelper (GameObject obj)
		{
				TapCharaObj = obj;
		}

		/// <summary>
		/// Callback from AssetBundleLoadCtrl that releases the wait in loadAsset.
		/// </summary>
		public void completeAssetBundle ()
		{
				assetLoadFlg = true;
		}

		/// <summary>
		/// Waits until the shared loader is idle, clears assetLoadFlg, starts the load with this
		/// object as callback target, and waits again for completeAssetBundle.
		/// </summary>
		IEnumerator loadAsset (	string pPath	)
		{
				DLManager mDLManager = Singleton<DLManager>.GetInstance ();
				GameObject obj = null;
				string path = mDLManager.getFilePath ("Costumes", pPath);
				AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
				while (assetCtrl.LoadAssetFlg) {
					yield return null;
				}
				assetLoadFlg = false;
				assetCtrl.LoadAssetBundle (path, gameObject);
				while(!assetLoadFlg) {
					yield return null;
				}
					// The main asset is read before assetUnLoad(false) runs; Unity's Unload(false)
					// keeps objects that are already loaded.
					TapCharaObj = (GameObject)assetCtrl.mAssetBundle.mainAsset;
					assetCtrl.assetUnLoad (false);
					GameCtrl mGameCtrl = GameCtrl.GetInstance ();
					if (TapCharaObj != null) {
							SpriteRenderer sRenderer = TapCharaObj.GetComponent<SpriteRenderer> ();
							sRenderer.material = mGameCtrl._SpriteCustom;
							sRenderer.color = new Color (0.5f, 0.5f, 0.5f, 1);
							// This scales the loaded asset itself by 0.4 before cloning, so the
							// copy comes out at 0.4 of the asset's scale.
							TapCharaObj.transform.localScale *= 0.4f;
							obj = Instantiate (TapCharaObj) as GameObject;
							obj.transform.parent = this.transform;
							obj.transform.position = this.transform.position;
							obj.transform.localPosition = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 19f));

							if (characterSd != null) {
									Destroy (characterSd);
							}
							characterSd = obj;
							characterSd.name = "CharacterSd";
							characterSd.layer = 20;
							characterSd.AddComponent<BoxCollider> ();
							characterSd.collider.isTrigger = true;
							characterSd.GetComponent<BoxCollider> ().size = new Vector3 (1, 1, 1);
							characterSd.AddComponent<Rigidbody> ();
							characterSd.rigidbody.isKinematic = true;
							characterSd.rigidbody.useGravity = false;
							DragObj = characterSd.AddComponent<TapdDragObj> ();
							DragObj.CallObj = this.gameObject;
							DragObj.distance = new Vector3 (0f, 2f, 0f);

					}
		}

		/// <summary>
		/// On release, the frame highlight is cleared. A world x greater than 2 means the copy was
		/// dropped past the team area, so removal starts, with its confirmation.
		/// </summary>
		private void dropCharacterSd (GameObject obj)
		{
				mTeamPositionCtrl.selectFrameChange (false, TapCharacter, null);
				if (obj.transform.position.x > 2) {
						RemoveMemberObj (TapCharacter);
				}
				checkTeamMemberNum ();
		}

		/// <summary>
		/// Handles a drop onto a team frame; only objects with a CharacterFrameCtrl count.
		/// </summary>
		private void hitObjCharacterSd (GameObject hitObj)
		{
				CharacterFrameCtrl setChara = hitObj.GetComponent<CharacterFrameCtrl> ();
		
				if (setChara != null) {
						TeamChangeFlg = true;
						int ChangePosition = 0;
						int UnselectNumber = 0;
						//移動元
						for (int i =0; i<selectTeamCharacter.Length; i++) {
								if (selectTeamCharacter [i].tTeamMembersPosition == 8) {
										UnselectNumber = i;
								}
								if (selectTeamCharacter [i].tCharactersId == TapCharacter.tCharactersId) {
										UnselectNumber = i;
										break;
								}
						}
			
						if (setChara.setCharaData != null) {
								// ChangePosition is the slot of the frame's current occupant,
								// defaulting to 0.
								for (int i =0; i<selectTeamCharacter.Length; i++) {
										if (selectTeamCharacter [i].tCharactersId == setChara.setCharaData.tCharactersId) {
												ChangePosition = i;
												break;
										}
								}
				
								// For a placed character, the positions are swapped. For example,
								// tapped at 1 and target at 2: the target slot takes 1, the tapped
								// slot and TapCharacter take 2.
								if (TapCharacter.tTeamMembersPosition != 8) {
				
										int kari = selectTeamCharacter [ChangePosition].tTeamMembersPosition;
										selectTeamCharacter [ChangePosition].tTeamMembersPosition = TapCharacter.tTeamMembersPosition;
										selectTeamCharacter [UnselectNumber].tTeamMembersPosition = kari;
										TapCharacter.tTeamMembersPosition = kari;
					
										
					
					
										mTeamPositionCtrl.selectFrameChange (false, selectTeamCharacter [ChangePosition], null);
										mTeamPositionCtrl.setCopyObj (selectTeamCharacter [ChangePosition].tTeamMembersPosition, kari);
										Debug.Log (selectTeamCharacter [ChangePosition].tTeamMembersPosition + ";hitCharacter");
								} else {
										// An outside character may replace the occupant only if
										// the occupant is neither leader nor helper. It inherits
										// the occupant's tTeamMembersId and the frame's position.
										if (
												setChara.setCharaData.tTeamMembersIsLeader == 0 &&
												setChara.setCharaData.tTeamMembersIsHelper == 0) {
					
													TapCharacter.tTeamMembersId = selectTeamCharacter [ChangePosition].tTeamMembersId;
													selectTeamCharacter [ChangePosition] = new CharacterEntity ();
													selectTeamCharacter [ChangePosition].Clone (TapCharacter);
													selectTeamCharacter [ChangePosition].tTeamMembersPosition = setChara.framePosition;
													TapCharacter.tTeamMembersPosition = setChara.framePosition;
													Debug.Log ("check" + ChangePosition + ";" + ChangePosition + ";" + setChara.framePosition + ";" + TapCharacter.tCharactersId);
										}
								}
						} else {
								// On an empty frame, the outside character fills the free slot
								// found above with that frame's position.
								TapCharacter.tTeamMembersId = selectTeamCharacter [UnselectNumber].tTeamMembersId;
								selectTeamCharacter [UnselectNumber] = new CharacterEntity ();
								selectTeamCharacter [UnselectNumber].Clone (TapCharacter);
								selectTeamCharacter [UnselectNumber].tTeamMembersPosition = setChara.framePosition;
								TapCharacter.tTeamMembersPosition = setChara.framePosition;
						}
						// Commits to mTeam and refreshes the strip before the position view
						// redraws.
						setTeamData ();
						mTeamPositionCtrl.selectFrameChange (true, TapCharacter, TapCharaObj);
						mTeamPositionCtrl.SetTeamView ();


						GameCtrl gameCtrl = GameCtrl.GetInstance ();
						if (gameCtrl._IsTutorial) {
								if (_mHomeCtrl.mTutorialManager.mScene == "teamAddMemberComplete") {
										_mHomeCtrl.goOnTutorialInSeconds (0.5f);
								}
								// キャラクターのスワップも終わったら
								if (_mHomeCtrl.mTutorialManager.mScene == "teamChangePositionComplete") {
										_mHomeCtrl.goOnTutorialInSeconds (0.5f);
								}
						}
						
				}
				
		}

		/// <summary>
		/// Cloning keeps later edits to TapCharacter from touching the source entity.
		/// </summary>
		private void setSelectCharacter (CharacterEntity _character)
		{
				TapCharacter = new CharacterEntity ();
				TapCharacter.Clone (_character);
		}

		private void actionScrollStart(){
			ScrollStart (TapCharacter);
		}

		/// <summary>
		/// Starts a drag from the strip. It is refused, with TapCharacter set to null, if the
		/// character is already placed or the team already has more than 2 own members. Otherwise
		/// the copy is marked as unplaced, not leader and not helper.
		/// </summary>
		private void ScrollStart (CharacterEntity _character)
		{
						RemoveBtn.SetActive (false);
						LeaderBtn.SetActive (false);
						setSelectCharacter (_character);
						haveMember.SendMessage ("dragStart");

				
						checkTeamMemberNum ();
						for (int i = 0; i < selectTeamCharacter.Length; i ++) {
								if (
										selectTeamCharacter [i].tCharactersId == TapCharacter.tCharactersId &&
										selectTeamCharacter [i].tTeamMembersPosition != 8) {
										TapCharacter = null;
										return;
								}
						}

						if (teamMemberCount > 2) {
								TapCharacter = null;
								return;
						}

						TapCharacter.tTeamMembersPosition = 8;
						TapCharacter.tTeamMembersIsLeader = 0;
						TapCharacter.tTeamMembersIsHelper = 0;
		}


		/// <summary>
		/// If the strip ends up past either bound, it tweens back to that bound in 0.2 seconds in
		/// local space.
		/// </summary>
		private void ScrollEnd ()
		{
				if (haveMember.transform.localPosition.x > maxScroll) {
						iTween.MoveTo (haveMember, iTween.Hash ("x", maxScroll, "time", 0.2f, "easetype", iTween.EaseType.linear, "islocal", true));
				} else if (haveMember.transform.localPosition.x < minScroll) {
						iTween.MoveTo (haveMember, iTween.Hash ("x", minScroll, "time", 0.2f, "easetype", iTween.EaseType.linear, "islocal", true));
				}

		
		}
	
		/// <summary>
		/// Rebuilds the working copy from mTeam for selectTeamNo, clears and redraws every strip
		/// frame, recounts and redraws the team view. It does nothing during locked tutorial
		/// scenes.
		/// </summary>
		public void changeTeamList ()
		{

				if (checkDontWork ()) {
						return;
				}
				Debug.Log (selectTeamNo);
				selectTeamCharacter = new CharacterEntity[mTeam [selectTeamNo].CharacterObj.Length];
				for (int i = 0; i < mTeam [selectTeamNo].CharacterObj.Length; i ++) {
						selectTeamCharacter [i] = new CharacterEntity ();
						selectTeamCharacter [i].Clone (mTeam [selectTeamNo].CharacterObj [i]);
				}
				for (int i=0; i<mCharacter.Length; i++) {
						mCharacterList [i].SendMessage ("setMemberIcon", false);
						checkTeamMember (i);

				}

				checkTeamMemberNum ();
				mTeamPositionCtrl.ChangeTeamView ();
		}
	
		/// <summary>
		/// Replaces the selected team's array with fresh clones, so later edits to the working copy
		/// do not reach mTeam until the next commit.
		/// </summary>
		public void setTeamData ()
		{
				mTeam [selectTeamNo].CharacterObj = new CharacterEntity[selectTeamCharacter.Length];
				for (int i = 0; i < selectTeamCharacter.Length; i ++) {
						mTeam [selectTeamNo].CharacterObj [i] = new CharacterEntity ();
						mTeam [selectTeamNo].CharacterObj [i].Clone (selectTeamCharacter [i]);
						if (mTeam [selectTeamNo].CharacterObj [i].tTeamMembersPosition != 8) {
							Debug.Log ("setTeamData;" + mTeam [selectTeamNo].CharacterObj [i].mCharactersId );
						}
				}

				for (int i=0; i<mCharacter.Length; i++) {
						checkTeamMember (i);
				}
		}

		/// <summary>
		/// Matches by mCharactersId among placed members only. A member's frame gets the team copy,
		/// with position and leader state, and the member icon; any other frame gets the plain
		/// character.
		/// </summary>
		private void checkTeamMember (int n)
		{
				bool flg = false;
				for (int i=0; i<selectTeamCharacter.Length; i++) {
						if (selectTeamCharacter [i].tTeamMembersPosition == 8) {
								continue;
						}
						if(mCharacter[n].mCharactersId == selectTeamCharacter [i].mCharactersId){
								
								mCharacterList [n].SendMessage ("initValue", selectTeamCharacter [i]);
								mCharacterList [n].SendMessage ("setMemberIcon", true);
								flg = true;
								break;
						}
				}
				
				if(flg == false){
						mCharacterList [n].SendMessage ("setMemberIcon", false);
						mCharacterList[n].SendMessage("initValue",mCharacter[n]);
				}

		}

		/// <summary>
		/// Stores the home controller; the tutorial checks elsewhere dereference it.
		/// </summary>
		private void setMainCtrl (GameObject obj)
		{
				_mHomeCtrl = obj.GetComponent<Sc03HomeViewCtrl> ();
		}

		private void setChangeCharacter (CharacterEntity _chara)
		{
				changeCharacter = _chara; 
		}

		//ロングタップの処理一部操作禁止
		public bool checkDontWork ()
		{
				if (!GameCtrl.GetInstance()._IsTutorial) {
						return false;
				}
				if (GameCtrl.GetInstance()._IsTutorial)
				{
						//チーム編成受付の時 と チームエディットのメンバー入れ替えの時
						if ( _mHomeCtrl.mTutorialManager.mScene == "teamAddMemberComplete" ||
								 _mHomeCtrl.mTutorialManager.mScene == "teamChangePositionComplete" ||
								_mHomeCtrl.mTutorialManager.mScene == "teamLeaderSelectGirl") {
								return true;
						}
				}
				
				return false;
		}

		//ロングタップの処理一部操作禁止
		public bool checkDontWorkTeamMemberAddTutorial ()
		{
				if (!GameCtrl.GetInstance()._IsTutorial) {
						return false;
				}
				if (GameCtrl.GetInstance()._IsTutorial)
				{
						//チーム編成受付の時 と チームエディットのメンバー入れ替えの時
						if ( _mHomeCtrl.mTutorialManager.mScene == "teamAddMemberComplete" ) {
								return true;
						}
				}
				
				return false;
		}

		/// <summary>
		/// Back press with three levels. While a costume or gun list is open, the first press only
		/// asks it to save and clears callBackFlg, so the next press closes it.
		/// </summary>
		void actionBackBtn ()
		{
				if (checkDontWork ()) {
						return;
				}

				if (callBackFlg) {
						callBackFlg = false;
						if (mWeaponGun != null) {
								mWeaponGun.SendMessage ("SaveGunData");
						} else if (mWwaponCosList != null) {

								if (GameCtrl.GetInstance()._IsTutorial) {
										// While the costume tutorial is at its flick scene, the
										// flag is restored and the press is ignored.
										if ( _mHomeCtrl.mTutorialManager.mScene == "teamCostumeChangeFlick" ) {
												callBackFlg = true;
												return;
										}
										else if ( _mHomeCtrl.mTutorialManager.mScene == "teamCostumeChangeOkBack" ) {
												_mHomeCtrl.mTutorialManager.mScene = "teamCostumeComplete";
												_mHomeCtrl.goOnTutorial();
										}
								}
								mWwaponCosList.SendMessage ("saveCostume");
						}
				} else {
						// Level 2: destroys whichever sub-view exists, checked scenario first,
						// then gun, then costume, and shows the character view again with any
						// changed character.
						if (sceneCount == 2) {
								//1つ戻る
								Debug.Log ("sceneCount" + sceneCount);
								if (mScnarioRoom != null) {
										Destroy (mScnarioRoom);
								} else if (mWeaponGun != null) {
										Destroy (mWeaponGun);
								} else if (mWwaponCosList != null) {
										Destroy (mWwaponCosList);
								}

								mViewChara.SetActive (true);

								if (changeCharacter != null) {
										mViewChara.SendMessage ("setCharacterData", changeCharacter);
								}

								//						チュートリアル
								GameCtrl gameCtrl = GameCtrl.GetInstance ();

								// The home controller is looked up by scene object name if it was
								// never set.
								if (_mHomeCtrl == null) {
										_mHomeCtrl = GameObject.Find ("Sc03Home").GetComponent<Sc03HomeViewCtrl> ();
								}
								if (gameCtrl._IsTutorial) {
										if (_mHomeCtrl.mTutorialManager.mScene == "teamGunChangeOkBack") {
												_mHomeCtrl.mTutorialManager.mScene = "teamGunComplete";
										}
										if (_mHomeCtrl.mTutorialManager.mScene == "teamGunComplete") {
												_mHomeCtrl.goOnTutorialInSeconds (0.200f);
										}
					
										if (_mHomeCtrl.mTutorialManager.mScene == "teamCostumeChangeOkBack") {
												_mHomeCtrl.mTutorialManager.mScene = "teamCostumeComplete";
										}
										if (_mHomeCtrl.mTutorialManager.mScene == "teamCostumeComplete") {
												_mHomeCtrl.goOnTutorialInSeconds (0.200f);
										}
								}
								//						チュートリアル
								sceneCount--;
				
						} else if (sceneCount == 1) {
								if (GameCtrl.GetInstance()._IsTutorial) {
										if (_mHomeCtrl == null) {
												_mHomeCtrl = GameObject.Find ("Sc03Home").GetComponent<Sc03HomeViewCtrl> ();
										}
										if ( _mHomeCtrl.mTutorialManager.mScene == "teamGunComplete" ) {
												return;
										}
										else if ( _mHomeCtrl.mTutorialManager.mScene == "teamCostumeComplete" ) {
												return;
										}
								}
								//2つ戻る
								Debug.Log ("sceneCount" + sceneCount);
				
								//header はじめに戻す
				
								mHeaderObj.SendMessage ("setMenuSprite", sceneName [0]);
								mTeamPosition.SetActive (true);
								haveMember.SetActive (true);
								DragCtrl.SetActive (true);
								FlickCtrl.SetActive (true);
			
								if (changeCharacter != null) {
										TeamChangeFlg = true;
										int position = 8;
										for (int i = 0; i < selectTeamCharacter.Length; i ++) {
												// The change is applied only to a placed slot of the
												// same character.
												if (selectTeamCharacter [i].tCharactersId == changeCharacter.tCharactersId && selectTeamCharacter [i].tTeamMembersPosition != 8) {
														position = selectTeamCharacter [i].tTeamMembersPosition;
														Debug.Log (selectTeamCharacter [i].tTeamMembersPosition.ToString ());
														selectTeamCharacter [i].Clone (changeCharacter);
														// Clone overwrites the position, so the value saved
														// just before is put back.
														selectTeamCharacter [i].tTeamMembersPosition = position;
														break;
												}	
										}
					
										// Commit first, then rebuild, because changeTeamList
										// copies from mTeam.
										setTeamData ();
										changeTeamList ();
					
										changeCharacter = null;
								}
			
								Destroy (mViewChara);
								//							チュートリアル
								GameCtrl gameCtrl = GameCtrl.GetInstance ();
								if (gameCtrl._IsTutorial) {
										if (_mHomeCtrl == null) {
												_mHomeCtrl = GameObject.Find ("Sc03Home").GetComponent<Sc03HomeViewCtrl> ();
										}
										//衣装確定をしてチームトップに戻る
										if (_mHomeCtrl.mTutorialManager.mScene == "teamCostumeBackToTop") {
												_mHomeCtrl.mTutorialManager.mScene = "teamCompleteAlert";
										}
										if (_mHomeCtrl.mTutorialManager.mScene == "teamCompleteAlert") {
												_mHomeCtrl.goOnTutorial ();
										}
								}
								//							チュートリアル
								sceneCount--;
						} else if (sceneCount == 0) {

								if (TeamChangeFlg) {

										string[] inputAlertMass = {"チームの保存", "チームを保存しますか？"};
										string[] alertBtnMass = {"いいえ", "はい"};
										string[] alertBtnFunc = {"CancelTeamList", "SaveTeamList"};
										AlertViewCtrl.Instance.OpenViewTitle (inputAlertMass, gameObject, alertBtnMass, alertBtnFunc, 60, 50, 0.5f);

										// ゲームコントローラー取得
										GameCtrl gameCtrl = GameCtrl.GetInstance ();
										//						チュートリアルスタート
										if (gameCtrl._IsTutorial) {
												if (_mHomeCtrl == null) {
														_mHomeCtrl = GameObject.Find ("Sc03Home").GetComponent<Sc03HomeViewCtrl> ();
												}
												Debug.Log ("Scene :" + _mHomeCtrl.mTutorialManager.mScene);
												// クリック促進が終わって終了確認に入る
												if (_mHomeCtrl.mTutorialManager.mScene == "teamCompleteGetMenu") {
														_mHomeCtrl.mTutorialManager.mScene = "teamRemoveMemberComplete";
												}
												// キャラクターの交代チュートリアルが終わって終了確認に入る
												if (_mHomeCtrl.mTutorialManager.mScene == "teamRemoveMemberComplete") {
														_mHomeCtrl.goOnTutorialInSeconds (0.3f);
												}

												// フッター初期位置への移動終わって終了確認に入る
												if (_mHomeCtrl.mTutorialManager.mScene == "teamEditCompleteMoveHome") {
														_mHomeCtrl.mTutorialManager.mScene = "teamEditCompleteMoveHomeCancel";
												}
												// フッター初期位置への移動終わって終了確認に入る
												if (_mHomeCtrl.mTutorialManager.mScene == "teamEditCompleteMoveHomeCancel") {
														_mHomeCtrl.goOnTutorialInSeconds (0.3f);
												}
												
												
										}
										//						チュートリアルエンド
										
								} else {
										CancelTeamList ();
								}
						}
				}
		}


		/// <summary>
		/// Tap on a team slot. No buttons appear when fewer than 2 own members remain or the
		/// character is a helper.
		/// </summary>
		void actionViewBtnRemove (GameObject obj)
		{
		checkTeamMemberNum ();
		if (teamMemberCount < 2 || TapCharacter.tTeamMembersIsHelper == 1) {

			return;
		}
		
				// Remove sits 0.5 right and 2 up from the slot, Leader 1 unit left of it, both at
				// z = -4.
				Vector3 position = obj.transform.position + new Vector3(0.5f,2,0);
				RemoveBtn.transform.position = new Vector3 (position.x,position.y, -4);
				LeaderBtn.transform.position = new Vector3 (position.x - 1 ,position.y, -4);
		

				// A different slot shows the buttons and records its position; the same slot
				// toggles them.
				if (TapCharacter.tTeamMembersPosition != viewRemoveBtnPosition) {

						// チーム編成受付の時はキャラアイコンをタップできないようにする
						if ( _mHomeCtrl.mTutorialManager != null &&
						    ( _mHomeCtrl.mTutorialManager.mScene == "teamLeaderSelectGirl" ||
						      _mHomeCtrl.mTutorialManager.mScene == "teamRemoveMemberSelectGirl" ) ) {
								Debug.Log ("DO NOTHING!");
						}
						else if (checkDontWork ()) {
								return;
						}
			
						RemoveBtn.SetActive (true);
						LeaderBtn.SetActive (true);

						viewRemoveBtnPosition = TapCharacter.tTeamMembersPosition;
						AlertViewCtrl.Instance.closeTutorial ();
						GameCtrl gameCtrl = GameCtrl.GetInstance ();
						if (gameCtrl._IsTutorial) {
								if ( _mHomeCtrl.mTutorialManager.mScene == "teamLeaderIcon" ) {
										//チーム編成受付の２番目
										_mHomeCtrl.goOnTutorial();
								}
								if ( _mHomeCtrl.mTutorialManager.mScene == "teamRemoveMemberIcon" ) {
										//チーム編成受付の２番目
										_mHomeCtrl.goOnTutorial();
								}
						}

				} else {
						if (RemoveBtn.activeInHierarchy == false) {
								RemoveBtn.SetActive (true);
								LeaderBtn.SetActive (true);
						} else {
								RemoveBtn.SetActive (false);
								LeaderBtn.SetActive (false);
						}
				}
		
		}
	
		/// <summary>
		/// Marks the selected team as the player's main team. SaveCoroutine is started before the
		/// request, so it is already waiting when SaveUserData clears the flag.
		/// </summary>
		void SaveTeamList ()
		{
				PlayerEntity player = GameCtrl.GetInstance ().getPlayer ();
				player.mainTeamId = mTeam [selectTeamNo].teamNo;

		Debug.LogWarning(player.stamina.ToString ());
		
				saveTeamFlg = true;
				StartCoroutine (SaveCoroutine ());
				SingletonMonoBehaviour<BGApi_team>.Instance.TeamEditUpdate (mTeam, player, SaveUserData);
				AlertViewCtrl.Instance.OpenNetWorkWindw ();
		}

		/// <summary>
		/// Waits for the server callback, reloads player data, and only then publishes mTeam to the
		/// game manager, closes the loading window and returns home.
		/// </summary>
		IEnumerator SaveCoroutine ()
		{

				GameCtrl.GetInstance ().startSmallLoading ();
				while (saveTeamFlg) {
						yield return null;
				}
				yield return StartCoroutine (GameCtrl.GetInstance ().setPlayerData ());
				GameCtrl.GetInstance ()._GameMgr._Teams = mTeam;

				GameCtrl.GetInstance ().stopSmallLoading ();
				AlertViewCtrl.Instance.CloseWindow ();

				if (_mHomeCtrl != null) {
						_mHomeCtrl.menuUiFadeIn ();
						_mHomeCtrl.actionBtnMenuHome (this.gameObject);
				}
		}

		/// <summary>
		/// Returns home and replaces the game manager's teams with clones of the backup, so the
		/// working edits are dropped.
		/// </summary>
		void CancelTeamList ()
		{
		
		
				if (_mHomeCtrl != null) {
						_mHomeCtrl.menuUiFadeIn ();
						_mHomeCtrl.actionBtnMenuHome (this.gameObject);
				}
		
				GameCtrl.GetInstance ()._GameMgr._Teams = new TeamList[backUpTeamList.Length];
				for (int i = 0; i < backUpTeamList.Length; i ++) {
						GameCtrl.GetInstance ()._GameMgr._Teams [i] = new TeamList ();
						GameCtrl.GetInstance ()._GameMgr._Teams [i].clone (backUpTeamList [i]);
				}
		}

		/// <summary>
		/// The response dictionary is not read; the callback only releases SaveCoroutine.
		/// </summary>
		void SaveUserData (IDictionary idic)
		{
				saveTeamFlg = false;
		}

		/// <summary>
		/// Returns the live frame array, not a copy; entries stay unset until
		/// onCompleteAssetBundleDownload runs.
		/// </summary>
		public GameObject[] getTeamEditCharaFrameObjects () {
				return mCharacterList;
		}
}
