/*
 * Drives one enemy on the battle field. It spawns the enemy's sprite under a panel and takes hits
 * whose colour attribute scales the damage. It keeps HP behind a gauge that fades in and out, and
 * checks the danger and dead lines each frame. On death it plays effects, reports the kill and
 * drops items. Bosses also cycle their colour attribute on a timer. The owner must call
 * setTestMonsterGroup and setEnemyChara before the first Update and before hits arrive, since both
 * paths dereference the group, the game manager and the sprite renderer. Most methods share the
 * hp/hpMax, attribute, defaultColor and isInDangerZone fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleMonsterBase : MonoBehaviour
{

    // -------------------------------------------
    // Value defined by Inspector.
    // -------------------------------------------
    public float resetFlgTime = 0.1f;
    /// <summary>
    /// Material put on the spawned monster's SpriteRenderer in returnSetEnemyChara.
    /// </summary>
    public Material sprite_Custom;
    public GameObject _audioCtrl;           // GmaeObj (AudioCtrlForBattle)
    /// <summary>
    /// Parent of the spawned sprite. Hit effects shift and scale it, and Update eases its scale
    /// back to defaultMonsterPnlScale every frame.
    /// </summary>
    public GameObject _monsterPnl;          // GmaeObj
    public float speed;
    public float mSpeed = 0.65f;            // 移動速度

    /// <summary>
    /// Entity whose hp, hpMax, Weight and item drive the Damage overloads. These track HP apart
    /// from the hp field that hit and getDamage use.
    /// </summary>
    public MonsterEntity monster;           // プレハブ

    public GameObject _Bullet;              // GmaeObj
    public GameObject _FireBomb;            // GmaeObj

    /// <summary>
    /// Filled in Start. Index 2 is opaque white, which onDamegeEffect compares against to decide
    /// which way to toggle.
    /// </summary>
    Color[] _DamegeEffectColor;             // ダメージを受けた時のエフェクト色
    public GameObject _gaugeHP;             // クマのHPゲーム
    public GameObject _gaugeHPBox;             // クマのHPゲーム
    /// <summary>
    /// Gauge x scale at full HP, read once in setHPGauge. updateHPGauge scales x by hp / hpMax
    /// times this.
    /// </summary>
    public float defaultGaugeScale;         // クマのHPゲームのスケール
    public Vector3 defaultMonsterPnlScale;
    public GameObject _BossEffect;
    GameObject mBossEffect;
    public GameObject _BossLifeUp;
    GameObject mBossLifeUp;

    // -------------------------------------------
    // Value for Bottle Manager.
    // -------------------------------------------
    private float showHPGaugeCount = 0;
    private float showHPGaugeCountMax = 3;
    private bool isShowingHPGauge = false;
    public BattleMonsterGroup battleMonsterGroup;

    private float gaugeHPFadeTime = 0.2f;

    /// <summary>
    /// Multipliers on defaultMonsterPnlScale for the hit pop. _onDamageEffect uses the critical
    /// value when the hit code is 3 and the normal one otherwise.
    /// </summary>
    private float monsterPnlHitScaleCritical = 1.2f;
    private float monsterPnlHitScaleNormal = 1.1f;

    /// <summary>
    /// Filled by setColorVariationObjects in the order red, blue, green, yellow, purple.
    /// changeColor reads it at index attribute value minus 1.
    /// </summary>
    public List<GameObject> COLOR_VARIATION_ARRAY = new List<GameObject>();

    public GameObject COLOR_VARIATION_RED;
    public GameObject COLOR_VARIATION_BLUE;
    public GameObject COLOR_VARIATION_GREEN;
    public GameObject COLOR_VARIATION_YELLOW;
    public GameObject COLOR_VARIATION_PURPLE;

    Vector3 basePosition;
    Vector3 defaultScale;

    private float fadeTime = 0.3f;

    // -------------------------------------------
    // Variable
    // -------------------------------------------
    public float hp = 300;                  // HP
    public ConstValues.ATTRIBUTE attribute;
    SpriteRenderer spriteRenderer;          // SpriteRenderer
    int imageCount = 0;

    public float hpMax;                      // 最大HP

    bool mFlgDamegeEffect = false;          // ダメージを受けた時のエフェクト用フラグ
    bool mFlgDamegeEffectChk = true;
    public bool isSkillHit = false;
    public bool isBossEnemy = false;

    public  bool hasFever = false;
    public bool hasSkill = false;
    public bool hasCoin = false;
    public int treasureBoxId = 0;
    public int treasureBoxDropRate = 0;
    public MTreasureBoxes mMTreasureBoxes;

    bool AlertFlg = false;                  // アラート表示用のフラグ

    /// <summary>
    /// True while a changeBossColor coroutine is pending, so Update starts only one at a time.
    /// changeBossColor clears it at its end, and Update then schedules the next change.
    /// </summary>
    bool coroutineCheck = false;            // Boss用色違い制御用フラグ

    public bool isSkillTime = false;

    private int mMonsterAnimationNum = 3;
    GameObject mMonsterDefault;
    Animator mMonsterAnimator ;
    bool mOnAnimation = true;

    public GameObject[] bossColorChenge;
    public Animator[] bossChangeAnime;

    private DLManager mDLManager;

    Color defaultColor;
    // 死亡位置フラグ
    BattleGameManager battleGameManager;
    /// <summary>
    /// Set once the monster passes the danger line. It decides which line reachDeadLine tests next
    /// and goes to the score manager on death.
    /// </summary>
    public bool isInDangerZone = false;
    bool isPlayingDeadLineEffect = false;

    /// <summary>
    /// Both line positions are rebuilt every frame in reachDeadLine from the game manager's base
    /// value plus a row offset. checkBlackHoleLine also overwrites deadLinePosition.
    /// </summary>
    public float deadLinePosition;
    public float dangerLinePosition;

    /// <summary>
    /// Distance the panel moves left during the 0.2-second hit effect; the same coroutine moves it
    /// back afterwards.
    /// </summary>
    float KNOCKBACK_VALUE = 0.4f;

    float DEAD_LINE_EFFECT_TIME = 1f;

    /// <summary>
    /// Sound floors this to pick a clip: 1 less, 2 normal, 3 critical. Any other value leaves the
    /// clip as set on the _deadSound prefab.
    /// </summary>
    float typeWhenDead;

    GameObject ExpObj;

    /// <summary>
    /// Objects that hit through hitOnStay within the last hitOnStayTime seconds. Repeat hits from
    /// an object still in the list are ignored.
    /// </summary>
    List<GameObject> expObjects = new List<GameObject>();

    public GameObject _deadSound;
    public AudioClip  SOUND_EXP_LESS;
    public AudioClip  SOUND_EXP_NORMAL;
    public AudioClip  SOUND_EXP_CRITICAL;

    float hitOnStayTime = 0.5f;

    /// <summary>
    /// Set on the killing blow by checkIfIsKilledWithSameColor. It gates dropItems and the second
    /// dead report in destroySelf.
    /// </summary>
    bool isKilledWithSameColor = false;

    /// <summary>
    /// Tint and attribute chosen by changeBossColor. changeBossAttribute applies the attribute
    /// after a delay, and ChangeColor also tints the boss effect sprites.
    /// </summary>
    Color ChangeColor;
    ConstValues.ATTRIBUTE ChangeAttribute;

    void Start()
    {
        isSkillHit = false;
        _DamegeEffectColor = new Color[3];
        _DamegeEffectColor[0] = new Color(1.00f, 0.47f, 0.47f, 1.0f);
        _DamegeEffectColor[1] = new Color(0.47f, 1.00f, 0.47f, 1.0f);
        _DamegeEffectColor[2] = new Color(1.00f, 1.00f, 1.00f, 1.0f);

        // Scales and position are captured before any hit effect runs, because the hit coroutines
        // and Update restore the panel toward these values.
        defaultScale = gameObject.transform.localScale;
        defaultMonsterPnlScale = _monsterPnl.transform.localScale;
        basePosition = gameObject.transform.position;

        // setHPGauge must run first so defaultGaugeScale is known before updateHPGauge divides HP
        // into it.
        setHPGauge();
        setColorVariationObjects();
    }

    /// <summary>
    /// Looks up the treasure box record dropped for pId. A null result means no box. dropItems
    /// spawns a box only when this field is set.
    /// </summary>
    public void setTreasureBoxId( int pId )
    {
        DataCtrl _dataCtrl = new DataCtrl();
        mMTreasureBoxes = _dataCtrl.getMTreasureBoxDropped(pId);
        if (mMTreasureBoxes == null)
        {
            Debug.Log("failed");
        }
        else
        {
            Debug.Log("succeed " + mMTreasureBoxes.itemId);
        }
    }



    // GameObject
    public void setTestMonsterGroup(GameObject pObj)
    {
        // Must be called before the first Update, since tutorialCheck and reachDeadLine
        // dereference battleGameManager and battleMonsterGroup without null checks.
        battleMonsterGroup = pObj.GetComponent<BattleMonsterGroup>();
        battleGameManager = battleMonsterGroup._monsterManager._BattleGameManager;
    }

    // キャラクターのPrefabの差し替え
    public void setEnemyChara(int pMonsterID)
    {
        // Only runs when prefabs do not come from Resources. It clones a scene object named
        // "monsters" plus the three-digit id, so id 7 clones "monsters007". GameObject.Find
        // returns null when no such active object exists.
        GameCtrl _gameCtrl = GameCtrl.GetInstance ();
        if( !_gameCtrl.isPrefabFromResources )
        {
            if (isBossEnemy)
            {
                // Bosses also clone the five colour variants of their block. Only the variants'
                // Animators are used later, by changeBossAttribute.
                bossColorChenge = new GameObject[5];
                bossChangeAnime = new Animator[5];

                string name = "monsters" + pMonsterID.ToString("D3");
                mMonsterDefault = (GameObject)Object.Instantiate(GameObject.Find(name));
                // The boss's own clone stays inactive while the variants are built and is
                // activated again just before returnSetEnemyChara.
                mMonsterDefault.SetActive(false);


                // Round the ID to the first of a block of five that starts at an ID of the form
                // 5k+1, so every colour of the same boss loads the same set. For example, 8
                // becomes 8 - (7 % 5) = 6, and the loop then instantiates monsters006 to
                // monsters010.
                pMonsterID = pMonsterID - (pMonsterID - 1) % 5;

                for (int i = 0; i < 5; i++)
                {
                    name = "monsters" + pMonsterID.ToString("D3");
                    bossColorChenge[i] = (GameObject)Object.Instantiate(GameObject.Find(name));
                    // Variants are parked at y = 100 and deactivated so they never appear on the
                    // field.
                    bossColorChenge[i].transform.position = new Vector3(0, 100, 0);
                    bossChangeAnime[i] = bossColorChenge[i].GetComponent<Animator>();
                    bossColorChenge[i].SetActive(false);
                    pMonsterID += 1;
                }

            }
            else
            {
                string name = "monsters" + pMonsterID.ToString("D3");
                Debug.Log("name: " + name );

                mMonsterDefault = (GameObject)Object.Instantiate(GameObject.Find(name));
            }
            mMonsterDefault.SetActive(true);
            returnSetEnemyChara();
        }
    }

    public void returnSetEnemyChara()
    {
        // Tags the clone, sets its layer and adds ChildColliderTrigger. It then places it at the
        // panel's local origin so panel movement carries the sprite.
        mMonsterDefault.tag = "Monsters";
        mMonsterDefault.layer = 13;

        mMonsterDefault.AddComponent<ChildColliderTrigger>();

        // モストス本体配置
        mMonsterDefault.transform.parent = _monsterPnl.transform;
        mMonsterDefault.transform.localPosition = new Vector3(0, 0, 0);

        spriteRenderer = mMonsterDefault.GetComponent<SpriteRenderer>();
        spriteRenderer.material = sprite_Custom;
        // Mid-gray base tint. Hit effects restore the sprite to defaultColor, and bosses later
        // replace it with their colour tint.
        defaultColor = new Color(0.5f, 0.5f,0.5f, 1.0f);
        spriteRenderer.color = defaultColor;
    }

    public SpriteRenderer getEnemySpriteRenderer()
    {
        return spriteRenderer;
    }

    /// <summary>
    /// Finds the child named "_Gauge_HP" when none was assigned; if several match, the last one
    /// wins. It then records the full-HP scale.
    /// </summary>
    void setHPGauge()
    {
        _gaugeHPBox.SetActive(true);

        if (_gaugeHP == null)
        {
            int childcount = transform.childCount;
            for (int i = 0; i < childcount; ++i)
            {
                if (transform.GetChild(i).gameObject.name == "_Gauge_HP")
                {
                    _gaugeHP = transform.GetChild(i).gameObject;
                }
            }
        }
        defaultGaugeScale = _gaugeHP.transform.localScale.x;

        // Fades the box to alpha 0 in zero time, and hideHp then deactivates it. The gauge
        // therefore starts hidden until getDamage shows it.
        iTween.FadeTo(_gaugeHPBox, iTween.Hash("a", 0, "time", 0, "oncomplete", "hideHp", "oncompletetarget", this.gameObject));
    }

    void hideHp()
    {
        _gaugeHPBox.SetActive(false);
    }

    // ダメージ用メソッド
    public void Damage(string pVal)
    {
        // Expects "power,weight", for example "30,2", which calls Damage(30, 2, 2). Both weight
        // arguments come from the second field. Fewer than two fields or non-numeric text makes
        // indexing or Parse throw.
        string[] tArray = pVal.Split(',');

        float _power = float.Parse(tArray[0]);
        int _weight1 = int.Parse(tArray[1]);
        int _weight2 = int.Parse(tArray[1]);

        Damage(_power, _weight1, _weight2);
    }

    /// <summary>
    /// Uses weight and speed of 1, so the flash starts only when the monster's Weight is below 1.
    /// </summary>
    public void Damage(float damageVal)
    {
        Damage(damageVal,1,1);
    }

    public void Damage(float damageVal,float pWeight,float pSpeed)
    {
        // Works on monster.hp, not on the hp field, so this path does not move the HP gauge.
        monster.hp -= damageVal;

        bool evFlag = true;

        // evFlag false at or below 30% HP makes onDamegeEffect cycle three colours instead of
        // toggling white.
        if (monster.hp / monster.hpMax <= 0.3f)
        {
            evFlag = false;
        }

        // Negative when pWeight × pSpeed exceeds the monster's Weight. For example, Weight 3 with
        // weight 2 and speed 2 gives 0.008 × (3 − 4) = −0.008, which starts the flash.
        float _rtnID = 0.008f * (monster.Weight - (pWeight * pSpeed));
        
        if (_rtnID < 0)
        {
            mFlgDamegeEffectChk = true;
            // The flash loop keeps running until offDamegeEffect clears mFlgDamegeEffect 0.3
            // seconds later.
            StartCoroutine(onDamegeEffect(evFlag, _monsterPnl));
            StartCoroutine(offDamegeEffect(0.3f, _monsterPnl));
        }

        // HPが0になったら死亡する.
        if (monster.hp <= 0)
        {
            // On death, any carried item is moved to the monster and shown before the scene object
            // gets ClearCheck and DeadEffect starts.
            if (monster.item != null)
            {
                monster.item.transform.position = gameObject.transform.position;
                monster.item.SetActive(true);
            }

            GameObject.Find("Sc05Battle").SendMessage("ClearCheck", monster);

            DeadEffect();
        }
    }

    /// <summary>
    /// Hit feedback used by getDamage. It tints the sprite gray (0.58 on code 3, 0.52 otherwise),
    /// tilts it 10°, knocks the panel back and pops its scale over 0.15 seconds. After 0.2 seconds
    /// it undoes the tilt and shift, so overlapping hits cancel out once all have finished.
    /// </summary>
    IEnumerator _onDamageEffect(bool pEffectFlg, GameObject pGameObject, float pNumber)
    {
        Debug.Log("___________onDamegeEffect *** " + pGameObject);
        if( mMonsterAnimator != null )
        {
            mMonsterAnimator.SetBool( "isIdol", true );
        }
        float whiteValue = 0.6f;
        Debug.Log("pNumber" + pNumber);
        float hitScale;
        if (pNumber == 3)
        {
            whiteValue = 0.58f;
            hitScale = monsterPnlHitScaleCritical;
        }
        else
        {
            whiteValue = 0.52f;
            hitScale = monsterPnlHitScaleNormal;
        }
        Color colorBefore = spriteRenderer.color;
        Color white = new Color(whiteValue, whiteValue, whiteValue, 1.0f);

        spriteRenderer.color = white;
        mMonsterDefault.transform.Rotate(0, 0, 10);
        _monsterPnl.transform.Translate(new Vector3(-KNOCKBACK_VALUE, 0, 0));
        iTween.ScaleTo(_monsterPnl, iTween.Hash("time", 0.15f, "scale", defaultMonsterPnlScale * hitScale));
        yield return new WaitForSeconds(0.2f);
        mMonsterDefault.transform.Rotate(0, 0, -10);
        _monsterPnl.transform.Translate(new Vector3(KNOCKBACK_VALUE, 0, 0));
        // Restores defaultColor rather than colorBefore, so a boss whose tint changed mid-hit ends
        // on the new tint.
        spriteRenderer.color = defaultColor;

        mOnAnimation = true;
        if( mMonsterAnimator != null && !isSkillTime )
        {
            mMonsterAnimator.SetBool( "isIdol", false );
        }
    }

    /// <summary>
    /// Flash loop for the Damage path. Every 0.02 seconds it either toggles between white and
    /// defaultColor (pEffectFlg) or steps through the three effect colours. It ends when
    /// offDamegeEffect clears the flag, which at 0.3 seconds is about 15 ticks. It always finishes
    /// on white.
    /// </summary>
    IEnumerator onDamegeEffect(bool pEffectFlg, GameObject pGameObject)
    {
        Debug.Log("OLD___________onDamegeEffect *** " + pGameObject);
        int pCounter = 0;
        mFlgDamegeEffect = true;
        mOnAnimation = false;
        mMonsterAnimator.SetBool( "isIdol", true );

        if (mFlgDamegeEffectChk == true)
        {
            while (mFlgDamegeEffect == true)
            {
                mFlgDamegeEffectChk = false;
                yield return new WaitForSeconds(0.02f);

                if (pEffectFlg == true)
                {
                    if (pGameObject.GetComponent<SpriteRenderer>().color == _DamegeEffectColor[2])
                    {
                        pGameObject.GetComponent<SpriteRenderer>().color = defaultColor;
                    }
                    else
                    {
                        pGameObject.GetComponent<SpriteRenderer>().color = _DamegeEffectColor[2];
                    }
                }
                else
                {
                    pGameObject.GetComponent<SpriteRenderer>().color = _DamegeEffectColor[pCounter];
                    pCounter++;
                    if (pCounter >= _DamegeEffectColor.Length)
                    {
                        pCounter = 0;
                    }
                }

            }
            pGameObject.GetComponent<SpriteRenderer>().color = _DamegeEffectColor[2];
        }

    }

    /// <summary>
    /// Ends the flash after pWaitTime. It sets white, stops the loop in onDamegeEffect and returns
    /// the animator to its non-idle state.
    /// </summary>
    IEnumerator offDamegeEffect(float pWaitTime, GameObject pGameObject)
    {
        yield return new WaitForSeconds(pWaitTime);
        pGameObject.GetComponent<SpriteRenderer>().color = _DamegeEffectColor[2];
        mFlgDamegeEffect = false;
        mOnAnimation = true;
        mMonsterAnimator.SetBool( "isIdol", false);
    }

    /// <summary>
    /// チュートリアルのシーケンス遷移判定
    /// </summary>
    /// <returns></returns>
    private bool checkIsTooCloseWhenTutorial()
    {
        // True once the monster reaches x = −16 or further right.
        if (transform.position.x >= -16.0f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only during the tutorial scene "battleCongratShot". It halts the advance of every monster
    /// once this one reaches the x limit.
    /// </summary>
    private void tutorialCheck()
    {
        if (battleGameManager.checkIsTutorial() && battleGameManager.mTutorialManager.mScene == "battleCongratShot")
        {
            bool isCloseX = checkIsTooCloseWhenTutorial();
            if (isCloseX)
            {
                battleGameManager._monsterManager.stopMonstersComingForward();
            }
        }
    }

    void Update()
    {
        // Line checks run before the off-screen check, so a monster crossing x = 20 still gets its
        // danger and dead line handling in that frame.
        tutorialCheck();
        reachDeadLine();
        updateHPGauge();
        outOfScreenCheck();     // 画面外に行ったらカウントから除外する
        // Boss用
        if (coroutineCheck == false && isBossEnemy == true)
        {
            coroutineCheck = true;
            // Started by name so that changeColor can stop it with
            // StopCoroutine("changeBossColor").
            StartCoroutine("changeBossColor", 5f);
        }
        // Eases the panel back toward its default scale every frame, undoing the hit pop from
        // _onDamageEffect over about 0.5 seconds.
        iTween.ScaleUpdate(_monsterPnl, iTween.Hash("time", 0.5f, "scale", defaultMonsterPnlScale));
    }

    /// <summary>
    /// The int is cast to the enum unchecked. The attribute tables treat unknown values through
    /// their default branches, and setColorOfHPGauge indexes ATTRIBUTE_COLORS with it.
    /// </summary>
    public void setAttribute( int attrNumber )
    {
        attribute = (ConstValues.ATTRIBUTE)attrNumber;
    }

    /// <summary>
    /// Sets current and maximum together. Call it before any hit, since updateHPGauge and getDamage
    /// clamp against hpMax.
    /// </summary>
    public void setHP(float pHitPoint)
    {
        hp = pHitPoint;
        hpMax = pHitPoint;
    }

    /// <summary>
    /// Leaves the danger zone, drops this monster from the group's list and asks the group to play
    /// the dead-line effect and reset its list.
    /// </summary>
    public void resetDeadlineEffectFlg()
    {
        isInDangerZone = false;
        battleMonsterGroup.removeMonsterFromList(this.gameObject);
        battleMonsterGroup.deadLineEffectAndResetMonsterFromList();

    }

    /// <summary>
    /// Invoked after resetFlgTime to let reachDeadLine resume its checks.
    /// </summary>
    public void resetFlg()
    {
        isPlayingDeadLineEffect = false;
    }

    /// <summary>
    /// Tests the dead line while in the danger zone and the danger line otherwise. Each line is
    /// shifted right by row. Rows y = ±2 add 0.3, and rows y = ±4 add 0.8 for the dead line or 0.9
    /// for the danger line. With DEADLINE_POS 10 and y = −4, the dead line is at 10.8. The row test
    /// uses exact equality, so any other y keeps the base value.
    /// </summary>
    void reachDeadLine()
    {
        if( isPlayingDeadLineEffect )
        {
            return;
        }

        // 死線通貨判定
        if (isInDangerZone)
        {
            deadLinePosition = battleMonsterGroup._monsterManager._BattleGameManager.DEADLINE_POS;
            if (transform.position.y == 0)
            {
                deadLinePosition = deadLinePosition;
            }
            else if (transform.position.y == -2)
            {
                deadLinePosition = deadLinePosition + 0.3f;
            }
            else if (transform.position.y == -4)
            {
                deadLinePosition = deadLinePosition + 0.8f;
            }
            else if (transform.position.y == 2)
            {
                deadLinePosition = deadLinePosition + 0.3f;
            }
            else if (transform.position.y == 4)
            {
                deadLinePosition = deadLinePosition + 0.8f;
            }
            // Crossing the dead line pauses this monster's checks for resetFlgTime, resets the
            // group list and triggers the manager's dead-line effect.
            if (transform.position.x >= deadLinePosition)
            {
                isPlayingDeadLineEffect = true;
                resetDeadlineEffectFlg();
                Debug.Log("deadendView");
                battleMonsterGroup._monsterManager.deadLineEffect();
                Invoke("resetFlg", resetFlgTime);
            }
        }
        else
        {
            dangerLinePosition = battleMonsterGroup._monsterManager._BattleGameManager.DANGERLINE_POS;
            if (transform.position.y == 0)
            {
                dangerLinePosition = dangerLinePosition;
            }
            else if (transform.position.y == -2)
            {
                dangerLinePosition = dangerLinePosition + 0.3f;
            }
            else if (transform.position.y == -4)
            {
                dangerLinePosition = dangerLinePosition + 0.9f;
            }
            else if (transform.position.y == 2)
            {
                dangerLinePosition = dangerLinePosition + 0.3f;
            }
            else if (transform.position.y == 4)
            {
                dangerLinePosition = dangerLinePosition + 0.9f;
            }
            // Crossing the danger line enters the zone, registers this monster with the group and
            // starts the alert. AlertFlg records that this monster raised it.
            if (transform.position.x >= dangerLinePosition)
            {
                AlertFlg = true;
                Debug.Log("dangerLinePosition");
                isInDangerZone = true;
                battleMonsterGroup.addMonsterToList(this.gameObject);
                battleMonsterGroup._monsterManager.startAlert();

            }
            else
            {
                // While behind the danger line and any alert is ringing, this monster also runs
                // the group reset and pauses its own checks for resetFlgTime.
                if (battleMonsterGroup._monsterManager.isAlertRinging)
                {
                    isPlayingDeadLineEffect = true;
                    resetDeadlineEffectFlg();
                    Invoke("resetFlg", resetFlgTime);
                }
                // Only the monster that raised the alert stops it here, once it is back behind the
                // line.
                if (AlertFlg)
                {
                    AlertFlg = false;
                    battleMonsterGroup._monsterManager.stopAlert();
                }
            }
        }
    }

    /// <summary>
    /// Bosses are exempt. A normal monster at or past x = pLinePos gets isSkillHit, which makes
    /// DeadEffect skip its explosion and destroy path.
    /// </summary>
    public void checkBlackHoleLine(float pLinePos)
    {
        if (isBossEnemy)
        {
            return;
        }
        deadLinePosition = pLinePos;
        if (transform.position.x >= deadLinePosition)
        {
            isSkillHit = true;
        }
    }

    /// <summary>
    /// Pulls the monster into pTarget. If the target is level with it or to its right, it first
    /// turns the monster 180° about y. The move takes 0.7 seconds and ends in stopAnima. The shrink
    /// to zero starts after 0.2 seconds and lasts 1 second, so stopAnima deactivates the object
    /// before the shrink completes. The computed time is only logged.
    /// </summary>
    public void BlackHoleAnimation(GameObject pTarget)
    {
        float velocity = pTarget.transform.position.x - this.gameObject.transform.position.x;
		float time = Mathf.Abs( velocity );
        Debug.Log("TIME********* : " + time);
        if( pTarget.transform.position.x >= this.gameObject.transform.position.x )
        {
            Debug.Log("Rotate********* : ");
            iTween.RotateTo(this.gameObject, iTween.Hash("y", 180, "time", 0.1f));
            this.gameObject.transform.Rotate(new Vector3(0.0f, 180.0f ,0.0f));
        }
        iTween.MoveTo(this.gameObject, iTween.Hash(
            "x", pTarget.transform.position.x,
            "y", pTarget.transform.position.y,
            "z", pTarget.transform.position.z,
            "time", 0.7f,
            "easetype", iTween.EaseType.easeInCubic, "oncompletetarget", this.gameObject, "oncomplete", "stopAnima"));
        iTween.ScaleTo(this.gameObject,
            iTween.Hash("x", 0.0f, "y", 0.0f, "z", 0.2f, "time", 1.0f, "delay", 0.2f, "easetype", iTween.EaseType.easeInCubic)
        );
    }

    private void RedirectedOnTriggerEnter(Collider collider)
    {
    }

    private void RedirectedOnTriggerStay(Collider collider)
    {
    }

    /// <summary>
    /// Hits with code 2: normal 1.0 multiplier and a flash, with no colour bonus.
    /// </summary>
    public void hit(float pDamage)
    {
        getDamage(2, pDamage);
    }

    /// <summary>
    /// Returns the hit code for the caller. It is 2 for normal, 3 for a colour match and 4 for a
    /// boss healed by a wrong colour. A killing blow turns a match into 6 and any other code into
    /// 5. For example, a RED monster hit by bullet 1 returns 3, or 6 if it dies.
    /// </summary>
    public float hit(ConstValues.ATTRIBUTE pAttribute, float pImpactValue)
    {
        Debug.Log("++++++++++++hit");
        int pType = (int)pAttribute;
        float rtnID = attributeFix(pType);
        if (getDamage(rtnID, pImpactValue))
        {
            if (rtnID == 3)
            {
                rtnID = 6;
            }
            else
            {
                rtnID = 5;
            }
        }
        return rtnID;
    }

    /// <summary>
    /// Like hit, but a second hit from the object that hit last returns 6 with no damage. Only the
    /// most recent object is remembered, so hits from A, B, A all apply.
    /// </summary>
    public float hitExp(ConstValues.ATTRIBUTE pAttribute, float pImpactValue,GameObject pObj)
    {
        if (ExpObj == pObj)
        {
            Debug.Log("++++++++++++return");

            return 6;
        }
        ExpObj = pObj;
        Debug.Log("++++++++++++hit");
        int pType = (int)pAttribute;
        float rtnID = attributeFix(pType);
        if (getDamage(rtnID, pImpactValue))
        {
            if (rtnID == 3)
            {
                rtnID = 6;
            }
            else
            {
                rtnID = 5;
            }
        }
        return rtnID;
    }

    bool isEqualExpObjectAndBullet()
    {
        return false;
    }

    /// <summary>
    /// Ignores a repeat from any object that already hit within hitOnStayTime and returns −1 with
    /// no damage. Otherwise it records the object, applies damage and returns the attributeFix
    /// code, or 4 on a kill. Entries for destroyed objects compare as null and are skipped.
    /// </summary>
    public float hitOnStay(GameObject pObj,ConstValues.ATTRIBUTE pAttribute, float pImpactValue)
    {
        Debug.Log("++++++++++++hitOnStay");



        foreach (GameObject obj in expObjects)
        {
            if (obj != null)
            {
                Debug.Log("obj.name : " + obj.name);

                if (pObj == obj)
                {
                    Debug.Log("Same explositon");
                    return -1;
                }
                else if (isEqualExpObjectAndBullet())
                {
                    return -1;
                }
            }
            else
            {
                continue;
            }
        }

        expObjects.Add(pObj);
        Debug.Log("New to me");

        int pType = (int)pAttribute;
        float rtnID = attributeFix(pType);
        if (getDamage(rtnID, pImpactValue))
        {
            rtnID = 4;
        }

        StartCoroutine(removeHitObj(pObj,hitOnStayTime));
        return rtnID;
    }

    /// <summary>
    /// Frees the object for a new hit after pTime. An object destroyed in the meantime stays in the
    /// list as a null entry, which hitOnStay skips.
    /// </summary>
    IEnumerator removeHitObj(GameObject pObj,float pTime)
    {
        yield return new WaitForSeconds(pTime);
        if (pObj != null)
        {
            // 中途で消える可能性アリ
            expObjects.Remove(pObj);
        }
    }

    /// <summary>
    /// Bullet type 0 gives code 3, full colour damage, against every monster. Other types go to the
    /// table for normal monsters or for bosses.
    /// </summary>
    float attributeFix(int pBullet)
    {
        float rtnID = 2;

        if (pBullet == 0)
        {
            rtnID = 3;//絵文字なし
            return rtnID;
        }

        if (!isBossEnemy)
        {
            rtnID = attributeFixForNormal(pBullet);
        }
        else
        {
            rtnID = attributeFixForBoss(pBullet);
        }
        return rtnID;
    }

    /// <summary>
    /// Returns 3 when the bullet type matches the monster's colour (RED 1, BLUE 2, GREEN 3, YELLOW
    /// 4, PURPLE 5) and 2 otherwise.
    /// </summary>
    float attributeFixForNormal(int pBullet)
    {
        float rtnID = 2;

        switch (attribute)
        {
            case ConstValues.ATTRIBUTE.RED:
                if (pBullet == 1)
                {
                    rtnID = 3;
                }
                else
                {
                    rtnID = 2;
                }
                break;
            case ConstValues.ATTRIBUTE.BLUE:
                if (pBullet == 2)
                {
                    rtnID = 3;
                }
                else
                {
                    rtnID = 2;
                }
                break;
            case ConstValues.ATTRIBUTE.GREEN:
                if (pBullet == 3)
                {
                    rtnID = 3;
                }
                else
                {
                    rtnID = 2;
                }
                break;
            case ConstValues.ATTRIBUTE.YELLOW:
                if (pBullet == 4)
                {
                    rtnID = 3;
                }
                else
                {
                    rtnID = 2;
                }
                break;
            case ConstValues.ATTRIBUTE.PURPLE:
                if (pBullet == 5)
                {
                    rtnID = 3;
                }
                else
                {
                    rtnID = 2;
                }
                break;
            default:
                rtnID = 2;
                break;
        }
        return rtnID;
    }

    /// <summary>
    /// Same matches as for normal monsters, but a non-matching coloured bullet returns 4, which
    /// getDamage turns into healing. A monster with attribute NONE always gets 2.
    /// </summary>
    float attributeFixForBoss(int pBullet)
    {
        float rtnID = 2;

        switch (attribute)
        {
            case ConstValues.ATTRIBUTE.RED:
                if (pBullet == 1)
                {
                    rtnID = 3;
                }
                else if (pBullet == 0)
                {
                    rtnID = 2;
                }
                else
                {
                    rtnID = 4;
                }
                break;
            case ConstValues.ATTRIBUTE.BLUE:
                if (pBullet == 2)
                {
                    rtnID = 3;
                }
                else if (pBullet == 0)
                {
                    rtnID = 2;
                }
                else
                {
                    rtnID = 4;
                }
                break;
            case ConstValues.ATTRIBUTE.GREEN:
                if (pBullet == 3)
                {
                    rtnID = 3;
                }
                else if (pBullet == 0)
                {
                    rtnID = 2;
                }
                else
                {
                    rtnID = 4;
                }
                break;
            case ConstValues.ATTRIBUTE.YELLOW:
                if (pBullet == 4)
                {
                    rtnID = 3;
                }
                else if (pBullet == 0)
                {
                    rtnID = 2;
                }
                else
                {
                    rtnID = 4;
                }
                break;
            case ConstValues.ATTRIBUTE.PURPLE:
                if (pBullet == 5)
                {
                    rtnID = 3;
                }
                else if (pBullet == 0)
                {
                    rtnID = 2;
                }
                else
                {
                    rtnID = 4;
                }
                break;
            case ConstValues.ATTRIBUTE.NONE:
                rtnID = 2;
                break;
            default:
                rtnID = 4;
                break;
        }
        return rtnID;
    }

    /// <summary>
    /// Alternative colour table. It returns 3 for one bullet type per colour and, for RED, BLUE and
    /// GREEN, returns 1 for another type, which getDamage halves. All other types get 2.
    /// </summary>
    float _attributeFix(int bullet)
    {
        float rtnID = 2;

        switch (attribute)
        {
            case ConstValues.ATTRIBUTE.RED:
                if (bullet == 2)
                {
                    rtnID = 3;
                }
                else if (bullet == 3)
                {
                    rtnID = 1;
                }
                else
                {
                    rtnID = 2;
                }
                break;
            case ConstValues.ATTRIBUTE.BLUE:
                if (bullet == 3)
                {
                    rtnID = 3;
                }
                else if (bullet == 1)
                {
                    rtnID = 1;
                }
                else
                {
                    rtnID = 2;
                }
                break;
            case ConstValues.ATTRIBUTE.GREEN:
                if (bullet == 1)
                {
                    rtnID = 3;
                }
                else if (bullet == 2)
                {
                    rtnID = 1;
                }
                else
                {
                    rtnID = 2;
                }
                break;
            case ConstValues.ATTRIBUTE.YELLOW:
                if (bullet == 5)
                {
                    rtnID = 3;
                }
                else
                {
                    rtnID = 2;
                }
                break;
            case ConstValues.ATTRIBUTE.PURPLE:
                if (bullet == 4)
                {
                    rtnID = 3;
                }
                else
                {
                    rtnID = 2;
                }
                break;
            default:
                rtnID = 2;
                break;
        }
        return rtnID;
    }

    // しんだときの処理
    void DeadEffect()
    {
        // Runs only when the monster was not caught by a black-hole line. It spawns the fire bomb
        // 0.5 in front, parented to the monster's parent so it outlives the monster, and fades and
        // removes it after 0.8 seconds. It then disables the collider against further hits, fades
        // the panel and destroys the monster after fadeTime.
        if (!isSkillHit)
        {
            GameObject _effect = Instantiate(_FireBomb, new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.5f), _FireBomb.transform.rotation) as GameObject;
            _effect.transform.parent = gameObject.transform.parent;
            iTween.FadeTo(_effect, iTween.Hash("alpha", 0.0f, "time", fadeTime + 0.5f));
            Destroy(_effect, fadeTime + 0.5f);
            _monsterPnl.GetComponentInChildren<BoxCollider>().enabled = false;
            Sound();
            iTween.FadeTo(_monsterPnl, iTween.Hash("alpha", 0.0f, "time", fadeTime));
            destroySelf(fadeTime);
        }
    }

    /// <summary>
    /// 画面端で倒せずにカウントされずに残っているモンスターを消去する
    /// </summary>
    void outOfScreenCheck()
    {
        // Removes a monster that slipped past x = 20 without dying. It goes through destroySelf,
        // so the same reports, score and drop checks run as for a kill.
        if (transform.position.x >= 20.0f )  // 右端
        {
            destroySelf(0);
        }
    }

    /// <summary>
    /// Spawns a copy of the _deadSound object at the volume from ConstValues and plays it. The clip
    /// is chosen from typeWhenDead.
    /// </summary>
    void Sound()
    {
        GameObject _sound = Instantiate(_deadSound, _deadSound.transform.position, _deadSound.transform.rotation) as GameObject;
        AudioSource _audio = _sound.GetComponent<AudioSource>();
        _audio.volume = ConstValues.SOUND_DEAD_VOLUME;

        switch (Mathf.FloorToInt(typeWhenDead))
        {
            case 1:
                _audio.clip = SOUND_EXP_LESS;
                break;
            case 2:
                _audio.clip = SOUND_EXP_NORMAL;
                break;
            case 3:
                _audio.clip = SOUND_EXP_CRITICAL;
                break;
        }

        _audio.Play();

    }

    /// <summary>
    /// Final teardown shared by deaths, the off-screen check and the black hole. It schedules the
    /// group's check 0.5 seconds after pTime and starts scoring. It reports the death once, or
    /// twice when the kill matched colour. Then it drops items, tells the group, plays the sound,
    /// empties the gauge and destroys the gauge box 0.5 seconds after the monster.
    /// </summary>
    void destroySelf( float pTime = 0 )
    {
		battleMonsterGroup.checkMonstersInGroup(pTime + 0.5f);
        battleMonsterGroup._monsterManager._BattleGameManager._ScoreManager.startScoreMethod(transform.position, isInDangerZone, isKilledWithSameColor, isBossEnemy);

        battleMonsterGroup._monsterManager._BattleGameManager.MonsterDeadReport( this.gameObject , false );
        if (isKilledWithSameColor)
        {
            battleMonsterGroup._monsterManager._BattleGameManager.MonsterDeadReport(this.gameObject, true);
        }

        dropItems(transform.position);

        battleMonsterGroup.monsterIsKilled(gameObject);

        Sound();

        // Children of the gauge are detached to the scene root, so destroying the monster does not
        // take them with it.
        _gaugeHP.transform.DetachChildren();
        _gaugeHP.transform.localScale = new Vector3(0, _gaugeHP.transform.localScale.y, _gaugeHP.transform.localScale.z);

        Destroy(_gaugeHPBox, pTime + 0.5f);
        Destroy(this.gameObject, pTime);
    }

    /// <summary>
    /// Drops only on a same-colour kill. Each of fever, bomb and coin spawns on its own flag, and a
    /// treasure box spawns when setTreasureBoxId found one.
    /// </summary>
    void dropItems(Vector3 pPosition)
    {
        if (!isKilledWithSameColor)
        {
            return;
        }

        ItemManager _itemManager = battleMonsterGroup._monsterManager._BattleGameManager._itemManager;

        if (hasFever)
        {
            _itemManager.instantiateItems((int)ITEM_KIND.FEVER, pPosition);
        }

        if (hasSkill)
        {
            _itemManager.instantiateItems((int)ITEM_KIND.BOMB, pPosition);
        }

        if (hasCoin)
        {
            _itemManager.instantiateItems((int)ITEM_KIND.COIN, pPosition);
        }

        if (mMTreasureBoxes != null)
        {
            _itemManager.instantiateTreasureBoxes(mMTreasureBoxes, pPosition);
        }
    }

    /// <summary>
    /// Code 3 after flooring means the killing bullet matched the monster's colour.
    /// </summary>
    void checkIfIsKilledWithSameColor(float pNumber)
    {
        if (Mathf.FloorToInt(pNumber) == 3)
        {
            isKilledWithSameColor = true;
        }
        else
        {
            isKilledWithSameColor = false;
        }
    }


    /// <summary>
    /// Maps the hit code to a multiplier: 1 → 0.5, 2 → 1.0, 3 → COLOR_DAMAGE × the manager's
    /// colorDamage, anything else 1.0. With the default pValue of 20, code 2 removes 20 HP and code
    /// 1 removes 10. Code 4 heals instead, capped at hpMax. It returns true when HP falls to 0 or
    /// below.
    /// </summary>
    bool getDamage(float number, float pValue = 20)
    {
        float defaultDamage;
        switch (Mathf.FloorToInt(number))
        {
            case 1:
                defaultDamage = 0.5f; // COLOR_DAMAGE_HALF
                break;
            case 2:
                defaultDamage = 1.0f; // COLOR_DAMAGE_FULL
                break;
            case 3:
                defaultDamage = ConstValues.COLOR_DAMAGE;
                defaultDamage *= battleMonsterGroup._monsterManager._BattleGameManager.colorDamage;

                break;
            default:
                defaultDamage = 1.0f;
                break;
        }
                bool evFlag = true;
                
        // Heals get no hit flash; every other code plays _onDamageEffect.
        if (number != 4)
        {
                StartCoroutine(_onDamageEffect(evFlag, _monsterPnl, number));
        }

        if (number == 4)
        {
            hp += pValue * defaultDamage;
            if( hp >= hpMax )
            {
                hp = hpMax;
            }
        }
        else
        {
            hp -= pValue * defaultDamage;
        }

        // Every call, heals included, shows the gauge in the attribute's colour and restarts its
        // 3-second countdown.
        isShowingHPGauge = true;
        showHPGaugeCount = showHPGaugeCountMax;
        setColorOfHPGauge();
        _gaugeHPBox.SetActive(true);
        iTween.FadeTo(_gaugeHPBox, iTween.Hash("a", 1, "time", gaugeHPFadeTime));

        // The same-colour flag must be set before DeadEffect, because destroySelf reads it for
        // scoring, reports and drops.
        if (hp <= 0)
        {
            checkIfIsKilledWithSameColor(number);
            DeadEffect();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Recolours the gauge to the attribute's entry in ATTRIBUTE_COLORS but keeps its current
    /// alpha, so a fade in progress is not reset.
    /// </summary>
    void setColorOfHPGauge()
    {
        Color _attributeColor = ConstValues.ATTRIBUTE_COLORS[(int)attribute];
        float a = _gaugeHP.GetComponent<SpriteRenderer>().color.a;
        _gaugeHP.GetComponent<SpriteRenderer>().color = new Color(_attributeColor.r, _attributeColor.g, _attributeColor.b, a);
    }

    /// <summary>
    /// Appends, so every call adds five entries. Unassigned variants stay as null entries, which
    /// changeColor checks.
    /// </summary>
    void setColorVariationObjects()
    {
        COLOR_VARIATION_ARRAY.Add(COLOR_VARIATION_RED);
        COLOR_VARIATION_ARRAY.Add(COLOR_VARIATION_BLUE);
        COLOR_VARIATION_ARRAY.Add(COLOR_VARIATION_GREEN);
        COLOR_VARIATION_ARRAY.Add(COLOR_VARIATION_YELLOW);
        COLOR_VARIATION_ARRAY.Add(COLOR_VARIATION_PURPLE);
    }

	/// <summary>
	/// After pTime, picks the next attribute and its tint. Cases 0 and 5 both lead to RED, 1 to
	/// BLUE, 2 to GREEN, 3 to YELLOW and 4 to PURPLE, so a boss cycles through the five colours.
	/// Any other value leaves ChangeAttribute and ChangeColor as they were. The tint becomes
	/// defaultColor at once, and the attribute follows 0.6 seconds later.
	/// </summary>
	public IEnumerator changeBossColor(float pTime)
    {
        yield return new WaitForSeconds(pTime);
        switch( (int)attribute )
        {
            case 0:
                ChangeAttribute = ConstValues.ATTRIBUTE.RED; // red
                ChangeColor = new Color(0.55f, 0.08f, 0.09f, 1.0f);
                defaultColor = ChangeColor;
                break;
            case 1:
                ChangeAttribute = ConstValues.ATTRIBUTE.BLUE; // blue
                ChangeColor = new Color(0.19f, 0.24f, 0.57f, 1.0f);
                defaultColor = ChangeColor;
                break;
            case 2:
                ChangeAttribute = ConstValues.ATTRIBUTE.GREEN; // green
                ChangeColor = new Color(0.21f, 0.49f, 0.24f, 1.0f);
                defaultColor = ChangeColor;
                break;
            case 3:
                ChangeAttribute = ConstValues.ATTRIBUTE.YELLOW; // yellow
                ChangeColor = new Color(0.49f, 0.51f, 0.18f, 1.0f);
                defaultColor = ChangeColor;
                break;
            case 4:
                ChangeAttribute = ConstValues.ATTRIBUTE.PURPLE; // purple
                ChangeColor = new Color(0.39f, 0.18f, 0.51f, 1.0f);
                defaultColor = ChangeColor;
                break;
            case 5:
                ChangeAttribute = ConstValues.ATTRIBUTE.RED; // red
                ChangeColor = new Color(0.55f, 0.08f, 0.09f, 1.0f);
                defaultColor = ChangeColor;
                break;
        }
        mBossEffect = (GameObject)Instantiate(_BossEffect);
        mBossEffect.name = _BossEffect.name;
        mBossEffect.transform.parent = transform;
        mBossEffect.transform.position = transform.position;
        // The effect sprite sits 1.3 above the boss and is parented to it, so it follows until
        // removeBossEffect deletes it at 1.3 seconds.
        mBossEffect.transform.Translate(0.0f, 1.30f, 0.0f);
        mBossEffect.GetComponent<SpriteRenderer>().color = ChangeColor;
        StartCoroutine(changeBossAttribute(0.6f));
        StartCoroutine(removeBossEffect(1.3f));
        Debug.Log("changeBossColor" + attribute);
        // Clearing the flag lets Update start the next change, which comes 5 seconds later.
        coroutineCheck = false;
    }

	/// <summary>
	/// Applies the pending attribute and copies the matching variant's animator controller. It
	/// reads index attribute value minus 1, so the attribute must be 1 to 5 to match the five
	/// variants cloned in setEnemyChara.
	/// </summary>
	public IEnumerator changeBossAttribute(float pTime)
    {
        yield return new WaitForSeconds(pTime);

		attribute = ChangeAttribute;

        mMonsterDefault.GetComponent<Animator>().runtimeAnimatorController = bossChangeAnime[(int)attribute - 1].runtimeAnimatorController;
    }

    public IEnumerator removeBossEffect(float pTime)
    {
        yield return new WaitForSeconds(pTime);
        Destroy(mBossEffect);
    }

    /// <summary>
    /// Shows the boss life-up sprite 1.4 above the boss in its current tint. While one exists a
    /// second call does nothing, and after removal at 1 second the field reads as null again.
    /// </summary>
    public void CreateBossLifeEffect()
    {
        if (mBossLifeUp == null)
        {
            mBossLifeUp = (GameObject)Instantiate(_BossLifeUp);
            mBossLifeUp.name = _BossLifeUp.name;
            mBossLifeUp.transform.parent = transform;
            mBossLifeUp.transform.position = transform.position;
            mBossLifeUp.transform.Translate(0, 1.4f, 0);
            mBossLifeUp.GetComponent<SpriteRenderer>().color = ChangeColor;
            StartCoroutine(removeBossLifeEffect(1.0f));
        }
    }

    public IEnumerator removeBossLifeEffect(float pTime)
    {
        yield return new WaitForSeconds(pTime);
        Destroy(mBossLifeUp);
    }

    /// <summary>
    /// For a boss, this stops the pending colour change and sets attribute and tint at once (0 is
    /// gray). Values outside 0 to 5 leave both unchanged. The cycle restarts 8 seconds later, and
    /// coroutineCheck stays true until then, so Update adds no second timer. A normal monster takes
    /// the attribute only if a variant exists at index value minus 1. It expects 1 to 5, since 0
    /// would index −1 and throw.
    /// </summary>
    public void changeColor(ConstValues.ATTRIBUTE pAttribute)
    {
        if (isBossEnemy)
        {
            StopCoroutine("changeBossColor");
            switch ((int)pAttribute)
            {
                case 0:
                    attribute = pAttribute;
                    ChangeColor = new Color(0.50f, 0.50f, 0.50f, 1.0f);
                    defaultColor = ChangeColor;
                    break;
                case 1:
                    attribute = pAttribute;
                    ChangeColor = new Color(0.55f, 0.08f, 0.09f, 1.0f);
                    defaultColor = ChangeColor;
                    break;
                case 2:
                    attribute = pAttribute;
                    ChangeColor = new Color(0.19f, 0.24f, 0.57f, 1.0f);
                    defaultColor = ChangeColor;
                    break;
                case 3:
                    attribute = pAttribute;
                    ChangeColor = new Color(0.21f, 0.49f, 0.24f, 1.0f);
                    defaultColor = ChangeColor;
                    break;
                case 4:
                    attribute = pAttribute;
                    ChangeColor = new Color(0.49f, 0.51f, 0.18f, 1.0f);
                    defaultColor = ChangeColor;
                    break;
                case 5:
                    attribute = pAttribute;
                    ChangeColor = new Color(0.39f, 0.18f, 0.51f, 1.0f);
                    defaultColor = ChangeColor;
                    break;
                default:
                    break;

            }
            StartCoroutine("changeBossColor", 8f);
        }
        else
        {
            if (COLOR_VARIATION_ARRAY[(int)pAttribute - 1] != null)
            {
                BattleMonsterBase _monsterBase = COLOR_VARIATION_ARRAY[(int)pAttribute - 1].GetComponent<BattleMonsterBase>();
                attribute = pAttribute;
            }
            else
            {
                Debug.Log("It doesn't have " + pAttribute + "color!");
            }
        }
    }

    /// <summary>
    /// Turns the monster to face pTarget at once, since a Slerp weight of 1 returns the target
    /// rotation. It faces its second child toward the main camera and moves pSpeed units along
    /// forward per call, not scaled by frame time. It needs at least two children.
    /// </summary>
    public void execCleaner(GameObject pTarget, float pSpeed)
    {
        float maxSpeed = pSpeed;

        // 対象のほうを向く
        transform.rotation = Quaternion.Slerp(transform.rotation,
            Quaternion.LookRotation(pTarget.transform.position - transform.position),
            1f);

        //転がった状態へもっていく
        transform.GetChild(1).LookAt(Camera.main.transform.position);

        // 移動
        transform.position += transform.forward * maxSpeed;
    }

    /// <summary>
    /// Completion callback of the black-hole move. It disables the collider and deactivates the
    /// monster, which stops its coroutines and Update, then runs the normal teardown after
    /// fadeTime.
    /// </summary>
    public void stopAnima()
    {
        _monsterPnl.GetComponentInChildren<BoxCollider>().enabled = false;
        gameObject.SetActive(false);
        deleteObject();
    }

    public void deleteObject()
    {
        destroySelf(fadeTime);
    }

    public enum DIRECTION
    {
        UP,
        STRAIGHT,
        DOWN
    }

    /// <summary>
    /// モンスターからのステイ判定無効
    /// </summary>
    /// <returns></returns>
    public bool monsterActive()
    {
        // Reports the object's own active flag, which stopAnima clears.
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Stops once HP reaches 0 or no gauge exists. It counts down the display time and fades the
    /// gauge out at zero. The bar eases to the HP fraction of the full scale, so 150 of 300 HP at
    /// scale 2 gives an x of 1.0.
    /// </summary>
    public void updateHPGauge()
    {
        if (hp <= 0 || _gaugeHP == null)
        {
            return;
        }

        if (isShowingHPGauge)
        {
            showHPGaugeCount -= Time.deltaTime;
            if (showHPGaugeCount <= 0)
            {
                isShowingHPGauge = false;
                iTween.FadeTo(_gaugeHPBox, iTween.Hash("a", 0, "time", gaugeHPFadeTime, "oncomplete", "hideHp", "oncompletetarget", this.gameObject));
            }
        }

        iTween.ScaleUpdate(_gaugeHP, iTween.Hash("time", 0.2f, "x", (hp / hpMax) * defaultGaugeScale));
    }

    /// <summary>
    /// Setting "isIdol" true holds the animator in its idle state; startAnimation clears it. Both
    /// do nothing until an animator is assigned.
    /// </summary>
    public void stopAnimation()
    {
        if(mMonsterAnimator != null )
        {
            mMonsterAnimator.SetBool("isIdol", true);
        }
    }

    public void startAnimation()
    {
        if (mMonsterAnimator != null)
        {
            mMonsterAnimator.SetBool("isIdol", false);
        }
    }

    
}
