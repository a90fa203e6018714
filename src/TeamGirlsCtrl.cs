/*
 * Controls a team of battle characters that move together around a closed loop of eight slots.
 * setCharactersData, or resetCharactersData, builds one character object and one slot icon per
 * CharacterEntity. setCharacters then computes each character's bullet attack, applies the
 * leader's skill, and places each character at its slot. Awake must have run first, since it fills
 * the path and the slot fractions. Each frame, Update moves the shared loop position percentPos
 * from arrow keys, buttons or flicks, then forwards the same move to every BattleGirlCtrl. When no
 * input is held, it eases the team back onto the nearest slot and plays a click whenever the team
 * crosses into another slot area.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ATTRIBUTE = ConstValues.ATTRIBUTE;
using GunType = ConstTable.GunType;

public class TeamGirlsCtrl : BattleGameCtrl {

	public GameObject _GirlsObject;
	public GameObject[] GirlsIconObject;
	public GameObject[] GirlsCutInObject;
	public GameObject _GirlsParent;
	public GameObject _GirlsIconParent;
	public string charactername; //モデル识别表示用（チームのキャラクター名表示）

	public AudioCtrl audioCtrl;
	public ShootingCtrl shootingCtrl;
	/// <summary>
	/// Kept index-parallel with _girlIcon and mCharacterEntity; setCharacters reads all three by
	/// the same index n.
	/// </summary>
	public List<BattleGirlCtrl> _girlCtrl = new List<BattleGirlCtrl>();
	public List<GameObject> _girlIcon = new List<GameObject>();

	public FeverManager feverManager;

	public CharacterEntity[] mCharacterEntity;

	public float startNum;

	public GameObject bullet; //ショットすべき砲弾用PreFab
	public GameObject[] bullets; //ショットすべき砲弾用PreFab
	public ConstTable.GunType bulletType; //ショットすべき砲弾の種類
	public int bullet_max; //砲弾の最大所持数
	public int bullet_now;//砲弾の現在の所持数
	public float impactValue; //ショットすべき砲弾のインパクト

	public bool startFlg;

	/// <summary>
	/// Snap speed in percentage points of the loop per second; the default 5 moves percentPos by
	/// 0.05 per second.
	/// </summary>
	public float fixSpeed = 5f;
	public float ROTATE_ADJUST_VALUE = 20f;//自動調整における各移動点からの誤差余裕値

	public float MOVE_SPEED = 1f; //移動速度
	public float MOVE_TIME = 1f; //移動距離

	public float MAX_MOVE_VALUE = 10f;//自機の移動最大値

	public ConstValues.ATTRIBUTE attribute = ConstValues.ATTRIBUTE.BLUE; //キャラクターの属性を表す
	
	public float shotIntervalTime = 1f;//自機のショット間隔を表す

	/// <summary>
	/// Sets the length of path to slotCount+1. The arrays percentPositions and clickSoundPositions
	/// use a fixed 8 of their own.
	/// </summary>
	private int slotCount = 8;
	private float radius = 4;
	
	public float rotateSpeed = 1f;//回転速度
	public float rotateSpeed_normal = 1f;//回転速度
	public float rotateSpeed_fever = 1.5f;//回転速度
	
	/// <summary>
	/// Seconds after a press before the pushedRelease coroutine clears isRotatingPushed, which lets
	/// the snap start.
	/// </summary>
	private float pushedReleaseTime = 0.2f;

	public Vector3[] path;
	private int nowPosNum;
	private float[] percentPositions;
	/// <summary>
	/// Team position around the loop as a fraction, wrapped by Rotating to stay near the range 0 to
	/// 1.
	/// </summary>
	private float percentPos;
	private float targetPos;
	/// <summary>
	/// Rotation input for the current frame: -1, 0 or 1 from keys and buttons, or the raw flick
	/// distance.
	/// </summary>
	public float axisValue;
	public bool isRotatingPushed = false;
	public bool isDisabledToMove = false;

	public bool isSKillMotion = false;
	public bool isSKillTeamEdit = false;

	public GameObject _powerUpFx;
	public Sprite[] attriSprite;
	private Animator _girlsAnimator;

	//キャラクターとゲームオブジェクトを紐付けるためのリスト
	public List<int> usecharacters = new List<int>();

	public GameObject _boyPnl;
	public BoyExchange _boyExchange;

	private float[] clickSoundPositions;
	/// <summary>
	/// Slot area from the previous frame, compared in Update to trigger the click sound.
	/// </summary>
	private int areaNumberLast;
	
	/// <summary>
	/// Remainder of percentPos*100 modulo 12.5, that is, how far into a 12.5-point slot the team
	/// sits.
	/// </summary>
	public float amari;
	/// <summary>
	/// Slot fraction that autoFix is easing toward; autoFix stops working once percentPos equals
	/// it.
	/// </summary>
	private float fixValue;

	public CutInCtrl _cutInCtrl;

	public int coin;
	/// <summary>
	/// Multiplier applied in getCoin; leader skill 26 sets it to 2.
	/// </summary>
	public int coinGetValue = 1;

	public List<MTreasureBoxes> mMTreasureBoxObtained = new List<MTreasureBoxes>();

	/// <summary>
	/// Routes a touch by the object's tag. Any tag other than these three does nothing.
	/// </summary>
	public void buttonTouchBegan (GameObject pButtonObject)
	{	
		if(pButtonObject.tag == "Btn_Left")
		{
			GetAxisLeft();
		} 
		else if(pButtonObject.tag == "Btn_Right")
		{
			GetAxisRight();
		} 
		else if(pButtonObject.tag == "Btn_Shoot")
		{
			callShot();
		} 

	}
	
	/// <summary>
	/// Flags each character's own ShootingCtrl, not the team's shootingCtrl field.
	/// </summary>
	public void callShot()
	{
		foreach( BattleGirlCtrl girl in _girlCtrl)
		{
			girl.shootingCtrl.setIsPushed();
		}
		
	}

	/// <summary>
	/// Clears both lists, then removes every child along with its slot icon. Each child must carry
	/// a BattleGirlCtrl that has a _btnSlotCtrl.
	/// </summary>
	public void resetCharactersData(CharacterEntity[] pCharacterEntity)
	{
		Debug.Log("resetCharactersData");
		_girlCtrl.Clear();
		_girlIcon.Clear();

		int childCount = gameObject.transform.childCount;
		// Unity defers Destroy until the end of the frame, so GetChild(i) stays valid for the
		// whole loop.
		for (int i = 0; i < childCount; i ++)
		{
			gameObject.transform.GetChild(i).gameObject.GetComponent<BattleGirlCtrl>()._btnSlotCtrl.selfDestory();
			Destroy(gameObject.transform.GetChild(i).gameObject);
		}
		
		setCharactersData(pCharacterEntity);
	}

	/// <summary>
	/// Needs at least as many GirlsIconObject prefabs as entities. attriSprite is indexed by the
	/// attribute's int value minus one.
	/// </summary>
	public void setCharactersData(CharacterEntity[] pCharacterEntity)
	{
		mCharacterEntity = pCharacterEntity;
		
		for(int i = 0; i < mCharacterEntity.Length; i++)
		{
			Debug.Log("++++++++ charaId:" + mCharacterEntity[i].mCharactersId
			          + " charaName:" + mCharacterEntity[i].mCharactersName
			          + " teamIndex:" + mCharacterEntity[i].tTeamMembersPosition
			          + " costumeId:" + mCharacterEntity[i].costumeEntity.mCostumesId 
			          + " costumeColor:" + mCharacterEntity[i].costumeEntity.mCostumesColor
			          + " attack:" + mCharacterEntity[i].tCharactersAttack
			          + " gunId" + mCharacterEntity[i].gunEntity.gunTypeEnum
			          );

			// Rewrites the costume color in place as an ATTRIBUTE value. For example, 3 becomes
			// RED, and 0 or 9 becomes PURPLE.
			switch(mCharacterEntity[i].costumeEntity.mCostumesColor)
			{
			case 1:
				mCharacterEntity[i].costumeEntity.mCostumesColor = (int)ATTRIBUTE.BLUE;
				break;
			case 2:
				mCharacterEntity[i].costumeEntity.mCostumesColor = (int)ATTRIBUTE.GREEN;
				break;
			case 3:
				mCharacterEntity[i].costumeEntity.mCostumesColor = (int)ATTRIBUTE.RED;
				break;
			case 4:
				mCharacterEntity[i].costumeEntity.mCostumesColor = (int)ATTRIBUTE.YELLOW;
				break;
			default:
				mCharacterEntity[i].costumeEntity.mCostumesColor = (int)ATTRIBUTE.PURPLE;
				break;
			}
			
			GameObject newChara = Instantiate (_GirlsObject) as GameObject;
			newChara.name = _GirlsObject.name;
			// Parenting to this object is what lets resetCharactersData find and remove the
			// character later.
			newChara.transform.parent = transform;
			
			GameObject newIcon = Instantiate (GirlsIconObject[i]) as GameObject;
			newIcon.name = GirlsIconObject[i].name;
			newIcon.transform.parent = _GirlsIconParent.transform;
			
			BtnSlotCtrl _btnSlotCtrl = newIcon.GetComponent<BtnSlotCtrl>();
			_btnSlotCtrl._girl = newChara;
			_btnSlotCtrl._AttriMarkSpriteRenderer.sprite = attriSprite[mCharacterEntity[i].costumeEntity.mCostumesColor-1];
			
			BattleGirlCtrl _girl = newChara.GetComponent<BattleGirlCtrl>();
			_girl._btnSlotCtrl = _btnSlotCtrl;
			
			_girlCtrl.Add(_girl);
			_girlIcon.Add(newIcon);
		}
		
		// Activates the objects only after all of them have been created.
		for(int i = 0; i < mCharacterEntity.Length; i++)
		{
			_girlCtrl[i].gameObject.SetActive(true);
			_girlIcon[i].SetActive(true);
		}
	}

	/// <summary>
	/// Requires Awake (for percentPositions) and setCharactersData (for the lists) to have run. If
	/// several entities are marked leader, the last one's skill wins. With no leader, leaderSkill
	/// stays 0 and the default case leaves attack unchanged.
	/// </summary>
	public void setCharacters()
	{		
		Debug.Log ("setCharacters");


		int leaderSkill = 0;
		for (int n = 0; mCharacterEntity.Length > n; n++)
		{
			if(mCharacterEntity[n].tTeamMembersIsLeader == (int)MTeamMembers.IdIsLeader.LEADER)
			{
				//実際にチームリーダーとしている
				leaderSkill = mCharacterEntity[n].costumeEntity.mCostumesMSkillsId;
			}
		}

		Debug.Log("leaderSkill = " + leaderSkill);

		// All three factors are 2, so every color skill doubles damage.
		float damageColor = 2;
		float damageColorMulti = 2;
		float damageColorMulti3 = 2;

		for (int n = 0; mCharacterEntity.Length > n; n++)
		{
			//当たり判定用にstatusのattackをbulletAttackにコピーしている

			float nowAttack = mCharacterEntity[n].tCharactersAttack + mCharacterEntity[n].gunEntity.mGunLevelsAttack + mCharacterEntity[n].costumeEntity.mCostumeLevelsAttack;

			Debug.Log("++++++++ charaId:" + mCharacterEntity[n].mCharactersId
			          + " attack:" + mCharacterEntity[n].tCharactersAttack
			          + " mGunLevelsAttack:" + mCharacterEntity[n].gunEntity.mGunLevelsAttack
			          + " mCostumeLevelsAttack:" + mCharacterEntity[n].costumeEntity.mCostumeLevelsAttack
			          + "value" + nowAttack
			          );

			mCharacterEntity[n].gunEntity.bulletAttack = nowAttack;

			// Cases 1–5 boost one color, 6–15 two colors and 16–25 three colors. Cases 26–30
			// change team-wide values instead, and since they sit inside the loop, they are set
			// once per character to the same value.
			switch(leaderSkill)
			{
			case 1:
				//刺激をまとった一撃
				//青ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.BLUE))
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColor;
				}
				break;
			case 2:
				//輝きに満ちた極光
				//緑ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.GREEN))
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColor;
				}
				break;
			case 3:
				//猛烈にキル・ストラクション
				//赤ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.RED))
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColor;
				}
				break;
			case 4:
				//明るさパワー中継
				//黄ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.YELLOW))
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColor;
				}
				break;
			case 5:
				//空虚こそ我が望み
				//紫ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.PURPLE))
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColor;
				}
				break;
			case 6:
				//尖った夏に永遠の思慕を
				//青か緑ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.BLUE) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.GREEN))
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti;
				}
				break;
			case 7:
				//狩りの夏とクールな雰囲気
				//青か赤ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.BLUE) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.RED) )
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti;
				}
				break;
			case 8:
				//青空の小道とバウンド
				//青か黄ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.BLUE) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.YELLOW)) 
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti;
				}
				break;
			case 9:
				//憂鬱片目は希望の硬さ
				//青か紫ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.BLUE) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.PURPLE))
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti;
				}
				break;
			case 10:
				//渾身きゅん! and 覗くビジョン
				//緑か赤ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.GREEN) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.RED))
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti;
				}
				break;
			case 11:
				//雷光におまかせクール
				//緑か黄ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.GREEN) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.YELLOW))
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti;
				}
				break;
			case 12:
				//無視して美学
				//緑か紫ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.GREEN) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.PURPLE))
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti;
				}
				break;
			case 13:
				//美しく猛る熱情
				//赤か黄ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.RED) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.YELLOW)) 
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti;
				}
				break;
			case 14:
				//刺激の星光る綺羅星
				//赤か紫ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.RED) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.PURPLE))
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti;
				}
				break;
			case 15:
				//黄昏の波打ち際は輝く
				//黄か紫ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.YELLOW) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.PURPLE))
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti;
				}
				break;
			case 16:
				//混ざった時めき衝動
				//青か緑か赤ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.BLUE) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.GREEN)
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.RED)
				   )
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti3;
				}
				break;
			case 17:
				//刺激の星とクールな雰囲気
				//青か緑か黄ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.BLUE) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.GREEN)
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.YELLOW)
				   )
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti3;
				}
				break;
			case 18:
				//小川のせせらぎに水色に想う思案顔
				//青か緑か紫ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.BLUE) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.GREEN)
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.PURPLE)
				   )
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti3;
				}
				break;
			case 19:
				//青空の心と不敵な赤の証
				//青か赤か黄ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.BLUE) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.RED)
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.YELLOW)
				   )
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti3;
				}
				break;
			case 20:
				//輝きに飛び込む衝動買いと片目は希望の硬さ
				//青か赤か紫ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.BLUE) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.RED)
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.PURPLE)
				   )
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti3;
				}
				break;
			case 21:
				//片目は希望の硬さとともにあれ
				//青か黄か紫ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.BLUE)
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.YELLOW)
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.PURPLE)
				   )
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti3;
				}
				break;
			case 22:
				//彼女の鎖がちゃんと繋がっていない超速戦闘機
				//青か黄か赤ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.BLUE) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.YELLOW)
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.RED)
				   )
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti3;
				}
				break;
			case 23:
				//並ぶ極光映える条件
				//青か赤か紫ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.BLUE) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.RED)
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.PURPLE)
				   )
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti3;
				}
				break;
			case 24:
				//波打つ極光と猛烈な熱視線
				//緑か黄か紫ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.GREEN) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.YELLOW)
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.PURPLE)
				   )
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti3;
				}
				break;
			case 25:
				//小川と小人のなんやかんや
				//赤か黄か紫ダメ2倍
				if( mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.RED) 
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.YELLOW)
				   || mCharacterEntity[n].costumeEntity.mCostumesColor == ((int)ATTRIBUTE.PURPLE)
				   )
				{
					mCharacterEntity[n].gunEntity.bulletAttack *= damageColorMulti3;
				}
				break;
			case 26:
				//全国的小粒々商売
				//お金２倍
				coinGetValue = 2;
				break;
			case 27:
				//天高く暮らす純愛の隣
				//苦手補正２倍
				_battleGameManager.colorDamage = 2;
				break;
			case 28:
				//はちみつプリズムの筋肉
				break;
			case 29:
				//ベビーピーチの打撃
				//単発重視
				mCharacterEntity[n].gunEntity.bulletAttack *= 3;
				break;
			case 30:
				//革新は光のボトルで
				//フィーバー高速化
				feverManager.mSpeed = 5;
				break;
			default:
				break;
			}

			Debug.Log("CharacterNO :"+n);
			// tTeamMembersPosition must lie in 0–7. For example, position 2 starts that character
			// at 0.25 of the loop.
			_girlCtrl[n].setPercentPos(percentPositions[ mCharacterEntity[n].tTeamMembersPosition ]);
			_girlCtrl[n].setParams(mCharacterEntity[n]);
			_girlCtrl[n].gameObject.SetActive(true);
			_girlIcon[n].SetActive(true);
			// Lays icons in a row 3.18 units apart from x = -12. For example, n = 3 gives x =
			// -2.46.
			_girlIcon[n].transform.localPosition = new Vector3( -12+n*3.18f , -6.7f, -14.5f);
		}
	}

	/// <summary>
	/// Awake runs before any Start, so the path and slot fractions exist before characters are
	/// placed.
	/// </summary>
	void Awake()
	{
		SetFirstPosition();
		setClickSoundPositions();
	}
	// Use this for initialization
	void Start () {
		audioCtrl = AudioCtrl.GetInstance();
		shootingCtrl = GetComponent<ShootingCtrl>();
		BoyExchange tmp_boyExchange = _boyPnl.GetComponent<BoyExchange>();
		if(tmp_boyExchange != null) _boyExchange = tmp_boyExchange;

		StartCoroutine( pushedRelease() );
	}
	 
	
	public void damageAnimation(float pKnockbackTime)
	{
		if(_girlsAnimator != null)
		{
			_girlsAnimator.Play("Damage");
		}
		audioCtrl.playSEBATTLE(2);
	}
	
	private void SetFirstPosition()
	{
		// This array is replaced by the 9-element array returned below. Only its last slot is then
		// overwritten to close the loop.
		path = new Vector3[slotCount+1];

		// Picks the narrower shape when the loaded scene is named testBattle.
		if(Application.loadedLevelName.Equals("testBattle"))
		{
			path = squareFormSmall();
		}
		else
		{
			path = squareForm();
		}

		// Copying the first point into the last closes the loop.
		path[path.Length -1] = path[0];
		
		// Slot fractions 0, 0.125, 0.25 … 0.875, one per team position.
		percentPositions = new float[8];
		for(int i = 0; i < percentPositions.Length; i++)
		{
			percentPositions[i] = (float)i/(float)percentPositions.Length;
		}
	}

	public void changeCharacter ()
	{
	}

	/// <summary>
	/// Casts the raw int straight to ATTRIBUTE without range checking.
	/// </summary>
	public void changeAttribute (int pAttribute)
	{
		attribute = (ConstValues.ATTRIBUTE)pAttribute;
	}
	
	public void changeBulletType ( GunType pType )
	{
		bulletType = pType;
	}
	
	public void changeBulletImpact ( float pImpact )
	{
		impactValue = pImpact;
	}

	/// <summary>
	/// Boundaries halfway between slots: 0.0625, 0.1875, … 0.9375.
	/// </summary>
	private void setClickSoundPositions()
	{
		clickSoundPositions = new float[8];
		for(int i = 0; i < 8; i ++)
		{
			clickSoundPositions[i] =  0.125f*i + 0.0625f;
		}
	}

	/// <summary>
	/// Returns the slot whose area contains pPercent. For example, 0.3 lies between 0.1875 and
	/// 0.3125 and gives 2. Values at or below 0.0625, or above 0.9375, fall through to the final
	/// return 0, so area 0 covers the seam at 0/1.
	/// </summary>
	public int checkArea(float pPercent)
	{
		if(pPercent <= clickSoundPositions[0] && pPercent > clickSoundPositions[7])
		{
			return 0;
		}
		else if(pPercent <= clickSoundPositions[1] && pPercent > clickSoundPositions[0])
		{
			return 1;
		}
		else if(pPercent <= clickSoundPositions[2] && pPercent > clickSoundPositions[1])
		{
			return 2;
		}
		else if(pPercent <= clickSoundPositions[3] && pPercent > clickSoundPositions[2])
		{
			return 3;
		}
		else if(pPercent <= clickSoundPositions[4] && pPercent > clickSoundPositions[3])
		{
			return 4;
		}
		else if(pPercent <= clickSoundPositions[5] && pPercent > clickSoundPositions[4])
		{
			return 5;
		}
		else if(pPercent <= clickSoundPositions[6] && pPercent > clickSoundPositions[5])
		{
			return 6;
		}
		else if(pPercent <= clickSoundPositions[7] && pPercent > clickSoundPositions[6])
		{
			return 7;
		}
		return 0;
	}
	
	
	/// <summary>
	/// Eight points clockwise from the top on a circle of radius 4 in the XY plane, at 45° steps.
	/// The diagonal coordinate is 4/√2, about 2.83.
	/// </summary>
	private Vector3[] circlePosition()
	{
		float pos = radius / Mathf.Sqrt(2);
		float height = 0;
		
		Vector3[] path = new Vector3[8];
		
		
		path[0] = new Vector3(0,  radius + height, 0);
		path[1] = new Vector3(pos,  pos + height, 0);
		path[2] = new Vector3(radius,  0 + height, 0);
		path[3] = new Vector3(pos,  -pos + height, 0);
		path[4] = new Vector3(0,  -radius + height, 0);
		path[5] = new Vector3(-pos,  -pos + height, 0);
		path[6] = new Vector3(-radius,  0 + height , 0);
		path[7] = new Vector3(-pos,  pos + height, 0);
		
		return path;
	}

	/// <summary>
	/// Eight points with slot 8 left for SetFirstPosition. The z value follows y, so the loop tilts
	/// in depth. With radius 4, point 1 is (2, 2, 2). The side points sit at x = 3 and x = -3.
	/// </summary>
	private Vector3[] squareForm() {
		float height = 0;
		
		Vector3[] path = new Vector3[9];
		
		path[0] = new Vector3( -2, radius + height, radius);
		path[1] = new Vector3( radius/2, radius/2 + height, radius/2);
		path[2] = new Vector3( 3, 0 + height, 0 );
		path[3] = new Vector3( radius/2, -radius/2 + height, -radius/2);
		path[4] = new Vector3( -2, -radius + height, -radius);
		path[5] = new Vector3( -2.5f, -radius/2 + height, -radius/2);
		path[6] = new Vector3( -3, 0 + height, 0 );
		path[7] = new Vector3( -2.5f, radius/2 + height, radius/2);
		
		return path;
	}
	
	/// <summary>
	/// Same shape, but symmetric: the top and bottom are at x = 0 and the left diagonals mirror the
	/// right ones.
	/// </summary>
	private Vector3[] _squareForm() {
		float height = 0;
		
		Vector3[] path = new Vector3[9];
		
		path[0] = new Vector3( 0, radius + height, radius);
		path[1] = new Vector3( radius/2, radius/2 + height, radius/2);
		path[2] = new Vector3( 3, 0 + height, 0 );
		path[3] = new Vector3( radius/2, -radius/2 + height, -radius/2);
		path[4] = new Vector3( 0, -radius + height, -radius);
		path[5] = new Vector3( -radius/2, -radius/2 + height, -radius/2);
		path[6] = new Vector3( -3, 0 + height, 0 );
		path[7] = new Vector3( -radius/2, radius/2 + height, radius/2);
		
		return path;
	}
	
	/// <summary>
	/// Same as _squareForm except that the left point reaches x = -4.
	/// </summary>
	private Vector3[] __squareForm() {
		float height = 0;
		
		Vector3[] path = new Vector3[9];
		
		path[0] = new Vector3(0, radius + height, radius);
		path[1] = new Vector3(radius/2, radius/2 + height, radius/2);
		path[2] = new Vector3(3, 0 + height, 0 );
		path[3] = new Vector3(radius/2, -radius/2 + height, -radius/2);
		path[4] = new Vector3(0, -radius + height, -radius);
		path[5] = new Vector3(-radius/2, -radius/2 + height, -radius/2);
		path[6] = new Vector3(-4, 0 + height, 0 );
		path[7] = new Vector3(-radius/2, radius/2 + height, radius/2);
		
		return path;
	}
	
	/// <summary>
	/// Matches squareForm except that the right point sits at x = 2 instead of 3.
	/// </summary>
	private Vector3[] squareFormSmall() {
		float height = 0;
		
		Vector3[] path = new Vector3[9];
		
		path[0] = new Vector3( -2, radius + height, radius);
		path[1] = new Vector3( radius/2, radius/2 + height, radius/2);
		path[2] = new Vector3( 2, 0 + height, 0 );
		path[3] = new Vector3( radius/2, -radius/2 + height, -radius/2);
		path[4] = new Vector3( -2, -radius + height, -radius);
		path[5] = new Vector3( -2.5f, -radius/2 + height, -radius/2);
		path[6] = new Vector3( -3, 0 + height, 0 );
		path[7] = new Vector3( -2.5f, radius/2 + height, radius/2);

		return path;
	}
	
	public void callStartShooting()
	{
		startFlg = true;
	}
	
	public void callStopShooting()
	{
		startFlg = false;
	}
	
	// Update is called once per frame
	void Update () {
		// While isDisabledToMove is set, rotation, snapping and click sounds all stop.
		if(isDisabledToMove) return;

		autoFixMoving();
		int num = checkArea(percentPos);
		// A click plays only on the frame the team crosses an area boundary.
		if(areaNumberLast != num) playClickSound();
		areaNumberLast = num;
	}
	


	
	/// <summary>
	/// Held keys re-arm the axis every frame. Rotation is applied every frame, even at axis 0, and
	/// snapping is tried afterwards.
	/// </summary>
	private void autoFixMoving()
	{
		if ( Input.GetKey("right") )
		{
			GetAxisRight();
		}      
		else if ( Input.GetKey("left") )
		{
			GetAxisLeft();
		}
		
		Rotating(axisValue);
		callRotating(axisValue);
		
		NoRotatingCheck();
	}

	public void GetAxisRight()
	{
		isRotatingPushed = true;
		axisValue = 1;
	}

	public void GetAxisLeft()
	{
		isRotatingPushed = true;
		axisValue = -1;
	}

	private void NoRotatingCheck()
	{
		// Returns while any input is still within its release window.
		if(isRotatingPushed == true) return;
		
		// Zeroing the axis stops rotation on the following frames.
		axisValue = 0 ;
		autoFix();
		callAutoFix();
	}
	
	/// <summary>
	/// Eases percentPos toward a multiple of 0.125. For example, at 0.36: 36/12.5 = 2.88 rounds to
	/// 3, and the remainder 11 is at least 6.5, so the target is 0.375 and percentPos climbs by
	/// deltaTime*fixSpeed/100 each frame, clamped at the target.
	/// </summary>
	private void autoFix()
	{
		//ずらしている最中である
		if(percentPos == fixValue) return;
		
		float num = Mathf.Round(percentPos*100/12.5f);
		amari = percentPos*100 % 12.5f;
		
		//ずらす必要がない
		if(amari == 0)	
		{
			return;
		}
		if(amari >= 6.5f)
		{
			fixValue = num * 12.5f / 100;
			
			percentPos += Time.deltaTime * fixSpeed / 100;
			if(percentPos >= fixValue)
			{
				percentPos = fixValue;
			}
		}
		else
		{
			fixValue = (num-1) * 12.5f / 100;
			
			percentPos -= Time.deltaTime * fixSpeed / 100;
			if(percentPos <= fixValue)
			{
				percentPos = fixValue;
			}
		}
		
	}

	private void callAutoFix()
	{
		foreach( BattleGirlCtrl girl in _girlCtrl)
		{
			girl.autoFix();
		}
	}
	
	public void setRotateSpeedNormal()
	{
		rotateSpeed = rotateSpeed_normal;
	}
	
	public void setRotateSpeedFever()
	{
		rotateSpeed = rotateSpeed_fever;
	}
	
	/// <summary>
	/// Advances by rotateSpeed*h percentage points per 1/60 s. At speed 1 and h = 1, that is 0.01
	/// of the loop per 60 fps frame. Going past an end wraps: 1.02 becomes 0.02 and -0.01 becomes
	/// 0.99. Exactly 0 becomes 1.
	/// </summary>
	private void Rotating(float h)
	{
		float tmp = rotateSpeed * h * Time.deltaTime * 60;
		
		percentPos += tmp/100;
		
		if(percentPos >= 1)
		{
			float pass = percentPos - 1;
			percentPos = 0;
			percentPos += pass;
		}
		else if(percentPos <= 0)
		{	
			float pass = percentPos;
			percentPos = 1 ;
			percentPos += pass;
		}
	}
	
	/// <summary>
	/// Each character receives the same raw axis and moves itself.
	/// </summary>
	private void callRotating(float h)
	{
		foreach( BattleGirlCtrl girl in _girlCtrl)
		{
			girl.rotating(h);
		}
	}
	
	
	private void playClickSound()
	{
		audioCtrl.playSEBATTLE(0);
	}

	private void getTouchValue(float pValue)
	{
		axisValue = pValue;
		isRotatingPushed = true;
	}
	

	
	
	
	/// <summary>
	/// Runs for the object's lifetime. After a press, it waits pushedReleaseTime, then clears the
	/// flag. Presses during the wait do not extend it, and a held key sets the flag again on the
	/// next frame.
	/// </summary>
	private IEnumerator pushedRelease()
	{
		while(true)
		{
			if(isRotatingPushed)
			{
				yield return new WaitForSeconds(pushedReleaseTime);
				isRotatingPushed = false;
			}
			
			// Yields one frame so the loop does not block.
			yield return 0;
		}
	}
	
	/// <summary>
	/// Applies the same wrap as Rotating to a given value and returns the result.
	/// </summary>
	private float resetPercent(float pPercentPos)
	{
		if(pPercentPos >= 1)
		{
			float pass = pPercentPos - 1;
			pPercentPos = 0;
			pPercentPos += pass;
		}
		else if(pPercentPos <= 0)
		{
			float pass = pPercentPos;
			pPercentPos = 1 ;
			pPercentPos += pass;
		}
		return pPercentPos;
	}
	
	/// <summary>
	/// The flick distance becomes the axis value directly, so a longer flick rotates faster.
	/// </summary>
	public void flick(float pDistY)
	{
		getTouchValue(pDistY);
	}
	
	/// <summary>
	/// Accepts either a child of a character tagged Girls or a slot button that points to its
	/// character.
	/// </summary>
	public void useSkill(GameObject pGameObject ) 
	{
		if(pGameObject.transform.parent.tag == "Girls")
		{
			skillCheckAndDo(pGameObject.transform.parent.GetComponent<BattleGirlCtrl>());
		}
		else
		{
			BtnSlotCtrl button = pGameObject.GetComponent<BtnSlotCtrl>();
			skillCheckAndDo(button._battleGirlCtrl);
		}
		
	}

	/// <summary>
	/// Fires only at skillPower 100 or more and while no skill motion is flagged; this method does
	/// not set isSKillMotion itself. For the KIKIKO character, the cut-in is skipped when
	/// getTeams() returns null, but the skill still activates.
	/// </summary>
	private void skillCheckAndDo(BattleGirlCtrl pGirl)
	{
		Debug.Log("Activate " + pGirl.gameObject.name  + "'s Skill!");
		
		//if skill power  >= 100, can use the skill!
		
		if ( pGirl.skillPower >= 100)
		{
			if(isSKillMotion) 
			{
				Debug.Log("isSkillMotionNow");
				return;
			}
			
			Debug.Log("Activate " + pGirl.gameObject.name );
			
			if(pGirl.mCharacterEntity.mCharactersId == (int)MCharacters.CharacterId.KIKIKO && GameCtrl.GetInstance().getTeams() == null)
			{
				Debug.Log("Null");
			}
			else
			{
				GameObject[] pw = new GameObject[1];
				pw[0] = pGirl._cutInImg;
				_cutInCtrl.startCutIn(pw);
			}
			
			pGirl.isSkillReady = false;
			pGirl.isSkillActivating = true;
			
			pGirl.activateSkill();
		}
	}

	/// <summary>
	/// Adds 10 coins per pickup, or 20 with leader skill 26.
	/// </summary>
	public void getCoin()
	{
		coin += 10*coinGetValue;
	}

	/// <summary>
	/// Appends without checking for duplicates, then logs every box collected so far.
	/// </summary>
	public void getTreasureBox(MTreasureBoxes pMTreasureBoxes)
	{
		mMTreasureBoxObtained.Add(pMTreasureBoxes);
		for(int i = 0; i < mMTreasureBoxObtained.Count; i++)
		{ 
			Debug.Log("ITEM ID: " + mMTreasureBoxObtained[i].itemId);
		}	
	}

	/// <summary>
	/// Silent during fever mode. Sets the first SE source's volume before playing battle SE 1.
	/// </summary>
	public void reloadSound()
	{
		if(_battleGameManager._feverManager.isFeverMode) {return;}
		audioCtrl._AudioSourceSE[0].volume = ConstValues.SOUND_GET_ITEM_VOLUME;
		audioCtrl.playSEBATTLE(1);
	}

	/// <summary>
	/// Sets each character's ammo to twice her maximum, for example 30 to 60, then plays her reload
	/// animation.
	/// </summary>
	public void skliiBulletMaxUp()
	{
		foreach( BattleGirlCtrl girl in _girlCtrl)
		{
			girl.bullet_now = girl.bullet_max*2;
			girl.skillReloadAnimation();
		}
	}

}
