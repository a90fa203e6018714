/*
 * Drives the screen where one character is powered up with selected materials: it shows her
 * current stats and gauges, lays out the chosen materials on the hexagon slots and previews the
 * stat gains. setParentCtrl must run before setBaseCharacter, because the sprite lookup reads the
 * parent controller. Start must collect the hexagon slots before showSetItems can place any icons.
 * The power-up button runs one coroutine chain: it applies the gains, saves the character and
 * waits for its callback, then refreshes game data, subtracts the used materials and waits for
 * that callback. After that it plays the result animation, clears the selection and zeroes the
 * preview boxes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

//
// 合成メニュー
//   合成選択メニューのコントローラー
//
public class GirlsUnionItemSelectionCtrl : CompositionMenuBase {
    /// <summary>
    /// Text fields for the current stats and the previewed gains. They are filled by
    /// setBaseCharacter, setBoxUpParams and resetBoxUpParams.
    /// </summary>
    public TextMesh mLevel;
    public TextMesh mAttack;
    public TextMesh mLoveLevel;
    public TextMesh mExpToGo;
    public TextMesh mExpToGet;
    public TextMesh mAttackToGet;
    public TextMesh mLoveExpToGo;
    public TextMesh mLoveExpToGet;

    /// <summary>
    /// Gains summed by setBoxUpParams and later applied by updateCharacterParam. They stay at zero
    /// until materials have been shown at least once.
    /// </summary>
    private int mAttackToGetValue;
    private int mExpToGetValue;
    private int mLoveExpToGetValue;

    /// <summary>
    /// Gauges are scaled by setPercentageScale with a fraction from 0 to 1. The "ToGet" gauges show
    /// current plus previewed experience.
    /// </summary>
    public GameObject mGaugeExp;
    public GameObject mGaugeExpToGet;
    public GameObject mGaugeLoveExp;
    public GameObject mGaugeLoveExpToGet;
    public SpriteRenderer mGirlSprite;
    public GameObject _ItemSprite;
    public GameObject BTN_GIRL_CHANGE;
    public GameObject BTN_POWER_UP;
    public GameObject POSITION_LIST;
    /// <summary>
    /// Overwritten in Start with the children of POSITION_LIST, so any value set in the inspector
    /// is discarded.
    /// </summary>
    public GameObject[] HEXAGON;
    public GameObject ITEM_SELECTED_CONTAINER;
    public Sprite[] POWER_UP_ITEM_SPRITES;
    public GameObject GIRLS_UNION_RESULT;
    public GameObject mGirlsUnionResult;    

    // 女の子データ
    private CharacterEntity mBaseCharacter;

    // 女の子合成トップコントローラー
    public GirlUnionTopCtrl mGirlUnionTopCtrl;

    // 合成選択
    public GameObject _MaterialSelectionMenu;
    /// <summary>
    /// Stays null until the hexagon button opens the material menu. Both showSetItems and
    /// actionBtnPowerUp treat null as "nothing selected".
    /// </summary>
    private GirlsUnionMaterialSelectionCtrl mMaterialSelectionmenuCtrl;

    // 合成アニメーション
    public GameObject _UnionAnimeObj;
    public GameObject mUnionAnimeObj;

    //Hexagon position will be fix
    float FIX_Z = -1f;
    /// <summary>
    /// Offsets added to each hexagon position so that item icons sit slightly above it and in front
    /// of it.
    /// </summary>
    float FIX_Y = 0.4f;
    
    float ITEM_SCALE_UP = 1.4f;

    /// <summary>
    /// Seconds the union animation runs before the selection is cleared and the result effects
    /// start.
    /// </summary>
    float animationTime = 4f;

    //Temporary container from database
    int beforeMCharactersId;
    /// <summary>
    /// Snapshot of the character's stats, taken before any gains are applied and copied into
    /// characterBefore for the result screen.
    /// </summary>
    int beforeTCharactersId;
    int beforeTCharactersAttack;
    int beforeTCharactersLevel;
    int beforeTCharactersLoveLevel;
    int beforeTCharactersLoveExp;

    /// <summary>
    /// Set by updateCharacterParam and read by startUnionAnimation to decide whether level-up
    /// effects play.
    /// </summary>
    bool isLevelUpOccured = false;
    bool isLoveLevelUpOccured = false;
    /// <summary>
    /// Polling flags. The update coroutines set them to false before calling the server and spin
    /// until the callbacks set them to true.
    /// </summary>
    bool isTCharactersUpdated = false;//UpdateできたらTrue

    bool useItemsSucceed = false;

    /// <summary>
    /// characterAfter ends up holding the updated character, and characterBefore holds the
    /// pre-update snapshot.
    /// </summary>
    CharacterEntity characterAfter;
    CharacterEntity characterBefore;

    /// <summary>
    /// Slot collection happens here, so showSetItems cannot place icons before this object has
    /// started.
    /// </summary>
    private void Start() {
        setHexagon();
    }

    //
    // 6角形ボタンと取得予定ステータスBOXの設置
    //	BTN_HexagonsとBoxUpの位置情報はひとつのオブジェクトに従属している。最初にその位置情報を取得
    //
    void setHexagon() {
        // One slot per child of POSITION_LIST, in child order. Selected material i goes to slot i,
        // so more selections than children would index past the array.
        HEXAGON = new GameObject[POSITION_LIST.transform.childCount];
        for (int i = 0; i < POSITION_LIST.transform.childCount; i++) {
            HEXAGON[i] = POSITION_LIST.transform.GetChild(i).gameObject;
        }
    }

    //
    // 親コントローラーの設置
    //
    public void setParentCtrl(GirlUnionTopCtrl pCtrl)
    {
        // Required before setBaseCharacter, because setGirlsSprite reads the character list
        // through this reference.
        mGirlUnionTopCtrl = pCtrl;
    }

    //
    // 変更前のキャラクターと選択された合
    // 成アイテムをセット
    //
    public void setBaseCharacter(CharacterEntity pCharacterEntity) {
        // Shows the stored character's values and redraws both gauges. It is called again after an
        // update so the screen reflects the new stats.
        mBaseCharacter = pCharacterEntity;

        mLevel.text = string.Empty + mBaseCharacter.tCharactersLevel;
        mAttack.text = string.Empty + mBaseCharacter.tCharactersAttack;
        mLoveLevel.text = string.Empty + mBaseCharacter.tCharactersLoveLevel;
        // Remaining experience to the next level. Example: max 100 with 30 earned shows 70.
        mExpToGo.text = string.Empty + (mBaseCharacter.mCharacterLevelsMaxExp - mBaseCharacter.tCharactersExp);
        mLoveExpToGo.text = string.Empty + (mBaseCharacter.mLoveLevelsMaxExp - mBaseCharacter.tCharactersLoveExp);

        float percentage;

        // A max of zero gives an empty gauge instead of a division by zero. updateCharacterParam
        // sets the max to zero at the level caps.
        if (mBaseCharacter.mCharacterLevelsMaxExp != 0) {
            percentage = (float)mBaseCharacter.tCharactersExp / (float)mBaseCharacter.mCharacterLevelsMaxExp;
        } else {
            percentage = 0;
        }

        setPercentageScale(mGaugeExp, percentage);

        if (mBaseCharacter.mLoveLevelsMaxExp != 0) {
            percentage = (float)mBaseCharacter.tCharactersLoveExp / (float)mBaseCharacter.mLoveLevelsMaxExp;
        } else {
            percentage = 0;
        }

        setPercentageScale(mGaugeLoveExp, percentage);

        setGirlsSprite(mBaseCharacter);
    }

    //
    // 女の子のスプライトをセット
    //
    void setGirlsSprite(CharacterEntity pCharacterEntity) {

        // The sprite array is indexed by mCharactersId - 1, so ID 1 uses element 0.
        mGirlSprite.sprite = mGirlUnionTopCtrl.mCharacterListObj.GetComponent<CharacterListManager>().unLockCharaSprite[mBaseCharacter.mCharactersId - 1];
        var position = new Vector2();

        // Per-character sprite offsets. Any ID not listed keeps the zero vector, which places the
        // sprite at (0, 0, 1).
        switch (pCharacterEntity.mCharactersId) {
            case 1://Rinka
                position = new Vector2(0.0f, -5.2f);
                break;
            case 2://Arisu
                position = new Vector2(0.3f, -5.2f);
                break;
            case 3://Yui
                position = new Vector2(0.3f, -6.0f);
                break;
            case 4://Aoi
                position = new Vector2(0.7f, -5.0f);
                break;
            case 5://Sakura
                position = new Vector2(1.3f, -5.0f);
                break;
            case 6://Yukiko
                position = new Vector2(0.9f, -6.3f);
                break;
        }

        // Z is fixed at 1 regardless of the case chosen.
        mGirlSprite.gameObject.transform.localPosition = new Vector3(position.x, position.y, 1f);
    }

   

    // 
    // あらかじめ選択されたアイテムボックスをセットする
    //
    public void showSetItems() {

        // If the material menu has never been opened, the preview boxes are zeroed and no icons
        // are drawn.
        if (mMaterialSelectionmenuCtrl == null) {
            Debug.Log("Nothing selected yet");
            resetBoxUpParams();
            return;
        }

        // Old icons are destroyed first so that reopening this screen does not stack duplicates.
        emptySelectedItemsContainer();

        var selectedMaterials = mMaterialSelectionmenuCtrl.mBtnItemIconSelected;
        
        // The icons mirror the menu's selected list in order and copy each button's sprite.
        for (var i = 0; i < selectedMaterials.Count; i++) {
			var itemObj = Instantiate(_ItemSprite) as GameObject;
            var position = HEXAGON[i].transform.position;
            position.y += FIX_Y;
            position.z += FIX_Z;
            itemObj.transform.position = position;

            // Every icon is enlarged uniformly by ITEM_SCALE_UP, giving 1.4 on each axis.
            Vector3 scaler = new Vector3(1.0f, 1.0f, 1.0f) * ITEM_SCALE_UP;
			itemObj.transform.localScale = scaler;

            itemObj.name = "ItemsSelected";
            itemObj.transform.parent = ITEM_SELECTED_CONTAINER.transform;
            var btnItemIconCtrl = selectedMaterials[i].GetComponent<BtnItemIconCtrl>();
            itemObj.GetComponent<SpriteRenderer>().sprite = btnItemIconCtrl.mItemSprite.sprite;
        }

        // Recomputes the gains from the same list so the numbers match the icons just drawn.
        setBoxUpParams(selectedMaterials);
    }

    //
    // ボックスアップのパラメーターを0にリセット
    //
    void resetBoxUpParams() {
        // Zeroes only the preview text and gauges. The stored gain values keep their last totals.
        mAttackToGet.text = "0";
        mExpToGet.text = "0";
        mLoveExpToGet.text = "0";

        setPercentageScale(mGaugeExpToGet, 0f);
        setPercentageScale(mGaugeLoveExpToGet, 0f);
    }

    //
    // ボックスに上昇情報を設置
    //
    void setBoxUpParams(List<GameObject> pSelectedItemList) {
         // Sums the effects by item type into attack, experience and love experience, and stores
         // them for updateCharacterParam.
         var tmpExp = 0;
         var tmpAttack = 0;
         var totalLoveExp = 0;

         var itemCount = pSelectedItemList.Count;

        //Scriptの計算
        for(var i = 0; i < itemCount; i++) {
            var item = pSelectedItemList[i].GetComponent<BtnItemIconCtrl>().mItemEntity;
            // Type 1 adds its effect to attack and once to love experience. Type 2 adds it to
            // experience and once to love experience.
            if(item.mItemsType == 1) {//Attack
                tmpAttack += item.mItemsEffect;
                totalLoveExp += item.mItemsEffect;
            } else if (item.mItemsType == 2) {//ForSelf
                tmpExp += item.mItemsEffect;
                totalLoveExp += item.mItemsEffect;
            } else {//ForGirl
                // Any other type adds its effect to love experience twice. Example: effect 10
                // contributes 20.
                totalLoveExp += item.mItemsEffect;
                totalLoveExp += item.mItemsEffect;
            }
        }

        // Stored so the power-up step applies exactly the previewed amounts.
        mAttackToGetValue = tmpAttack;
        mExpToGetValue = tmpExp;
        mLoveExpToGetValue = totalLoveExp;

        //テキストBOX
        mAttackToGet.text = string.Empty + mAttackToGetValue;
        mLoveExpToGet.text = string.Empty + mLoveExpToGetValue;
        mExpToGet.text = string.Empty + mExpToGetValue;

        //ゲージBOX
        float percentage = 0;
        // The gauge shows current plus gained experience over the level max. Example: 50 current
        // plus 30 gained over 100 gives 0.8.
        if (mBaseCharacter.mCharacterLevelsMaxExp != 0) {
            percentage = (float)(mExpToGetValue + mBaseCharacter.tCharactersExp) / (float)mBaseCharacter.mCharacterLevelsMaxExp;
        }
        // Clamped at full, because the gain may cross into the next level.
        if (percentage >= 1) {
            percentage = 1;
        }
        setPercentageScale(mGaugeExpToGet, percentage);

        percentage = 0;
        if (mBaseCharacter.mLoveLevelsMaxExp != 0) {
            // Same preview calculation for love experience. A max of zero leaves the gauge empty.
            percentage = (float)(mLoveExpToGetValue + mBaseCharacter.tCharactersLoveExp) / (float)mBaseCharacter.mLoveLevelsMaxExp;
        }
        if (percentage >= 1) {
            percentage = 1;
        }
        setPercentageScale(mGaugeLoveExpToGet, percentage);
    }

    #region power up process

    /// <summary>
    /// The loading indicator covers only the data update, not the animation.
    /// </summary>
    private IEnumerator powerUpCoroutine() {
        //BaseCharacter情報を更新開始
        GameCtrl.GetInstance().startSmallLoading();
        // Must finish before the animation, which reads characterBefore, characterAfter and the
        // level-up flags set here.
        yield return StartCoroutine(updateCharacterParam());
        GameCtrl.GetInstance().stopSmallLoading();
        // The boxes are reset only after the whole animation coroutine finishes.
        yield return StartCoroutine(startUnionAnimation(mBaseCharacter));
        resetBoxUpParams();
    }

    private IEnumerator updateCharacterParam() {

        // The flags are cleared each run so effects from an earlier power-up do not replay.
        isLevelUpOccured = false;
        isLoveLevelUpOccured = false;

        Debug.Log("updateCharacterParam()");
        var baseCharacter = mBaseCharacter;

        // characterBefore is built field by field from the snapshot values, not from the live
        // character.
        characterBefore = new CharacterEntity();
        beforeMCharactersId = baseCharacter.mCharactersId;
        beforeTCharactersId = baseCharacter.tCharactersId;
        beforeTCharactersAttack = baseCharacter.tCharactersAttack;
        beforeTCharactersLevel = baseCharacter.tCharactersLevel;
        beforeTCharactersLoveLevel = baseCharacter.tCharactersLoveLevel;
        beforeTCharactersLoveExp = baseCharacter.tCharactersLoveExp;

        //Update時刻に使用
        characterBefore.mCharactersId = beforeMCharactersId;
        characterBefore.tCharactersId = beforeTCharactersId;
        characterBefore.tCharactersAttack = beforeTCharactersAttack;
        characterBefore.tCharactersLevel = beforeTCharactersLevel;
        characterBefore.tCharactersLoveLevel = beforeTCharactersLoveLevel;
        characterBefore.tCharactersLoveExp = beforeTCharactersLoveExp;

        var characterDataCtrl = new CharacterDataCtrl();
        //キャラクター情報はDBの中から持ってくることになる
        if(baseCharacter.tCharactersLevel < 99) {
            // Experience is added only while the level is below 99. Each pass of the loop consumes
            // one level's worth and raises the level.
            baseCharacter.tCharactersExp += mExpToGetValue;
            var levelMaxExp = baseCharacter.mCharacterLevelsMaxExp;
            // Example: 50 experience plus 180 gained against a max of 100 leaves 130. That is
            // level +1 with 30 left, if the new max from getMaxExp exceeds 30.
            while(baseCharacter.tCharactersExp >= levelMaxExp) {
                Debug.Log("baseCharacter.tCharactersExp : " + baseCharacter.tCharactersExp + " levelMaxExp : " + levelMaxExp);
                isLevelUpOccured = true;
                baseCharacter.tCharactersExp -= levelMaxExp;
                baseCharacter.tCharactersLevel++;
                // The new max and the attack bonus come from CharacterDataCtrl after the level has
                // been incremented, so they are based on the new level.
                var newLoveExp = characterDataCtrl.getMaxExp(baseCharacter);
                levelMaxExp = newLoveExp;
                var attackPlus = characterDataCtrl.getAttackPlusValue(baseCharacter);
                baseCharacter.mCharacterLevelsMaxExp = newLoveExp;
                baseCharacter.tCharactersAttack += attackPlus;
                // At level 99 both the max and the experience are zeroed and the loop stops. This
                // is what later makes the gauges show empty.
                if(baseCharacter.tCharactersLevel >= 99) {
                    baseCharacter.mCharacterLevelsMaxExp = 0;
                    baseCharacter.tCharactersExp = 0;
                    break;
                }
                // Yields one frame per level gained.
                yield return null;
            }
        }

        //キャラクター情報はDBの中から持ってくることになる
        if(baseCharacter.tCharactersLoveLevel < 30) {
            // Same loop for love experience, capped at love level 30, with getMaxLoveExp supplying
            // each new max.
            baseCharacter.tCharactersLoveExp += mLoveExpToGetValue;
            var loveLevelMaxExp = baseCharacter.mLoveLevelsMaxExp;
            // Example: love experience 40 plus 70 against a max of 100 leaves 10 at love level +1.
            while(baseCharacter.tCharactersLoveExp >= loveLevelMaxExp) {
                Debug.Log("loveExp : " + baseCharacter.tCharactersLoveExp + " LovelevelMaxExp : " + loveLevelMaxExp);
                isLoveLevelUpOccured = true;
                baseCharacter.tCharactersLoveExp -= loveLevelMaxExp;
                baseCharacter.tCharactersLoveLevel++;
                var newLoveLevelExp = characterDataCtrl.getMaxLoveExp(baseCharacter);
                loveLevelMaxExp = newLoveLevelExp;
                baseCharacter.mLoveLevelsMaxExp = loveLevelMaxExp;
                // At love level 30, the love experience and its max are zeroed and the loop stops.
                if(baseCharacter.tCharactersLoveLevel >= 30) {
                    baseCharacter.tCharactersLoveExp = 0;
                    baseCharacter.mLoveLevelsMaxExp = 0;
                    break;
                }
                yield return null;
            }
        }

        // The attack from the materials is added after all the level-up attack bonuses.
        baseCharacter.tCharactersAttack += mAttackToGetValue;

        //BaseへＰａｒａｍｅｔｅｒが変わったかをＰａｓｓ
        characterAfter = new CharacterEntity();
        characterAfter = baseCharacter;
        // After this, mBaseCharacter holds the updated stats that are sent to the server and used
        // by the result screen.
        mBaseCharacter = characterAfter;

        //更新後のCharacter情報をDBに送る
        yield return StartCoroutine(updateTCharacters(baseCharacter));
        // Redraws the stats once the save and the game data refresh have finished.
        setBaseCharacter(baseCharacter);

        //更新後使われたItemsをDBに送る
        yield return StartCoroutine(useItems());

    }

    //
    // DBにCharacterの情報を更新する
    //
    private IEnumerator updateTCharacters(CharacterEntity pCharacter) {

        // Writes the character to the local database and the API in the same frame, then waits for
        // only the API callback.
        isTCharactersUpdated = false;
        var chara = new CharacterEntity[1];
        chara[0] = new CharacterEntity();
        chara[0] = pCharacter;
        // Both updates receive the same one-element array holding pCharacter.
        SingletonMonoBehaviour<DatabaseThread>.Instance.CharacterUpdate(chara);
        SingletonMonoBehaviour<BGApi_character>.Instance.CharacterUpdate(chara, updateTCharactersCallBack);

        // If the API callback never fires, this loop waits forever and the chain never reaches
        // item consumption.
        while (!isTCharactersUpdated) {
            yield return null;
        }


        //ゲームデータを更新する

        yield return StartCoroutine(GameCtrl.GetInstance().setTCharaDataAll());
        // Shared character data is reloaded from GameCtrl in order: all characters first, then the
        // current one, then the team.
        GameCtrl.GetInstance().setTCharaData();
        yield return StartCoroutine(GameCtrl.GetInstance().setTeamCharaData());

        yield return null;
    }

    /// <summary>
    /// Any response sets the flag, whatever its content.
    /// </summary>
    private void updateTCharactersCallBack(IDictionary ret) {
        Debug.Log("updateTCharactersCallBack");
        isTCharactersUpdated = true;
    }

    //
    // UserDBから選択されたデータの所持数を持ってくる
    //
    private int getVolume(List<TItems> pTItemsList, int pTItemsId)
    {
        // Returns the volume of the first entry whose id matches, or 0 if there is none.
        for (var i = 0; i < pTItemsList.Count; i++)
        {
            if (pTItemsList[i].id == pTItemsId)
            {
                return pTItemsList[i].volume;
            }
        }

        return 0;
    }

    //
    // TItmesから持つアイテムだったら
    // 存在したらTrue <-> ないならFalse
    //
    private bool isContainsItem(List<TItems> pTItems, int pMItemsId) {
        // Returns true if any entry has the given master item ID.
        for(var i = 0; i < pTItems.Count; i++) {
            if(pTItems[i].mItemsId == pMItemsId) {
                return true;
            }
        }

        return false;
    }

    //
    // アイテムの消費処理
    //
    private IEnumerator useItems() {
        // Builds new owned volumes by counting how often each item was picked and subtracting that
        // count from the latest owned list.
        var selectedItemsList = mMaterialSelectionmenuCtrl.mBtnItemIconSelected;//BtnItemIconCtrlのリストが持つ
        var mItemDataCtrl = new ItemDataCtrl();
        var nowTItemsList = new List<TItems>();

        //最新のアイテムを持ってくる
        nowTItemsList = mItemDataCtrl.getTItemsList();

        //所持数の変化をみるresultItemsList
        var usedTItemsList = new List<TItems>();
        // One counter per owned entry, all starting at zero, paired with nowTItemsList by position.
        for(var i = 0; i < nowTItemsList.Count; i++) {
            // Each counter copies its owned entry's mItemsId, so index i of both lists refers to
            // the same item.
            var item = new TItems();
            item.mItemsId = nowTItemsList[i].mItemsId;
            item.volume = 0;
            usedTItemsList.Add(item);
        }

        //Works
        for(var i = 0; i < selectedItemsList.Count; i++) {
            // A picked item whose ID matches no owned entry is not counted.
            PowerUpItemEntity itemEntity = selectedItemsList[i].GetComponent<BtnItemIconCtrl>().mItemEntity;
            var item = new TItems();
            item.mItemsId = itemEntity.mItemsId;
            // Find returns the first matching entry, so if two owned entries share an ID, only the
            // first one is decremented.
            var hasItem = isContainsItem(usedTItemsList, item.mItemsId);
            if(hasItem) {
                // Selecting the same item several times adds one per pick. Example: two picks of
                // item 3 make its slot hold 2.
                usedTItemsList.Find(t => t.mItemsId == item.mItemsId).volume++;
            }
        }

        //使われたものを引き算
        for(var i = 0; i < nowTItemsList.Count; i++) {
            // Example: 5 owned and 2 picks leave 3. Nothing here stops a volume from going below
            // zero.
            nowTItemsList[i].volume -= usedTItemsList[i].volume;
        }

        // Cleared just before the request so that only this call's callback ends the wait.
        useItemsSucceed = false;

        //UPDATE
        SingletonMonoBehaviour<BGApi_item>.Instance.updateItem(nowTItemsList, useItemsCallBack);

        // The coroutine blocks until useItemsCallBack runs.
        while (!useItemsSucceed) {
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Public, and sets the flag for any response.
    /// </summary>
    public void useItemsCallBack(IDictionary ret) {
        Debug.Log("useItemsCallBack!");
        useItemsSucceed = true;
    }

    /// <summary>
    /// Destroys the icons and empties both lists in the material menu. The menu must already exist.
    /// </summary>
    private void emptySelectedItems() {
        emptySelectedItemsContainer();
        mMaterialSelectionmenuCtrl.mBtnItemIconSelected.Clear();
        mMaterialSelectionmenuCtrl.mBtnItemIcon.Clear();
    }

    /// <summary>
    /// Destroy is deferred until the end of the frame, so the child count and the indexes stay
    /// valid during the loop.
    /// </summary>
    private void emptySelectedItemsContainer() {
        var childCount = ITEM_SELECTED_CONTAINER.transform.childCount;
        if (childCount > 0) {
            for (var i = 0; i < childCount; i++) {
                // Every child of the container is removed, not only objects named "ItemsSelected".
                Destroy(ITEM_SELECTED_CONTAINER.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Destroys the material menu's button objects and the children of its icon container. Together
    /// with the cleared lists, this makes actionBtnHexagon rebuild the buttons the next time it
    /// opens.
    /// </summary>
    private void emptyItemsList() {
        var childCount = mMaterialSelectionmenuCtrl.mBtnItemIcon.Count;

        for (var i = 0; i < childCount; i++) {
            Destroy(mMaterialSelectionmenuCtrl.mBtnItemIcon[i]);
        }

        // This condition is read on every pass, but deferred destruction keeps the child count
        // stable within the frame.
        for (var i = 0; i < mMaterialSelectionmenuCtrl.BtnItemIconsContainer.transform.childCount; i++) {
            Destroy(mMaterialSelectionmenuCtrl.BtnItemIconsContainer.transform.GetChild(i).gameObject);
        }

       
    }


    /// <summary>
    /// Asks the main controller to remove the other views, then hides each child of this object.
    /// </summary>
    private IEnumerator removeEverythingFromTheView() {
        mMainCtrl.removeExceptMe(gameObject);

        var childCount = gameObject.transform.childCount;
        for (var i = 0; i < childCount; i++) {
            var obj = this.transform.GetChild(i).gameObject;
            obj.SetActive(false);
        }

        yield return null;
    }

    //
    // 合成アニメの初期化
    //
    private IEnumerator startUnionAnimation(CharacterEntity pCharacter) {
        // The result view is created first, so the animation can be placed relative to it.
        mGirlsUnionResult = Instantiate(GIRLS_UNION_RESULT) as GameObject;
        mGirlsUnionResult.name = GIRLS_UNION_RESULT.name;

        var resultCtrl = mGirlsUnionResult.GetComponent<GirlUnionResultCtrl>();
        // The result screen reuses the current sprite and its per-character offset.
        resultCtrl.setSpritesAndPosition(mGirlSprite.sprite, mGirlSprite.gameObject.transform.localPosition);
        resultCtrl.setResultValues(characterAfter, characterBefore, false, false);

        // The animation is placed 5 units in front of the result view along Z.
        mUnionAnimeObj = Instantiate(_UnionAnimeObj) as GameObject;
        var position = mGirlsUnionResult.transform.position;
        position.z -= 5.0f;
        mUnionAnimeObj.transform.position = position;

        // The selection is cleared only after the animation has played.
        yield return new WaitForSeconds(animationTime);

        // Clears the picks and then the buttons. Both calls need the material menu to exist, which
        // actionBtnPowerUp has already checked.
        emptySelectedItems();

        emptyItemsList();

        // Touch on the result view is routed to this object with "BackFromResult", but it stays
        // disabled until all the effects have played.
        mGirlsUnionResult.GetComponent<TouchUpCtrl>()._RecvObject = gameObject;
        mGirlsUnionResult.GetComponent<TouchUpCtrl>()._RecvMethod = "BackFromResult";
        mGirlsUnionResult.GetComponent<TouchUpCtrl>().enabled = false;

        resultCtrl.moveChara();

        yield return new WaitForSeconds(0.5f);

        // Each level-up effect adds its own wait. Experience plays before love.
        if (isLevelUpOccured) {
            resultCtrl.levelUpEffect(true);
            yield return new WaitForSeconds(resultCtrl.waitingTime);
        }

        if (isLoveLevelUpOccured) {
            resultCtrl.levelUpEffect(false);
            yield return new WaitForSeconds(resultCtrl.waitingTime);
        }

        resultCtrl.successEffect();

        yield return new WaitForSeconds(0.5f);

        resultCtrl.resultScreenFadeIn();

        // In the tutorial, the step advances only when the tutorial scene is "unionGirlComplete".
        if (GameCtrl.GetInstance()._IsTutorial && mMainCtrl.mMainCtrl.mTutorialManager.mScene == "unionGirlComplete") {
            yield return new WaitForSeconds(1.0f);
            mMainCtrl.mMainCtrl.goOnTutorial();
        }

        // Enabled last, so the result can be dismissed only after the fade-in and any tutorial
        // step.
        mGirlsUnionResult.GetComponent<TouchUpCtrl>().enabled = true;



        yield return null;
    }

   

    #endregion

    //
    // 未選択アラート
    //
    private void alertNoItemSelected() {
        // Single-message alert with one OK button. The numeric arguments are layout values passed
        // through to AlertViewCtrl.
        string[] message = { "素材が選択されていません。" };
        string[] btnStrings = { "OK" };
        // This object is passed as the alert's owner.
        AlertViewCtrl.Instance.OpenView(message, gameObject, btnStrings, null, 60, 50, 1.5f, -16f);
    }

    #region button action

    // 戻るボタンアクション
    private void actionBackFromResult()
    {
        // Destroys only the result view. The stats are already refreshed and the selection
        // cleared.
        Destroy(mGirlsUnionResult);

        // In the tutorial, the step advances when the scene is "unionBackToBase".
        if (GameCtrl.GetInstance()._IsTutorial && mMainCtrl.mMainCtrl.mTutorialManager.mScene == "unionBackToBase") {
            mMainCtrl.mMainCtrl.goOnTutorial();
        }
    }

    //
    // 合成画面の６角形のボタンを押すと、合成アイテム選択
    // 画面が遷移する
    //
    private void actionBtnHexagon() {
        // The material menu is created once under the main controller, and this controller is
        // registered with it.
        if (mMainCtrl.mGirlsMaterialSelectionMenu == null) {
			mMainCtrl.mGirlsMaterialSelectionMenu = Instantiate(_MaterialSelectionMenu) as GameObject;
			mMainCtrl.mGirlsMaterialSelectionMenu.name = _MaterialSelectionMenu.name;
			mMainCtrl.mGirlsMaterialSelectionMenu.transform.parent = mMainCtrl.transform;

            mMaterialSelectionmenuCtrl = mMainCtrl.mGirlsMaterialSelectionMenu.GetComponent<GirlsUnionMaterialSelectionCtrl>();
			mMaterialSelectionmenuCtrl.setGirlsUnionItemSelectionCtrl(this.gameObject);
			mMaterialSelectionmenuCtrl.showItemsFromItemBox();
		} else {
			// On reuse, the menu is reactivated and the items are reloaded only if its button list
			// is empty, for example after emptyItemsList.
			mMainCtrl.mGirlsMaterialSelectionMenu.SetActive(true);
            mMaterialSelectionmenuCtrl = mMainCtrl.mGirlsMaterialSelectionMenu.GetComponent<GirlsUnionMaterialSelectionCtrl>();
            // A non-empty list keeps the earlier buttons and selections.
            if (mMaterialSelectionmenuCtrl.mBtnItemIcon.Count <= 0) {
                mMaterialSelectionmenuCtrl.showItemsFromItemBox();
            }
		}

        // The scene state changes before this screen is hidden.
        mMainCtrl.changeScene(CompositionMenuCtrl.COMPOSITION_STATE.GIRLS_MATERIAL_SELECTION);
    

        // In the tutorial, hiding is delayed 0.1 s through Invoke, which finds disactiveSelf by
        // its name string.
        if (GameCtrl.GetInstance()._IsTutorial) {
            Invoke("disactiveSelf", 0.1f);
        } else {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Target of the Invoke call above, so renaming it breaks the tutorial path.
    /// </summary>
    private void disactiveSelf() {
        this.gameObject.SetActive(false);
    }

    //
    // 女の子が変える画面へ移動するボタンアクション
    //
    private void actionBtnChangeGirl() {
        // Returns through the main controller's back action.
        mMainCtrl.actionBtnBack();
    }

    //
    //	パワーアップ
    //
    private void actionBtnPowerUp() {
        // Both the never-opened case and the empty-selection case show the same alert.
        if (mMaterialSelectionmenuCtrl == null) {
            alertNoItemSelected();
            return;
        }

        // Power-up starts only with at least one selected material.
        if (mMaterialSelectionmenuCtrl.mBtnItemIconSelected.Count <= 0) {
            alertNoItemSelected();
        } else {
            //POWERUP KEY
            StartCoroutine(powerUpCoroutine());
        }
    }

    #endregion
}
