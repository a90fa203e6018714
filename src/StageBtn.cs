/*
 * Shows one stage as a button. setInfo copies the name, level, wave count, stamina cost and a
 * cleared or new state with a score rank from mStageEntity, and it spawns a colored name
 * background. setMStages, setTEventStages and setEventStagesEntity store normal or event stage
 * data, set is_event to match, and call setInfo; the getters return what was stored.
 */
using UnityEngine;

public class StageBtn : MonoBehaviour {
	public GameObject NAME_BG_RED,NAME_BG_BLUE,NAME_BG_GREEN,NAME_BG_YELLOW,NAME_BG_PURPLE;
	public Sprite SCORE_RANK_S,SCORE_RANK_A,SCORE_RANK_B,SCORE_RANK_C,STATE_NEW,STATE_CLEARED;
	public TextMesh mName;
	public TextMesh mStageLevel;
	public TextMesh mWaveNum;
	public TextMesh mCostStamina;
	public SpriteRenderer mStateIcon;
	public SpriteRenderer mScoreIcon;
	public int stageId;
	public MStages _stageInfo;
	public TEventStages _eventStageInfo;
	public StageEntity mStageEntity;
	public bool is_event;

	private float CHANGE_SCALE_MAX_POS_Y=1.6f;
	private float CHANGE_SCALE_MIN_POS_Y=-1.9f;
	private float CHANGE_SCALE_RANGE=5f;
	/// <summary>
	/// Local position of the spawned name background, 0.44 above the button's origin.
	/// </summary>
	private Vector3 nameBgLocalPosition=new Vector3(0,0.44f,0);
	// Use this for initialization
	void Start () {
		// The collider starts off, so the button ignores touches until it is enabled again.
		collider.enabled=false;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void setStageId(int pId){
		stageId=pId;
	}
	
	public int getStageId(){
		return stageId;
	}

	/// <summary>
	/// setInfo reads mStageEntity, which this setter does not assign, so a stage entity must
	/// already be set.
	/// </summary>
	public void setMStages(MStages pMStages){
		_stageInfo=pMStages;
		is_event=false;
		setInfo();
	}

	/// <summary>
	/// Leaves is_event as it was, unlike the other setters.
	/// </summary>
	public void setStageEntity(StageEntity pStageEntity,MStages pMStages){
		_stageInfo=pMStages;
		mStageEntity=pStageEntity;
		Debug.Log("mStageEntity.color:"+mStageEntity.color);
		setInfo();
	}
	
	public void setEventStagesEntity(StageEntity pStageEntity,TEventStages pTEventStages){
		mStageEntity=pStageEntity;
		_eventStageInfo=pTEventStages;
		is_event=true;
		setInfo();
	}
	
	public void setTEventStages(TEventStages pTEventStages){
		_eventStageInfo=pTEventStages;
		is_event=true;
		setInfo();
	}

	public void setMapSceneCtrl(GameObject obj){
		gameObject.GetComponent<TouchUpCtrl>()._RecvObject=obj;
	}
	
	public MStages getMStages(){
		return _stageInfo;
	}
	
	public TEventStages getTEventStage(){
		return _eventStageInfo;
	}
	
	public StageEntity getStageEntity(){
		return mStageEntity;
	}



	private void setInfo(){
		mName.text=mStageEntity.name;
		setNameBg(mStageEntity.color);
		mWaveNum.text=mStageEntity.waveNum.ToString();
		mCostStamina.text=mStageEntity.stamina.ToString();
		mStageLevel.text=mStageEntity.stageLevel.ToString();

		// Cleared wins and shows the cleared icon and rank; an unplayed stage (playCount 0) shows
		// new with no rank; a played but uncleared stage shows neither.
		if(mStageEntity.isCleared){
			mStateIcon.sprite=STATE_CLEARED;
			
			mScoreIcon.sprite=getRankSprite(mStageEntity.scoreRank);
		}else if(mStageEntity.playCount==0){
			mStateIcon.sprite=STATE_NEW;
			mScoreIcon.sprite=null;
		}else{
			mStateIcon.sprite=null;
			mScoreIcon.sprite=null;
		}

		// stageId is taken from the entity, replacing any value from setStageId.
		stageId=mStageEntity.stageId;
	}

	/// <summary>
	/// Color codes 1 to 5 pick red, blue, green, yellow or purple; any other value falls back to
	/// red.
	/// </summary>
	private void setNameBg(int pColor){
		Debug.Log("pColor:"+pColor);
		GameObject g;
		//赤,青,緑,黄,紫
		switch(pColor){
			case 1:
				g = Instantiate(NAME_BG_RED) as GameObject;
				break;
				
			case 2:
				g = Instantiate(NAME_BG_BLUE) as GameObject;
				break;
				
			case 3:
				g = Instantiate(NAME_BG_GREEN) as GameObject;
				break;
				
			case 4:
				g = Instantiate(NAME_BG_YELLOW) as GameObject;
				break;
				
			case 5:
				g = Instantiate(NAME_BG_PURPLE) as GameObject;
				break;
				
			default:
				g = Instantiate(NAME_BG_RED) as GameObject;
				break;	
		}
		g.name="nameBg";
		g.transform.parent=gameObject.transform;
		g.transform.localPosition=nameBgLocalPosition;
	}

	/// <summary>
	/// Unknown rank strings fall back to the C sprite.
	/// </summary>
	private Sprite getRankSprite(string pScore){
		Sprite sp=new Sprite();
		switch(pScore){
			case "S":
				sp=SCORE_RANK_S;
				break;
				
			case "A":
				sp=SCORE_RANK_A;
				break;
				
			case "B":
				sp=SCORE_RANK_B;
				break;
				
			case "C":
				sp=SCORE_RANK_C;
				break;
				
			default:
				sp=SCORE_RANK_C;
				break;
			}
		return sp;
	}
}
