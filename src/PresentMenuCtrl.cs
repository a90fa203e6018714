/*
 * Runs the present box menu. It lays out one button per present in a scrolling container, tracks
 * which presents the player has checked, and claims the checked ones through the backend APIs.
 * Claiming is a chain of coroutines: getPresentsCoroutine picks the checked presents and stops
 * taking gun presents once the gun box is full. movePresentsToEachBoxes then groups them by item
 * type and awaits the gun, material, magic stone and coin calls in that order, and the claimed box
 * ids are removed last. Each API call is awaited by polling a private done flag that only its
 * callback sets.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PresentMenuCtrl : MonoBehaviour {

    private DataCtrl mDataCtrl;

    //プレゼント配置系
    public GameObject _BtnPresentBox;             //プレゼントボタンプレハブ
    public GameObject presentContainer; //プレゼントボタン格納スペース
    /// <summary>
    /// Origin for button layout, captured once in Awake from the container's world position before
    /// any button is placed. Each button sits HEIGHT_INTERVAL lower per index.
    /// </summary>
    private Vector3 START_POSITION;    //プレゼント配置の決定
    private float HEIGHT_INTERVAL = 2.15f;

    //スライダー
    public GameObject SLIDER;  //スライドバー
    private GameObject slider;
    private SlideScrollCtrl slideScrollCtrl; //スライド状態制御
    /// <summary>
    /// Scroll length per present. createPresentBoxList passes BTN_HEIGHT times the present count to
    /// setMaxRange, so 5 presents give a range of 8.0.
    /// </summary>
    private float BTN_HEIGHT = 1.6f;
    private Vector3 SLIDER_POSITION = new Vector3(3.3f, 0, 0);  //スライドバー出現位置
    /// <summary>
    /// Upper and lower bar limits handed to SlideScrollCtrl when the slider is created.
    /// </summary>
    private float SLIDER_MAX_POS = 2.1f;
    private float SLIDER_MIN_POS = -2.1f;

    //プレゼントリスト
    public List<PresentEntity> mPresentList = new List<PresentEntity>();
    /// <summary>
    /// Filled in the same loop and order as mPresentList, so index i names the same present in both
    /// lists. actionBtnRemoveCheck and actionBtnCheckAll rely on this pairing.
    /// </summary>
    public List<GameObject> mBtnPresentList = new List<GameObject>();

    //各種制御
    public GameCtrl _mGameCtrl;
    public AudioCtrl mAudioCtrl;
    public HomeMenuCtrl _mHomeMenuCtrl;
    /// <summary>
    /// Done flags, one per backend call. Each is cleared before its request is sent and set only by
    /// the matching callback, and a coroutine yields every frame until it turns true.
    /// </summary>
    private bool mIsUpdateTPresentBoxDone;
    private bool mIsUpdateTGunsDone;
    private bool mIsUpdateTItemsDone;
    private bool mIsUpdateTUsersParamsDone;
    private bool mIsUpdateTUsersDone;
    /// <summary>
    /// Box item ids of the confirmed presents, rebuilt after the grant calls and sent to
    /// RemovePresent. A non-empty list also triggers the received alert.
    /// </summary>
    public List<int> tPresentBoxIdList;
    /// <summary>
    /// Starts out true. checkCanGetItem clears it and waits until ConfirmedMaxAlert sets it again,
    /// or sets it immediately when the gun box has room.
    /// </summary>
    private bool mIsConfirmedMaxAlert = true;
    /// <summary>
    /// Reset to true at the start of each claim. Once a gun check fails, it stays false for the
    /// rest of that claim, and later gun presents are then unchecked instead of checked again.
    /// </summary>
    private bool mCanGetGunFlg = true;

    void Awake()
    {
        // Read in Awake so the origin is known before Start or any list creation places buttons.
        START_POSITION = presentContainer.transform.position;
        Debug.Log("START POSITION:" + START_POSITION);
    }

    // Use this for initialization
    void Start()
    {
        GameObject aObject = GameObject.Find("_GameControllers");
        if (aObject != null)
        {
            _mGameCtrl = aObject.GetComponent<GameCtrl>();
        }

        // A serialized AudioCtrl set in the inspector is kept. The singleton is only used as a
        // fallback.
        if (mAudioCtrl == null)
        {
            mAudioCtrl = AudioCtrl.GetInstance();
        }
    }

    //スライダーの作成
    private void createSlider() {
        // The null guard means repeated calls reuse the first slider instead of spawning more.
        if(slider == null) {
            slider = Instantiate(SLIDER, SLIDER_POSITION, SLIDER.transform.rotation) as GameObject;
            slider.transform.parent = transform;    //親のGameObjectを指定
            // The slider scrolls presentContainer within the configured bar limits.
            slideScrollCtrl = slider.transform.GetComponentInChildren<SlideScrollCtrl>();
            slideScrollCtrl.scrollObj = presentContainer;
            slideScrollCtrl.BAR_MAX_POS = SLIDER_MAX_POS;
            slideScrollCtrl.BAR_MIN_POS = SLIDER_MIN_POS;
        }
    }

    public void setHomeMenuCtrl(HomeMenuCtrl pHomeMenuCtrl) {
        _mHomeMenuCtrl = pHomeMenuCtrl;
    }

    private void createSamplePresents() {
        // Builds five test entities with ids 0 to 4. Random.Range with int arguments excludes the
        // upper bound, so itemType is 0 to 4.
        for (int i = 0; i < 5; i++) {
            PresentEntity present = new PresentEntity();
            present.tPresentBoxItemId = i;
            present.itemType = UnityEngine.Random.Range(0, 5);
            present.itemId = i;
            present.message = "本日" + i + "個目のプレゼントです！";
            present.isChecked = false;
            present.created = DateTime.Now;
            present.storelimit = DateTime.Parse("2014-09-30 23:59:59");
            mPresentList.Add(present);
        }
    }

    private IEnumerator loadPresentBox() {
        createPresentBoxList(mPresentList);
        yield return null;
    }

    public void alertNoPresent() {
        // "goBackHome" is passed by name to AlertViewCtrl together with this gameObject as the
        // OK-button method.
        string[] SectionList = { "プレゼントはありません。" };
        string[] TabList = { "OK" };
        string[] Method = { "goBackHome" };
        if(mAudioCtrl == null) {
            mAudioCtrl = AudioCtrl.GetInstance();
        }
        // Uses the same lazy fallback as Start, since this can run before Start has assigned the
        // audio controller.
        mAudioCtrl.playSE(AudioCtrl.eAudioSE.Alert);
        AlertViewCtrl.Instance.OpenView(SectionList, gameObject, TabList, Method, 60, 50, 1.5f, -16);
    }

    private void goBackHome() {
        _mHomeMenuCtrl._sc03HomeViewCtrl.actionBtnMenuHome(GameObject.Find("BtnMenuHome"));
        _mHomeMenuCtrl._sc03HomeViewCtrl.menuUiFadeIn();
    }

    //プレゼントボックスリスト作成
    public void createPresentBoxList(List<PresentEntity> pPresentEntity) {
        // Both lists are replaced before the parameter is read. A caller such as reload can pass
        // the old mPresentList, because the parameter still refers to the list it was given.
        mBtnPresentList = new List<GameObject>();
        mPresentList = new List<PresentEntity>();
        Debug.Log("SET present");
        int presentCount = pPresentEntity.Count;

        // An empty list builds nothing, leaves both lists empty and opens the no-present alert.
        if (presentCount <= 0) {
            alertNoPresent();
            return;
        }

        for (int i = 0; i < presentCount; i++) {
            Vector3 buttonPosition = (Vector3)START_POSITION;   //プレゼントボタンの配置位置
            // Offset grows linearly. For example, with a start y of 1.0, index 3 sits at 1.0 -
            // 2.15 * 3 = -5.45.
            buttonPosition.y = buttonPosition.y - (HEIGHT_INTERVAL * i);    //Yだけ下げる
            GameObject presentObj = Instantiate(_BtnPresentBox) as GameObject;  //ボタンの作成
            presentObj.name = _BtnPresentBox.name;
            presentObj.transform.parent = presentContainer.transform;   //presentContainerを親に指定
            // Sets the world position, because START_POSITION was taken from the container's world
            // position.
            presentObj.transform.position = buttonPosition; //ポジション指定
            BtnPresentCtrl presentButton = presentObj.GetComponent<BtnPresentCtrl>();
            presentButton.setPresent(pPresentEntity[i]);
            // This gameObject becomes the button's receiver object.
            presentButton.setRecvObj(gameObject);
            mPresentList.Add(pPresentEntity[i]);
            mBtnPresentList.Add(presentObj);
        }
        presentContainer.GetComponent<BtnScrollCtrl>().setMaxRange(BTN_HEIGHT * presentCount);  //スクロール回数算出
    }

    //プレゼントボックスリスト作成2
    public void createPresentBoxList(PresentEntity[] pPresentEntity) {
        // Unlike the List overload, this one appends to the existing mPresentList and
        // mBtnPresentList without clearing them first.
        int presentCount = pPresentEntity.Length;

        if (presentCount <= 0) {
            alertNoPresent();
            return;
        }

        for (int i = 0; i < presentCount; i++) {
            Vector3 buttonPosition = (Vector3)START_POSITION;   //プレゼントボタンの配置位置
            buttonPosition.y = buttonPosition.y - (HEIGHT_INTERVAL * i);    //Yだけ下げる
            GameObject presentObj = Instantiate(_BtnPresentBox) as GameObject;  //ボタンの作成
            presentObj.name = _BtnPresentBox.name;
            presentObj.transform.parent = presentContainer.transform;   //presentContainerを親に指定
            // Here START_POSITION is applied as a position local to the container, not a world
            // position.
            presentObj.transform.localPosition = buttonPosition;    //ポジション指定
            BtnPresentCtrl presentButton = presentObj.GetComponent<BtnPresentCtrl>();
            presentButton.setPresent(pPresentEntity[i]);
            presentButton.setRecvObj(gameObject);
            mPresentList.Add(pPresentEntity[i]);
            mBtnPresentList.Add(presentObj);
        }
        presentContainer.GetComponent<BtnScrollCtrl>().setMaxRange(BTN_HEIGHT * presentCount);  //スクロール回数算出
    }

    private void actionBtnPresent(GameObject pObj) {
       mAudioCtrl.playSE(AudioCtrl.eAudioSE.Confirm);
        PresentEntity present = new PresentEntity();
        BtnPresentCtrl buttonPresent = pObj.GetComponent<BtnPresentCtrl>();
        present = buttonPresent.getPresent();
        // Item type 1 is a gun. If DataCtrl.checkItemList returns false, the overflow view opens
        // and the present is left unchanged.
        if (present.itemType == 1) {
            Debug.Log("gunTYpe");
            DataCtrl dataCtrl = new DataCtrl();
            if (dataCtrl.checkItemList() == false) {
                Debug.Log("gunTYpe");
                AlertViewCtrl.Instance.OverItemView();
                return;
            }
        }
        // The button's own check state is toggled first. The matching entries in mPresentList are
        // then flipped by box item id below, so the log shows the state before that flip.
        buttonPresent.check();
        Debug.Log("PresentID: " + present.tPresentBoxItemId + "\nMSG: +" + present.message + "\nchecked:" + present.isChecked);
        for (int i = 0; i < mPresentList.Count; i++) {
            PresentEntity presentEach = mPresentList[i];
            // Every entry with the same tPresentBoxItemId is toggled, so duplicate ids all flip
            // together.
            if (presentEach.tPresentBoxItemId == present.tPresentBoxItemId) {
                if (presentEach.isChecked) {
                    Debug.Log("checked!" + i);
                    presentEach.isChecked = false;
                } else {
                    Debug.Log("unchecked!" + i);
                    presentEach.isChecked = true;
                }
            }
        }
    }

    
    //プレゼントの受け取り
    private IEnumerator getPresentsCoroutine() {

        _mGameCtrl.startSmallLoading();

        // A fresh DataCtrl is kept in mDataCtrl. movePresentsToEachBoxes reads gun base params
        // from it, and reload later fetches the new present list from it.
        mDataCtrl = new DataCtrl();
        
        List<PresentEntity> confirmedPresentList = new List<PresentEntity>();
        tPresentBoxIdList = new List<int>();

        mCanGetGunFlg = true;


        //チェックされているプレゼントをリストに入れる
        for (int i = 0; i < mPresentList.Count; i++) {
             if (mPresentList[i].isChecked) {
                Debug.Log("ID:" + mPresentList[i].tPresentBoxItemId + " " + mPresentList[i].message + " IS GETTING");
                // Each gun is checked against the box limit one at a time, and gunsCount is raised
                // per accepted gun. For example, with 49 of 50 slots used and two gun presents,
                // the first is accepted and brings the count to 50. The second then fails the
                // check and opens the full-box alert.
                if (mPresentList[i].itemType == 1) {
                    if (mCanGetGunFlg) {
                        // Waits until the full-box alert is confirmed. If there is room, it
                        // continues immediately.
                        yield return StartCoroutine(checkCanGetItem(mPresentList[i]));
                        if (mCanGetGunFlg) {
                            confirmedPresentList.Add(mPresentList[i]);
                            _mGameCtrl.getPlayer().gunsCount++;
                        }
                    } else {
                        // Reached only after an earlier gun failed the check. The present is
                        // dropped from this claim and its button check is cleared.
                        mPresentList[i].isChecked = false;
                        if (mBtnPresentList[i].GetComponent<BtnPresentCtrl>() != null) {
                            mBtnPresentList[i].GetComponent<BtnPresentCtrl>().removeCheck();
                        }
                    }
                } else {
                    confirmedPresentList.Add(mPresentList[i]);
                }
            }
        }

        //ボックス上のプレゼントを無くす
        yield return StartCoroutine(movePresentsToEachBoxes(confirmedPresentList));

        //表示中のプレゼントを無くす
        tPresentBoxIdList = new List<int>();
        for (int j = 0; j < confirmedPresentList.Count; j++) {
            tPresentBoxIdList.Add(confirmedPresentList[j].tPresentBoxItemId);
        }
        // Runs even when nothing was confirmed, in which case an empty id list is sent.
        yield return StartCoroutine(updateTPresentBoxCoroutine(tPresentBoxIdList));

        //ローディングを消す
        _mGameCtrl.stopSmallLoading();

        // "OKMethod" is the confirm method, and it rebuilds the list. When nothing was claimed, no
        // alert opens and the list is not reloaded.
        if (tPresentBoxIdList.Count > 0) {
            string[] SectionList = { "プレゼントを受け取りました。" };
            string[] TabList = { "OK" };
            string[] Method = { "OKMethod"};
            mAudioCtrl.playSE(AudioCtrl.eAudioSE.GetCoin);
            AlertViewCtrl.Instance.OpenView(SectionList, gameObject, TabList, Method, 60, 50, 1.5f, -16);
        }
    }

    private IEnumerator updateTPresentBoxCoroutine(List<int> pTPresentBoxItemId) {
        mIsUpdateTPresentBoxDone = false;
        // The coroutine resumes only after updateTPresentBoxCallBack flips the done flag. The
        // returned dictionary is not read.
        SingletonMonoBehaviour<BGApi_login_present>.Instance.RemovePresent(pTPresentBoxItemId, updateTPresentBoxCallBack);
        while (mIsUpdateTPresentBoxDone == false) {
            yield return null;
        }
    }

    private void updateTPresentBoxCallBack(IDictionary iDict) {
        mIsUpdateTPresentBoxDone = true;
    }

    //ボックスリストからプレゼントを削除して、銃や素材などを追加する
    private IEnumerator movePresentsToEachBoxes(List<PresentEntity> pConfirmedPresentList){
        bool isUpdatingTGuns = false;
        bool isUpdatingTUserParams = false;
        bool isUpdatingTUsers = false;
        bool isUpdatingTItems = false;
        List<GunEntity> updatingGuns = new List<GunEntity>();
        int updatingCoins = 0;
        int updatingMagicStones = 0;
        List<TItems> updatingItems = new List<TItems>();

        // Presents are grouped by type so each API is called at most once per claim. Types other
        // than 1, 2, 4 and 5 add nothing here, although their box ids are still removed
        // afterwards.
        for (int i = 0; i < pConfirmedPresentList.Count; i++) {
            PresentEntity present = pConfirmedPresentList[i];
            Debug.Log ("present.itemType:" + present.itemType 
			           + " present.itemId:" + present.itemId 
			           + " present.volume:" + present.volume);
            switch (present.itemType) {
                //銃
                case 1:
                    if (isUpdatingTGuns == false) {
                        isUpdatingTGuns = true;
                    }
                    // Each gun present adds one GunEntity built from its itemId, with 1 as the
                    // second argument.
                    GunEntity gun = mDataCtrl.getMGunBaseParams(present.itemId, 1);
                    updatingGuns.Add(gun);
                    break;
                //素材
                case 2:
                    if (isUpdatingTItems == false) {
                        isUpdatingTItems = true;
                    }
                    Debug.Log("ITEM :" + present.itemId + " volue:" + present.volume);
                    TItems item = new TItems();
                    item.mItemsId = present.itemId;
                    item.volume = present.volume;
                    bool isMerged = false;
                    // Material presents that share an mItemsId are merged. For example, id 7 with
                    // volumes 3 and 5 becomes a single TItems with volume 8.
                    for (int j = 0; j < updatingItems.Count; j++) {
                        if (updatingItems[j].mItemsId == item.mItemsId) {
                            Debug.Log("updatingItems[" + j + "]:" + updatingItems[j].mItemsId);
                            updatingItems[j].volume += item.volume;
                            isMerged = true;
                            break;
                        }
                    }
                    if (!isMerged) {
                        Debug.Log("Adding updatingItems[" + updatingItems.Count + "]:" + item.mItemsId);
                        updatingItems.Add(item);
                    }
                    foreach (TItems itemEach in updatingItems) {
                        Debug.Log("TItems:" + itemEach.mItemsId + " \nitem.volume:" + itemEach.volume);
                    }
                    break;
                //コイン
                case 4:
                    if (isUpdatingTUserParams == false) {
                        isUpdatingTUserParams = true;
                    }
                    // Coin and magic stone volumes are summed, so presents of 100 and 200 coins
                    // make one update of 300.
                    updatingCoins += present.volume;
                    break;
                //魔法石
                case 5:
                    if (isUpdatingTUsers == false) {
                        isUpdatingTUsers = true;
                    }
                    updatingMagicStones += present.volume;
                    break;
            }
        }
        // The calls run one after another in this order: guns, materials, magic stones, coins.
        // Each waits for its own callback before the next starts.
        if (isUpdatingTGuns) {
            yield return StartCoroutine(updateTGuns(updatingGuns));
        }
        if (isUpdatingTItems) {
            yield return StartCoroutine(updateTItems(updatingItems));
        }
        if (isUpdatingTUsers) {
            yield return StartCoroutine(updateMagicStone(updatingMagicStones));
        }
        if (isUpdatingTUserParams) {
            yield return StartCoroutine(updateCoins(updatingCoins));
        }

        yield return null;

    }

    //銃の更新
    private IEnumerator updateTGuns(List<GunEntity> pGunList) {
        mIsUpdateTGunsDone = false;
        SingletonMonoBehaviour<BGApi_gun>.Instance.AddGunList(pGunList, updateTGunsCallBack);
        while (mIsUpdateTGunsDone == false) {
            yield return null;
        }
    }

    private void updateTGunsCallBack(IDictionary iDict) {
        // Sets the shared DataCtrl.updatePlayerFlg before marking the gun request done.
        DataCtrl.updatePlayerFlg = true;
        mIsUpdateTGunsDone = true;
    }

    //素材の更新
    private IEnumerator updateTItems(List<TItems> pItemList) {
        mIsUpdateTItemsDone = false;
        SingletonMonoBehaviour<BGApi_item>.Instance.addItem(pItemList, updateTItemsCallBack);
        while (mIsUpdateTItemsDone == false) {
            yield return null;
        }
    }

    private void updateTItemsCallBack(IDictionary iDict) {
        mIsUpdateTItemsDone = true;
    }

    //コインの更新
    private IEnumerator updateCoins(int pCoins) {
        mIsUpdateTUsersParamsDone = false;
        PlayerEntity player = _mGameCtrl.getPlayer();

        // The player's coin total is changed in memory before the request is sent, then the player
        // entity is passed to updateUserParamData.
        player.coins += pCoins;
        SingletonMonoBehaviour<BGApi_user>.Instance.updateUserParamData(player, updateCoinsCallBack);
        while (mIsUpdateTUsersParamsDone == false) {
            yield return null;
        }
    }

    private void updateCoinsCallBack(IDictionary iDict) {
        mIsUpdateTUsersParamsDone = true;
    }

    //魔法石の更新
    private IEnumerator updateMagicStone(int pMagicStone) {
        mIsUpdateTUsersDone = false;
        PlayerEntity player = _mGameCtrl.getPlayer();

        //ユーザーデータ更新
        player.stone += pMagicStone;
        SingletonMonoBehaviour<BGApi_user>.Instance.updateUserData(player, updateMagicStoneCallBack);
        while (mIsUpdateTUsersDone == false) {
            yield return null;
        }

        //プレゼントログ更新
        mIsUpdateTUsersDone = false;

        SingletonMonoBehaviour<BGApi_purchase>.Instance.addPurchaseLog(pMagicStone, 0, updateMagicStoneCallBack);
        while (mIsUpdateTUsersDone == false) {
            yield return null;
        }
    }

    private void updateMagicStoneCallBack(IDictionary iDict) {
        mIsUpdateTUsersDone = true;
    }

    private bool checkIsGunBoxMax() {
        // "Full" includes equality. With gunsCount 50 and gunBoxMax 50, this returns true.
        if (_mGameCtrl.getPlayer().gunsCount >= _mGameCtrl.getPlayer().gunBoxMax) {
            return true;
        }
        return false;
    }

    private IEnumerator checkCanGetItem(PresentEntity pPresentEntity) {
        mIsConfirmedMaxAlert = false;
        // When the box is full, the flag blocks further guns and the alert names
        // "ConfirmedMaxAlert" as its OK method, which releases the wait loop below.
        if (checkIsGunBoxMax()) {
            mCanGetGunFlg = false;
            string[] SectionList = { "・合成から銃を合成\r\n・メニュー＞銃一覧から銃を売却\r\n・ショップ＞銃の所持枠を拡張\r\nのいずれかを行って銃の数を減らしてください。" };
            string[] TabList = { "OK" };
            string[] Method = { "ConfirmedMaxAlert" };
            mAudioCtrl.playSE(AudioCtrl.eAudioSE.Alert);
            AlertViewCtrl.Instance.OpenView(SectionList, gameObject, TabList, Method, 60, 50, 1.5f, -16);
        } else {
            mIsConfirmedMaxAlert = true;

        }
        while (mIsConfirmedMaxAlert == false) {
            yield return null;
        }
    }

    private void ConfirmedMaxAlert() {
        mIsConfirmedMaxAlert = true;
    }

    private void actionBtnReceive() {
        int receivedCoutn = 0;
        // Only counts checked presents to decide between the nothing-selected alert and starting
        // the claim.
        for (int i = 0; i < mPresentList.Count; i++) {
            if (mPresentList[i].isChecked) {
                receivedCoutn++;
            }
        }
        if (receivedCoutn <= 0) {
            string[] SectionList = { "プレゼントが選択されていません。" };
            string[] TabList = { "OK" };
            string[] Method = { "OKMethod" };
            // A null method list is passed here, so this alert carries no confirm method.
            AlertViewCtrl.Instance.OpenView(SectionList, gameObject, TabList, null, 60, 50, 1.5f, -16);
            return;
        }
        StartCoroutine(getPresentsCoroutine());
    }

    private void OKMethod() {
        reload();
    }

    /// <summary>
    /// Relies on mDataCtrl having been assigned by getPresentsCoroutine, since it is only reached
    /// through OKMethod after a claim.
    /// </summary>
    private void reload() {

        for(int i = 0; i < mPresentList.Count; i++) {
            if (mPresentList[i].isChecked) {
                mPresentList.Remove(mPresentList[i]);
            }
        }
        // Destroys the container's button children before the list is rebuilt from
        // DataCtrl.getPresentList.
        clearBtn();
        Debug.Log("Re-create");
        mPresentList = new List<PresentEntity>();
        mPresentList = mDataCtrl.getPresentList();
        createPresentBoxList(mPresentList);
    }

    private void clearBtn() {
        int childCount = presentContainer.transform.childCount;
        for (int i = 0; i < childCount; i++) {
            // Unity's Destroy takes effect at the end of the frame, so the child count read before
            // the loop stays valid while iterating.
            Destroy(presentContainer.transform.GetChild(i).gameObject);
        }
    }

    /*全解除ボタン*/
    private void actionBtnRemoveCheck() {
        mAudioCtrl.playSE(AudioCtrl.eAudioSE.Check);
        // Walks the buttons by index and clears the same index in mPresentList, which depends on
        // both lists having been filled together.
        for (int i = 0; i < mBtnPresentList.Count; i++) {
            Debug.Log(mBtnPresentList[i].name);
            BtnPresentCtrl button = mBtnPresentList[i].GetComponent<BtnPresentCtrl>();
            button.removeCheck();
            mPresentList[i].isChecked = false;
        }
    }

    /*すべて受取ボタン*/
    private void actionBtnCheckAll() {
        mAudioCtrl.playSE(AudioCtrl.eAudioSE.Confirm);
        for (int i = 0; i < mBtnPresentList.Count; i++) {
            Debug.Log(mBtnPresentList[i].name);
            BtnPresentCtrl button = mBtnPresentList[i].GetComponent<BtnPresentCtrl>();
            // Sets every button via checkAll and marks every entity checked. Gun limits are only
            // enforced later, when the claim runs.
            button.checkAll();
            mPresentList[i].isChecked = true;
        }
    }

    /// <summary>
    /// Does the same as goBackHome, and also restores the first home background sprite.
    /// </summary>
    private void actionBtnBack() {
        _mHomeMenuCtrl._sc03HomeViewCtrl.actionBtnMenuHome(GameObject.Find("BtnMenuHome"));
        _mHomeMenuCtrl._sc03HomeViewCtrl.menuUiFadeIn();
        _mGameCtrl.setBgSprite(_mHomeMenuCtrl._sc03HomeViewCtrl.BackGroundSprite[0]);
    }
}
