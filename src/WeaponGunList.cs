/*
 * Lets the player change a character's gun. setCharacterData must run first: it filters the owned
 * guns down to the character's gun type and sets up nine reusable icon slots, and setGunList then
 * shows one page of nine in a 3-by-3 grid. The top and bottom actions page with wraparound, and
 * actionBtnSelect equips a gun on the in-memory character. SaveGunData stores that choice locally
 * and on the server before the parent is told to switch character and go back. priceList is a
 * separate five-slot list whose members get numbers on their icons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponGunList : MonoBehaviour
{
		private GunEntity[] haveGun;
		private int page = 0;
		public GameObject gunIconObj;
		public GameObject gunGroup;
		public GameObject btnBottom;
		public GameObject btnTop;
		public GameObject[] gunObjs;
		public GunIconView[] gunIconsView;
		public TextMesh gunHavNum;
		private GunEntity[] TypeCharacterGun;
		private GameObject tapObj;
		private int getMoney;
		private CharacterEntity mChara;
		public SetGunData _gunData;
		public GunEntity[] priceList = new GunEntity[5];
		private GunEntity selectGun;

		private void setCharacterData (CharacterEntity chara)
		{
				mChara = chara;
				_gunData.setGuneView (mChara.gunEntity);
				DataCtrl dataCrl = new DataCtrl ();
				haveGun = dataCrl.getTGunsList ("");
				// Matches are counted first so the array can be sized exactly; a second pass then
				// fills it in the same order.
				int typeGunCount = 0;

				for (int i = 0; i < haveGun.Length; i++) {
						if (haveGun [i].mGunsTypes == mChara.mCharactersMGunTypesId) {
								typeGunCount++;
						}
				}
				TypeCharacterGun = new GunEntity[typeGunCount];
				typeGunCount = 0;
				for (int i = 0; i < haveGun.Length; i++) {
						if (haveGun [i].mGunsTypes == mChara.mCharactersMGunTypesId) {
								TypeCharacterGun [typeGunCount] = haveGun [i];
								typeGunCount++;
						}
				}


				gunObjs = new GameObject[9];
				gunIconsView = new GunIconView[9];
				// A page holds nine guns, so with fewer than nine the paging buttons are hidden.
				if (TypeCharacterGun.Length < 9) {
						btnBottom.SetActive (false);
						btnTop.SetActive (false);
				}
				PlayerEntity playerEntity = GameCtrl.GetInstance ().getPlayer ();
				gunHavNum.text = haveGun.Length + "/" + playerEntity.gunBoxMax;

				setGunList ();
		}

		private void actionBtnTop ()
		{
				if ((--page) < 0) {
						// Wraps to the last page: 20 guns give 19 / 9 = 2.11, which is cast to
						// page 2.
						int endPage = (int)((float)(TypeCharacterGun.Length - 1) / 9.0f);
						page = endPage;
				}
				setGunList ();
		}

		private void actionBtnSelect (GunEntity gun)
		{
				// Picking the equipped gun again changes nothing, and selectGun stays unset if no
				// other gun was picked.
				if (gun.tGunsId == mChara.gunEntity.tGunsId) {
						Debug.Log ("gun.tGunsId:" + gun.tGunsId + " mChara.gunEntity.tGunsId: " + mChara.gunEntity.tGunsId);
						return;
				}
				selectGun = gun;
				mChara.gunEntity = gun;
				_gunData.setGuneView (gun);
				// Only the visible slots are refreshed, and the loop stops at the first slot past
				// the end of the list.
				for (int i = 0; i < gunObjs.Length; i++) {
						if ((i + (page * gunObjs.Length)) > (TypeCharacterGun.Length - 1))
								break;
						if (mChara.gunEntity.tGunsId == TypeCharacterGun [i + (page * gunObjs.Length)].tGunsId) {
								gunIconsView [i].weaponObj (true);
						} else {
								gunIconsView [i].weaponObj (false);
						}
				}
		}

		private void sortSelectGunDate ()
		{
				bool isb = false;
				// Moves later non-null entries forward into null slots, so the entries stay packed
				// at the front.
				for (int i = 0; i < priceList.Length; i++) {
						if (priceList [i] == null) {
								for (int j=i+1; j<priceList.Length; j++) {
										if (priceList [j] != null) {
												priceList [i] = priceList [j];
												priceList [j] = null;
												isb = true;
												break;
										}
								}
								if (isb == false) {
										break;
								}
						}
				}
		}

		/// <summary>
		/// Returns the priceList index of the entry with the same tGunsId, or -1 if there is none.
		/// </summary>
		private int checkGunDate (GunEntity gun)
		{
				int i = -1;
				for (int j=0; j<priceList.Length; j++) {
						if (priceList [j] != null) {
								if (priceList [j].tGunsId == gun.tGunsId) {
										i = j;
										break;
								}
						}
				}
				return i;	
		}

		private void actionBtnBottom ()
		{
				int endPage = (int)((float)(TypeCharacterGun.Length - 1) / (float)gunObjs.Length);
				if ((++page) > endPage) {
						page = 0;
				}
				setGunList ();
		}

		private void removeGunList ()
		{
				for (int i=0; i<gunObjs.Length; i++) {
						if (gunObjs [i] != null) {
								gunObjs [i].SetActive (false);
						}
				}
		}

		private void SaveGunData ()
		{
				// A changed gun is written to the local database and sent to the server. The
				// network window stays up until SaveGunDataComplete closes it. With no change, the
				// view just goes back.
				if (selectGun != null) {
						CharacterEntity[] t = new CharacterEntity[1];

						t [0] = mChara;
						mChara.gunEntity = selectGun;
						SingletonMonoBehaviour<DatabaseThread>.Instance.CharacterUpdate (t);

						SingletonMonoBehaviour<BGApi_character>.Instance.CharacterUpdate (t, SaveGunDataComplete);
						AlertViewCtrl.Instance.OpenNetWorkWindw ();
				} else {
						this.gameObject.transform.parent.SendMessage ("actionBackBtn");
				}
		}

		private void SaveGunDataComplete (System.Collections.IDictionary idc)
		{
				AlertViewCtrl.Instance.CloseWindow ();
				// The parent gets the updated character before it is told to go back.
				this.gameObject.transform.parent.SendMessage ("setChangeCharacter", mChara);
				this.gameObject.transform.parent.SendMessage ("actionBackBtn");


		}

		private void setSelectIcon ()
		{
				for (int i=0; i<9; i++) {
						if (gunObjs [i] != null) {
								if ((i + (page * 9)) >= TypeCharacterGun.Length) {
										continue;
								}
								int priceNum = checkGunDate (TypeCharacterGun [i + (page * 9)]);
								if (priceNum == -1) {
										gunIconsView [i].cancelObj ();
								} else {
										gunIconsView [i].selectObj ();
										// The number shown is one-based, so an entry in
										// priceList[2] shows 3.
										gunIconsView [i].selectObjNum (priceNum + 1);
								}
						}
				}
		}

		private void setGunList ()
		{
				for (int i=0; i<gunObjs.Length; i++) {
						if (i >= gunObjs.Length)
								break;

						// On the last page, slots past the end of the list are hidden but kept for
						// reuse.
						if ((i + (page * gunObjs.Length)) >= TypeCharacterGun.Length) {
								if (gunObjs [i] != null) {
										gunObjs [i].SetActive (false);
								}
								continue;
						}
						// Icons are created lazily and kept. Their positions form three columns at
						// x -5.5, -3.3 and -1.1 and three rows at y 2.2, 0 and -2.2.
						if (gunObjs [i] == null) {
								gunObjs [i] = Instantiate (gunIconObj)as GameObject;
								gunObjs [i].transform.parent = gunGroup.transform;
								gunObjs [i].transform.localPosition = new Vector3 (-5.5f + (i % 3) * 2.2f, 2.2f - (i / 3) * 2.2f, 0);		
								gunIconsView [i] = gunObjs [i].GetComponent<GunIconView> ();
						}
						if (!gunObjs [i].activeInHierarchy) {
								gunObjs [i].SetActive (true);
						}
						gunIconsView [i].gun.sprite = null;
						gunIconsView [i].setGun (TypeCharacterGun [i + (page * gunObjs.Length)]);
						if (mChara.gunEntity.tGunsId == TypeCharacterGun [i + (page * gunObjs.Length)].tGunsId) {
								gunIconsView [i].weaponObj (true);
						}				
				}
				setSelectIcon ();
				// Runs after the icons get their new guns, so sprites that are no longer shown can
				// be unloaded.
				Resources.UnloadUnusedAssets ();


		}
}
