/*
 * Drives the friend screen by fetching either the friend list or the pending request list from the
 * friend API, waiting for the matching costume asset bundles, then building one button per entry
 * stacked vertically inside FRIEND_LIST_BOX. Coroutines poll bool flags that API callbacks and
 * completeAssetBundleDownload set, so each fetch only finishes once its callback has arrived. Tab
 * handlers switch mFriendMenu between list, invite and approval, destroying the current buttons
 * through clearMBtnFriend before building new ones. Delete and accept send updates to the API and
 * open an alert whose OK item names a reload method for the matching list. A long tap downloads a
 * character's gun bundle and shows a TeamCharacterView, which actionBtnBack hides again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendListMenuCtrl : MonoBehaviour
{
    /// <summary>
    /// Set in init by looking up the object named "Sc03Home"; moveHome relies on it, so init must
    /// run before the back button can return home.
    /// </summary>
    public Sc03HomeViewCtrl _sc03HomeViewCtrl;

    public GameObject[] _fadeInRight;
    public GameObject[] _fadeInLeft;
    public GameObject _BtnFriend;
    public GameObject _FriendInvite;
    public GameObject mFriendInvite;
    public GameObject FRIEND_LIST_BOX;
    /// <summary>
    /// Buttons currently on screen; each build replaces the array and clearMBtnFriend destroys its
    /// contents.
    /// </summary>
    private GameObject[] mBtnFriend;
    public GameObject _FriendDetail;
    /// <summary>
    /// Detail popup created by _actionBtnFriend and destroyed by actionBtnClose.
    /// </summary>
    private GameObject mFriendDetail;
    public GameObject _Daialog;
    public GameObject ViewCharacter;

    public GameObject FriendViewObj;

    private DataCtrl mDataCtrl;
    private PlayerEntity[] mFriendList;
    /// <summary>
    /// Set by actionBtnNG just before the remove confirmation dialog opens.
    /// </summary>
    private PlayerEntity mSelectFriend;

    public FriendEntity[] mFriendEntityList;

    /// <summary>
    /// Set by the setFriendsList callback; while it is true loadFriendList skips the API and only
    /// replays the fade-in. reloadList clears it to force a new fetch.
    /// </summary>
    private bool isFriendListLoaded;
    /// <summary>
    /// Set by setFriendRequestList; getFriendRequestList resets it to false itself before every
    /// fetch.
    /// </summary>
    private bool isFriendRequestListLoaded;

    /// <summary>
    /// Current tab; each actionBtnTab handler returns early when already on its own tab, and
    /// createFriendBtn passes it to every row.
    /// </summary>
    public FRIEND_MENU mFriendMenu;
    public GameObject mFriendListCount;
    public FriendMenuTabCtrl _friendMenuTabCtrl;
    /// <summary>
    /// True while the long-tap character view is open; actionBtnBack uses it to choose between
    /// closing that view and leaving for home.
    /// </summary>
    private bool viewFlg = false;

    public GameObject FriendCharacterView;
    public TeamCharacterView mFrindView;

    /// <summary>
    /// Download handshake: cleared before checkAndDownload and set by completeAssetBundleDownload,
    /// which ResourcesManager receives by name. The gun wait and both costume waits share it.
    /// </summary>
    private bool FriendListDownload;

    public GameObject FRIEND_LIST_CONTAINER;
    public GameObject mFriendListContainer;

    /// <summary>
    /// Size of the last loaded list; zero makes the builders show the empty alert instead of
    /// buttons.
    /// </summary>
    private int mListCount = 4;



    /// <summary>
    /// setFriendsList appends to this list without clearing it, so reloadList empties it before
    /// each new fetch.
    /// </summary>
    private List<FriendEntity> friendsArray = new List<FriendEntity>();
    private List<FriendEntity> friendsRequestArray = new List<FriendEntity>();
    /// <summary>
    /// Row i is placed at START_POSITION moved down by BTN_HEIGHT * i, e.g. row 2 at y = 1.6 - 5.2
    /// = -3.6.
    /// </summary>
    private Vector3 START_POSITION = new Vector3(-2.8f, 1.6f, 0f);
    private float BTN_HEIGHT = 2.6f;


    /// <summary>
    /// Creates the DataCtrl that createFriendInvite reads and refreshes the tab display for the
    /// initial mFriendMenu.
    /// </summary>
    void Start()
    {
        mDataCtrl = new DataCtrl();
        _friendMenuTabCtrl.change();
    }

    /// <summary>
    /// Hides the home menu UI and sets the background to BackGroundSprite[4]; moveHome reverses the
    /// fade.
    /// </summary>
    public void init()
    {
        _sc03HomeViewCtrl = GameObject.Find("Sc03Home").GetComponent<Sc03HomeViewCtrl>();

        _sc03HomeViewCtrl.menuUiFadeOut();

        GameCtrl.GetInstance().setBgSprite(_sc03HomeViewCtrl.BackGroundSprite[4]);
    }

    public void startWithList()
    {
        loadFriendList();
    }


    /// <summary>
    /// Entry point used by FriendMenuCtrl: true loads friends, false loads pending requests.
    /// </summary>
    public void selectList(bool pIsFriendList)
    {
        if (pIsFriendList)
        {
            loadFriendList();
        }
        else
        {
            loadFriendRequestList();
        }
    }

    /// <summary>
    /// Friends are fetched only once; later calls just replay the slide-in animation over the
    /// buttons already built.
    /// </summary>
    private void loadFriendList()
    {
        if (!isFriendListLoaded)
        {
            StartCoroutine(this.getFriendList());
        }
        else
        {
            Debug.Log("ALREADY LOADED");
            fadeInView();
        }

    }

    /// <summary>
    /// Always refetches, since getFriendRequestList resets its loaded flag before calling the API.
    /// </summary>
    private void loadFriendRequestList()
    {
        StartCoroutine(this.getFriendRequestList());
    }

    /// <summary>
    /// Long-tap handler on a friend row: reads the row's character, shows the loading indicator and
    /// starts GunDownload, which stops that indicator.
    /// </summary>
    public void actionBtnPlusOneLongTap(GameObject pObject)
    {
        Debug.Log("LONG TAPPED");
        // The tapped object must carry a FriendIcon.
        CharacterEntity mSelectPlusCharacter = pObject.GetComponent<FriendIcon>().getCharacter();
        Debug.Log("mSelectPlusCharacter =" + mSelectPlusCharacter.mCharactersName
                                + "\nID: " + mSelectPlusCharacter.mCharactersId
                                + "\nLEVEL:  " + mSelectPlusCharacter.tCharactersLevel
                                + "\nmGunId:" + mSelectPlusCharacter.gunEntity.mGunsId
                                + "\ntGunLevel:" + mSelectPlusCharacter.gunEntity.tGunsLevel
                                + "\nmCosId: " + mSelectPlusCharacter.costumeEntity.mCostumesId
                                + "\ntCostumesLevel: " + mSelectPlusCharacter.costumeEntity.tCostumesLevel
                                + "\n");

        GameCtrl.GetInstance().startSmallLoading();

        StartCoroutine(GunDownload(mSelectPlusCharacter));

    }


    /// <summary>
    /// 引数のキャラクターを表示
    /// </summary>
    private IEnumerator GunDownload(CharacterEntity ViewFriend)
    {
        //assetbundleDL Start
        FriendListDownload = false;
        // The list holds only the character's gun id, requested under the "Guns" category.
        List<int> costumeIdList = new List<int>();
        costumeIdList.Add(ViewFriend.gunEntity.mGunsId);
        GameCtrl.GetInstance().GetComponent<ResourcesManager>().checkAndDownload("Guns", costumeIdList, this.gameObject, "completeAssetBundleDownload");

        // Polls once per frame until completeAssetBundleDownload sets the flag.
        while (!this.FriendListDownload)
        {
            yield return null;
        }

        GameCtrl.GetInstance().stopSmallLoading();

        // The character view is instantiated on the first long tap and reused on later ones by
        // reactivating it.
        if (this.FriendCharacterView == null)                                                   //フレンドビュー Null
        {
            this.FriendCharacterView = Instantiate(this.ViewCharacter) as GameObject;
            this.FriendCharacterView.transform.parent = this.transform;
            this.mFrindView = this.FriendCharacterView.GetComponent<TeamCharacterView>();
        }
        else
        {
            this.FriendCharacterView.SetActive(true);
        }

        //キャラクター表示
        mFrindView.setCharacterData(ViewFriend);
        this.mFrindView.RemoveBtn();

        // Hiding the list and setting viewFlg lets actionBtnBack restore the list instead of
        // leaving the screen.
        this.FriendViewObj.SetActive(false);
        this.viewFlg = true;
    }


    /// <summary>
    /// Sends a single-record removal holding the friend's id and last-helped time; showDeleteResult
    /// runs when the API replies.
    /// </summary>
    public void deleteFriend(FriendEntity pFriend)
    {
        List<TFriendLists> deleteFriendArray = new List<TFriendLists>();

        TFriendLists friendRecord = new TFriendLists();
        friendRecord.mUsersId = pFriend.id;
        friendRecord.lastTimeHelped = pFriend.tLastTimeHelped;
        Debug.Log("friendRecord:" + pFriend.id);

        deleteFriendArray.Add(friendRecord);

        SingletonMonoBehaviour<BGApi_friend>.Instance.FriendListRemove(deleteFriendArray, showDeleteResult);

    }


    /// <summary>
    /// The alert's single OK item names reloadList, which rebuilds the friend list from a fresh
    /// fetch.
    /// </summary>
    private void showDeleteResult(System.Collections.IDictionary iDict)
    {
        Debug.Log("Delete completed!");
        string[] alertMessage = { "フレンドを解除しました" };
        string[] alertItems = { "OK" };
        string[] alertMethod = { "reloadList" };
        AlertViewCtrl.Instance.OpenView(alertMessage, gameObject, alertItems, alertMethod, 60, 50, 1.5f, -16f);
    }

    /// <summary>
    /// Clears the buttons, the cached entries and the loaded flag so that loadFriendList fetches
    /// again instead of only fading in; the list must be emptied because setFriendsList appends.
    /// </summary>
    private void reloadList()
    {
        this.clearMBtnFriend();
        this.friendsArray.Clear();
        this.isFriendListLoaded = false;
        this.loadFriendList();
    }

    /// <summary>
    /// friendsRequestArray is not cleared here because setFriendRequestList replaces it on every
    /// reply.
    /// </summary>
    private void reloadRequestList()
    {
        this.clearMBtnFriend();
        this.isFriendRequestListLoaded = false;
        this.loadFriendRequestList();
    }

    /// <summary>
    /// Sends the whole friend list back to the API: every cached friend with its last-helped time
    /// plus the new one, e.g. 3 cached friends give 4 records.
    /// </summary>
    public void addFriend(FriendEntity pFriend)
    {
        List<TFriendLists> updateFriendArray = new List<TFriendLists>();
        for (int i = 0; i < friendsArray.Count; i++)
        {
            FriendEntity friendEntity = friendsArray[i];
            TFriendLists friendRecord = new TFriendLists();
            friendRecord.mUsersId = friendEntity.id;
            friendRecord.lastTimeHelped = friendEntity.tLastTimeHelped;

            updateFriendArray.Add(friendRecord);
        }

        // The new record sets only mUsersId, so lastTimeHelped keeps its default value.
        TFriendLists friendRecord2 = new TFriendLists();
        friendRecord2.mUsersId = pFriend.id;
        updateFriendArray.Add(friendRecord2);

        TFriendLists[] updatedFriendsArray = updateFriendArray.ToArray();

        for (int i = 0; i < updatedFriendsArray.Length; i++)
        {
            Debug.Log("updatedFriendArray[" + i + "] id is " + updatedFriendsArray[i].mUsersId);
        }

        SingletonMonoBehaviour<BGApi_friend>.Instance.FriendListUpdate(updatedFriendsArray, showAddResult);

    }

    /// <summary>
    /// The alert's OK item names reloadRequestList, which refetches the request list.
    /// </summary>
    private void showAddResult(System.Collections.IDictionary iDict)
    {
        Debug.Log("Delete completed!");
        string[] alertMessage = { "リクエストを承認しました" };
        string[] alertItems = { "OK" };
        string[] alertMethod = { "reloadRequestList" };
        AlertViewCtrl.Instance.OpenView(alertMessage, gameObject, alertItems, alertMethod, 60, 50, 1.5f, -16f);
        Debug.Log("ADDING SUCCEED!");
    }

    private void showRefuseResult()
    {
        Debug.Log("Refuse completed!");
        string[] alertMessage = { "リクエストを拒否しました" };
        string[] alertItems = { "OK" };
        string[] alertMethod = { "reloadRequestList" };
        AlertViewCtrl.Instance.OpenView(alertMessage, gameObject, alertItems, alertMethod, 60, 50, 1.5f, -16f);
    }

    /// <summary>
    /// Shows the refusal alert, whose OK item refetches the request list.
    /// </summary>
    public void refuseFriend(FriendEntity pFriend)
    {
        Debug.Log("REFUSE START");

        showRefuseResult();
    }

    /// <summary>
    /// Lays buttons out in two columns: x = 5.5 * (i % 2) - 3.7 and y = 2 * ((3 - i) / 2) - 0.5
    /// with integer division, so i = 0..3 land at (-3.7, 1.5), (1.8, 1.5), (-3.7, -0.5), (1.8,
    /// -0.5).
    /// </summary>
    private void showFriendList()
    {

        // With no entries the empty alert is shown and no buttons are built.
        if (mListCount == 0)
        {
            noFriendAlert(string.Empty);
            return;
        }

        mBtnFriend = new GameObject[friendsArray.Count];

        for (int i = 0; i < friendsArray.Count; i++)
        {
            mBtnFriend[i] = Instantiate(_BtnFriend) as GameObject;
            mBtnFriend[i].name = _BtnFriend.name;
            mBtnFriend[i].transform.parent = FRIEND_LIST_BOX.transform;
            int row = i % 2;
            int col = (3 - i) / 2;
            mBtnFriend[i].transform.localPosition = new Vector3(5.5f * row - 3.7f, 2 * col - .5f, -1f);
            mBtnFriend[i].GetComponent<FriendBtnCtrl>().initValue(this.gameObject, friendsArray[i]);
            mBtnFriend[i].GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
        }
    }

    /// <summary>
    /// An empty argument selects the default no-friends text; the count label is set to 0 over
    /// friendBoxMax, and the alert passes null for method names.
    /// </summary>
    private void noFriendAlert(string pString = "")
    {
        if (pString == string.Empty)
        {
            pString = "現在、フレンドはいません。";
        }

        int maxFriendCount = GameCtrl.GetInstance().getPlayer().friendBoxMax;

        mFriendListCount.GetComponent<TextMesh>().text = (0) + "/" + maxFriendCount;
        string[] alertMessage = { pString };
        string[] alertItems = { "OK" };
        AlertViewCtrl.Instance.OpenView(alertMessage, gameObject, alertItems, null, 60, 50, 1.5f, -16f);
    }


    /// <summary>
    /// Requests the friend list, shows the loader and waits for setFriendsList, then downloads the
    /// costume bundles before building buttons and the count label.
    /// </summary>
    private IEnumerator getFriendList()
    {
        SingletonMonoBehaviour<BGApi_friend>.Instance.getFriendListLeader(setFriendsList);
        GameCtrl.GetInstance().startSmallLoading();
        while (!isFriendListLoaded)
        {
            yield return null;
        }

		// The download is skipped for an empty list, because no completion callback would
		// otherwise arrive to end the wait below.
		if( friendsArray.Count > 0 ){
			//assetbundleDL Start
			FriendListDownload = false;
			List<int> costumeIdList = new List<int>();
			for(int i = 0 ; i < friendsArray.Count ; i++){
				costumeIdList.Add(friendsArray[i].mCostumesId);
			}
			GameCtrl.GetInstance().GetComponent<ResourcesManager>().checkAndDownload("Costumes" , costumeIdList , this.gameObject , "completeAssetBundleDownload" );

            while (!this.FriendListDownload)
            {
                yield return null;
            }
		}

        GameCtrl.GetInstance().stopSmallLoading();

        int friendBoxMax = GameCtrl.GetInstance().getPlayer().friendBoxMax;

        mListCount = friendsArray.Count;

        if (mListCount == 0)
        {
            noFriendAlert(string.Empty);
            yield break;
        }

        mBtnFriend = new GameObject[friendsArray.Count];

        mBtnFriend = this.createFriendBtn(friendsArray);

        // Shows the count over the box limit, e.g. "12/50".
        mFriendListCount.GetComponent<TextMesh>().text = mListCount + "/" + friendBoxMax;
        yield return null;
    }



    /// <summary>
    /// Waits until the friend list has loaded, then switches to the invite tab.
    /// </summary>
    public void viewFriendInvite()
    {
        StartCoroutine(this.dilayFriendInvite());
    }

    private IEnumerator dilayFriendInvite()
    {
        while (!isFriendListLoaded)
        {
            yield return null;
        }

        actionBtnTabInvite();
    }

    /// <summary>
    /// Named in every checkAndDownload call; releases whichever wait loop is currently polling
    /// FriendListDownload.
    /// </summary>
    private void completeAssetBundleDownload()
    {
        FriendListDownload = true;
    }

    /// <summary>
    /// Same sequence as getFriendList for pending requests, except that the loaded flag is reset
    /// first and no count label is written.
    /// </summary>
    private IEnumerator getFriendRequestList()
    {
        GameCtrl.GetInstance().startSmallLoading();
        this.isFriendRequestListLoaded = false;
        SingletonMonoBehaviour<BGApi_friend>.Instance.getFriendRequest(setFriendRequestList);

        while (!isFriendRequestListLoaded)
        {
            yield return null;
        }

        if (friendsRequestArray.Count > 0)
        {
			//assetbundleDL Start
			FriendListDownload = false;
			List<int> costumeIdList = new List<int>();
			for(int i = 0 ; i < friendsRequestArray.Count ; i++){
				costumeIdList.Add(friendsRequestArray[i].mCostumesId);
			}
			GameCtrl.GetInstance().GetComponent<ResourcesManager>().checkAndDownload("Costumes" , costumeIdList , this.gameObject , "completeAssetBundleDownload" );

            while (!this.FriendListDownload)
            {
                yield return null;
            }
		}

        GameCtrl.GetInstance().stopSmallLoading();

        mListCount = friendsRequestArray.Count;

        if (mListCount == 0)
        {
            // A request-specific message is passed, so noFriendAlert's default text is not used;
            // the count label still reads 0 over the limit.
            noFriendAlert("現在、リクエストはありません。");
            yield break;
        }

        mBtnFriend = new GameObject[friendsRequestArray.Count];

        mBtnFriend = this.createFriendBtn(friendsRequestArray);
        yield return null;
    }

    /// <summary>
    /// Builds one row per entry, routes touch and long-tap events to this object, sets each row's
    /// buttons for the current tab, and sizes the scroll range to BTN_HEIGHT * count, e.g. 5 rows
    /// give 13.
    /// </summary>
    private GameObject[] createFriendBtn(List<FriendEntity> pFriendArray)
    {
        GameObject[] result = new GameObject[pFriendArray.Count];

        for (int i = 0; i < pFriendArray.Count; i++)
        {
            Vector3 pos = START_POSITION;
            pos.y -= BTN_HEIGHT * i;

            result[i] = Instantiate(this._BtnFriend, pos, this._BtnFriend.transform.rotation) as GameObject;
            result[i].name = "BtnFriend";

            // Assigning transform.parent keeps the world position, so the row stays at its
            // computed height; only the local z is then forced to -1.
            result[i].transform.parent = FRIEND_LIST_BOX.transform;

            result[i].transform.localPosition = new Vector3(result[i].transform.transform.localPosition.x,
                                                            result[i].transform.transform.localPosition.y,
                                                            -1f);

            result[i].GetComponent<FriendIcon>().initValue(pFriendArray[i]);
            result[i].GetComponent<BtnFriendManagement>().setButtons(this.mFriendMenu);
            result[i].GetComponent<BtnFriendManagement>().setRecvObjectButtons(result[i]);
            result[i].GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;

            LongTapCtrl ltc = result[i].GetComponent<LongTapCtrl>();
            ltc._RecvObject = this.gameObject;
            // LongTapCtrl calls this method name on this object.
            ltc._RecvMethod = "BtnPlusOneLongTap";
            ltc.enabled = true;
        }

        FRIEND_LIST_BOX.GetComponent<BtnScrollCtrl>().setMaxRange(BTN_HEIGHT * pFriendArray.Count);

        return result;
    }

    /// <summary>
    /// List.Remove drops only the first entry that compares equal.
    /// </summary>
    public void RemoveFriendRequest(FriendEntity removeFriend)
    {
        friendsRequestArray.Remove(removeFriend);
    }

    /// <summary>
    /// Replaces the request list on each reply; removing before adding means entries that compare
    /// equal collapse to one, placed where its last occurrence appears.
    /// </summary>
    private void setFriendRequestList(System.Collections.IList iList)
    {
        Debug.Log("setFriendRequestList called");
        friendsRequestArray = new List<FriendEntity>();
        List<FriendEntity> tempArray = BaseEntity.convertJsonToData<FriendEntity>(iList);

        for (int i = 0; i < tempArray.Count; i++)
        {
            friendsRequestArray.Remove(tempArray[i]);
            friendsRequestArray.Add(tempArray[i]);
            Debug.Log("FriendRequestArray[" + i + "]" + tempArray[i].id
                                            + " and name " + tempArray[i].name
                                            + "mCharacters:" + tempArray[i].mCharaId
                                            + "mCostumes:" + tempArray[i].mCostumesId
                     );
        }

        this.isFriendRequestListLoaded = true;
    }

    /// <summary>
    /// Appends to the cached list without clearing it, then releases getFriendList's wait loop.
    /// </summary>
    public void setFriendsList(System.Collections.IList iList)
    {
        List<FriendEntity> tempArray = BaseEntity.convertJsonToData<FriendEntity>(iList);
        for (int i = 0; i < tempArray.Count; i++)
        {
            friendsArray.Add(tempArray[i]);
        }

        isFriendListLoaded = true;
    }

    /// <summary>
    /// Edits only the cached list; the buttons on screen are not rebuilt.
    /// </summary>
    public void removeFriendsList(FriendEntity mFriend)
    {
        friendsArray.Remove(mFriend);
    }

    public void addFriendsList(FriendEntity mFriend)
    {
        friendsArray.Add(mFriend);
    }

    public void setMainCtrl(GameObject pObj)
    {
    }

    /// <summary>
    /// Switches to the list tab: destroys the current rows, hides the invite panel and rebuilds
    /// rows from the cached friends.
    /// </summary>
    public void actionBtnTabList()
    {

        if (mFriendMenu == FRIEND_MENU.LIST)
        {
            return;
        }

        this.clearMBtnFriend();

        if (this.mFriendInvite != null)
        {
            this.mFriendInvite.SetActive(false);
        }

        FRIEND_LIST_BOX.SetActive(true);
        this.mFriendMenu = FRIEND_MENU.LIST;
        this._friendMenuTabCtrl.change();

        if (friendsArray == null)
        {
            this.loadFriendList();
        }
        else
        {
            mBtnFriend = new GameObject[friendsArray.Count];
            mBtnFriend = this.createFriendBtn(friendsArray);
        }
    }

    /// <summary>
    /// Switches to the invite tab by hiding the list box; the invite panel is created on first use
    /// and reactivated later.
    /// </summary>
    public void actionBtnTabInvite()
    {
        if (mFriendMenu == FRIEND_MENU.INVITE)
        {
            return;
        }

        FRIEND_LIST_BOX.SetActive(false);
        this.mFriendMenu = FRIEND_MENU.INVITE;
        this._friendMenuTabCtrl.change();

        // Unity's implicit bool conversion also treats a destroyed panel as missing, so a new one
        // would be created.
        if (!this.mFriendInvite)
        {
            this.createFriendInvite();
        }
        else
        {
            this.mFriendInvite.SetActive(true);
        }
    }

    /// <summary>
    /// Reads the invite code and remaining invite count from DataCtrl and parents the panel to this
    /// menu's parent, making it a sibling of the list rather than a child.
    /// </summary>
    private void createFriendInvite()
    {
        if (mDataCtrl == null)
        {
            mDataCtrl = new DataCtrl();
        }

        string code = mDataCtrl.getFriendInviteCode();
        int count = mDataCtrl.getFriendInviteAvailableCount();

        mFriendInvite = (GameObject)Instantiate(_FriendInvite);
        FriendInviteCtrl ctrl = mFriendInvite.GetComponent<FriendInviteCtrl>();
        ctrl.mInvitationCode.text = code;
        ctrl.mInviteRest.text = "あと" + count + "人招待できます。";
        mFriendInvite.transform.parent = this.transform.parent;
    }

    /// <summary>
    /// Switches to the approval tab, reusing cached requests when there are any and fetching them
    /// otherwise.
    /// </summary>
    public void actionBtnTabApproval()
    {
        Debug.Log("tabApproval");

        if (mFriendMenu == FRIEND_MENU.APPROVAL)
        {
            return;
        }
        Debug.Log("tabApprovalAAA");

        if (this.mFriendInvite != null)
        {
            this.mFriendInvite.SetActive(false);
        }

        this.clearMBtnFriend();
        this.mFriendMenu = FRIEND_MENU.APPROVAL;
        this._friendMenuTabCtrl.change();
        FRIEND_LIST_BOX.SetActive(true);
        if (friendsRequestArray != null && friendsRequestArray.Count > 0)
        {
            this.mBtnFriend = new GameObject[friendsRequestArray.Count];
            this.mBtnFriend = this.createFriendBtn(friendsRequestArray);
            Debug.Log("tabApprovalAAA");
        }
        else
        {
            Debug.Log("tabAppcreaea3rovalAAA");
            this.loadFriendRequestList();
        }
    }



    /// <summary>
    /// Destroys every button in the array; Unity applies Destroy at the end of the frame.
    /// </summary>
    private void clearMBtnFriend()
    {
        if (mBtnFriend == null)
        {
            return;
        }

        int len = mBtnFriend.Length;
        for (int i = 0; i < len; i++)
        {
            Destroy(mBtnFriend[i]);
        }
    }

    /// <summary>
    /// Touch-up only logs the button name.
    /// </summary>
    public void actionBtnFriend(GameObject pObject)   //Touch Up
    {

        Debug.Log("NAME:" + pObject.name);
    }

    /// <summary>
    /// Opens a detail popup for the player behind the tapped row, which must carry a FriendBtnCtrl;
    /// the local mSelectFriend hides the field of the same name.
    /// </summary>
    public void _actionBtnFriend(GameObject pObject) //Touch Cancel
    {
        Debug.Log("NAME:" + pObject.name);
        PlayerEntity mSelectFriend = pObject.GetComponent<FriendBtnCtrl>().getPlayerEntity();

        mFriendDetail = Instantiate(_FriendDetail) as GameObject;
        mFriendDetail.name = _FriendDetail.name;

        //親オブジェクト
        mFriendDetail.transform.parent = this.gameObject.transform;
        //Z軸カメラに映るように変更
        Vector3 changeDepth = mFriendDetail.transform.position;
        // A z of -4 puts the popup in front of the list.
        changeDepth.z = -4f;
        mFriendDetail.transform.position = changeDepth;

        mFriendDetail.GetComponent<FriendDetailCtrl>().initValue(this.gameObject, mSelectFriend, "NgOnly", string.Empty, "解除");

        iTween.ScaleFrom(mFriendDetail, Vector3.zero, 0.4f);
        iTween.FadeFrom(mFriendDetail, 0f, 0.4f);
    }

    /// <summary>
    /// Shrinks and fades the popup over 0.4 s and delays Destroy by the same 0.4 s so the tween can
    /// finish.
    /// </summary>
    public void actionBtnClose(GameObject pObject)
    {
        iTween.ScaleTo(mFriendDetail, Vector3.zero, 0.4f);
        iTween.FadeTo(mFriendDetail, 0f, 0.4f);
        Destroy(mFriendDetail, 0.4f);
    }

    /// <summary>
    /// Keeps the chosen player and opens the remove confirmation, whose answer goes to
    /// "recRemoveDaialog".
    /// </summary>
    public void actionBtnNG(PlayerEntity pObject)
    {
        this.mSelectFriend = pObject;
        viewDaialog(mViewType.Remove);
    }

    /// <summary>
    /// Closes the long-tap character view if it is open; otherwise leaves the friend screen for
    /// home.
    /// </summary>
    public void actionBtnBack(GameObject pObject)
    {
        //親ディレクトリに戻る
        if (viewFlg)
        {
            this.viewFlg = false;
            this.FriendViewObj.SetActive(true);
            this.FriendCharacterView.SetActive(false);
        }
        else
        {
            moveHome();
        }

    }

    /// <summary>
    /// Triggers the home screen's home-button handler with the object named "BtnMenuHome", then
    /// fades the menu UI back in.
    /// </summary>
    private void moveHome()
    {
        Debug.Log("MOVE HOME");
        this._sc03HomeViewCtrl.actionBtnMenuHome(GameObject.Find("BtnMenuHome"));
        this._sc03HomeViewCtrl.menuUiFadeIn();
    }

    private IEnumerator backMainCtrl(GameObject pObject, float pTime)
    {
        yield return new WaitForSeconds(pTime);
    }

    /// <summary>
    /// Instantiates the dialog under this object and configures it by type; the second argument
    /// names the method the dialog reports back to.
    /// </summary>
    private void viewDaialog(mViewType pType)
    {
        GameObject aObj = Instantiate(_Daialog) as GameObject;
        aObj.name = _Daialog.name;
        aObj.transform.parent = this.gameObject.transform;
        switch (pType)
        {
            case mViewType.NotFriendList:
                aObj.GetComponent<DaialogCtrl>().initValue(gameObject
                                                 , "recNotFriendListDaialog"
                                                 , "フレンドリスト"
                                                 , "現在フレンドがいません。"
                                                 , false
                                                 , "OK"
                                                 , "いいえ"
                                                 );
                break;
            case mViewType.Remove:
                aObj.GetComponent<DaialogCtrl>().initValue(gameObject
                                                 , "recRemoveDaialog"
                                                 , "フレンド解除"
                                                 , "このフレンドを解除します。\n本当によろしいですか？"
                                                 , true
                                                 , "はい"
                                                 , "いいえ"
                                                 );
                break;
        }
    }

    /// <summary>
    /// Right-side objects slide in from x = 13 and left-side ones from x = -13, each delayed by 0.1
    /// s per index (the third starts at 0.2 s), while fading in from transparent over 0.2 s.
    /// </summary>
    public void fadeInView()
    {
        for (int i = 0; i < _fadeInRight.Length; i++)
        {
            iTween.MoveFrom(_fadeInRight[i], iTween.Hash("x", 13f, "time", .4f, "delay", .1f * i, "easetype", iTween.EaseType.easeOutQuad));
            iTween.FadeFrom(_fadeInRight[i], 0f, 0.2f);
        }
        for (int i = 0; i < _fadeInLeft.Length; i++)
        {
            iTween.MoveFrom(_fadeInLeft[i], iTween.Hash("x", -13f, "time", .4f, "delay", .1f * i, "easetype", iTween.EaseType.easeOutQuad));
            iTween.FadeFrom(_fadeInLeft[i], 0f, 0.2f);
        }
    }

    /// <summary>
    /// Mirror of fadeInView: slides the same objects out to x = ±13 and fades them to transparent.
    /// </summary>
    public void fadeOutView()
    {
        for (int i = 0; i < _fadeInRight.Length; i++)
        {
            iTween.MoveTo(_fadeInRight[i], iTween.Hash("x", 13f, "time", .4f, "delay", .1f * i, "easetype", iTween.EaseType.easeOutQuad));
            iTween.FadeTo(_fadeInRight[i], 0f, 0.2f);
        }
        for (int i = 0; i < _fadeInLeft.Length; i++)
        {
            iTween.MoveTo(_fadeInLeft[i], iTween.Hash("x", -13f, "time", .4f, "delay", .1f * i, "easetype", iTween.EaseType.easeOutQuad));
            iTween.FadeTo(_fadeInLeft[i], 0f, 0.2f);
        }
    }

    /// <summary>
    /// Tab states used by the actionBtnTab handlers and passed to each row's buttons.
    /// </summary>
    public enum FRIEND_MENU
    {
        LIST,
        INVITE,
        APPROVAL
    };

    /// <summary>
    /// Dialog kinds handled by viewDaialog.
    /// </summary>
    enum mViewType
    {
        NotFriendList,
        Remove
    };
}
