/*
 * Shows one mission as a tappable button. setMissionEntity stores the entity and fills the name,
 * label background, state icon and a row of progress icons with rank badges from it. While not
 * selected, the button shrinks and fades each frame it sits outside a vertical band.
 * setMapSceneCtrl points the attached TouchUpCtrl at the object that receives taps.
 */
using UnityEngine;

public class MissionBtn : MonoBehaviour {
	public int missionId;
	public MissionEntity _missionInfo;
	public Sprite NAME_BG_BLUE,NAME_BG_GREEN,PROGRESS_EMPTY,PROGRESS_CLEARED,PROGRESS_RANK_S,PROGRESS_RANK_A,PROGRESS_RANK_B,PROGRESS_RANK_C,STATE_NEW,STATE_CLEARED,MAIN_LABEL,SIDE_LABEL;
	public TextMesh mName;
	public SpriteRenderer mNameBg;
	public SpriteRenderer mStateIcon;
	public GameObject mClearBonus;
	public GameObject[] mProgressIcons;
	public bool isSelected=false;

	/// <summary>
	/// Between these two y values nothing changes; past either edge, scale and alpha fall linearly
	/// and reach zero CHANGE_SCALE_RANGE units beyond it.
	/// </summary>
	private float CHANGE_SCALE_MAX_POS_Y=1.6f;
	private float CHANGE_SCALE_MIN_POS_Y=-1.9f;
	private float CHANGE_SCALE_RANGE=5f;
	// Use this for initialization
	void Start () {
		collider.enabled=false;
	}
	
	// Update is called once per frame
	void Update () {
		// A selected button keeps its current scale and alpha.
		if(isSelected==false)scaleFadeAnimation();
	}

	private void scaleFadeAnimation(){
		float tempdis;
		float tempscale;
		if(transform.position.y>=CHANGE_SCALE_MAX_POS_Y){
			// Example: at y 3.6 the button is 2 units above the band, so scale and alpha both
			// become 1 - 2/5 = 0.6.
			tempdis=transform.position.y-CHANGE_SCALE_MAX_POS_Y;
			tempscale=1f-tempdis/CHANGE_SCALE_RANGE;
			transform.localScale=new Vector3(tempscale,tempscale,tempscale);
			iTween.FadeUpdate(gameObject,tempscale,0.2f);

		}else if(transform.position.y<=CHANGE_SCALE_MIN_POS_Y){
			tempdis=CHANGE_SCALE_MIN_POS_Y-transform.position.y;
			tempscale=1f-tempdis/CHANGE_SCALE_RANGE;
			transform.localScale=new Vector3(tempscale,tempscale,tempscale);
			iTween.FadeUpdate(gameObject,tempscale,0.2f);
		}
	}

	public void setMissionId(int pId){
		missionId=pId;
	}

	public int getMissionId(){
		return missionId;
	}
	
	public void setMissionEntity(MissionEntity pMissionEntity){
		_missionInfo=pMissionEntity;
		// setInfo reads _missionInfo, so the entity must be stored first; setInfo also overwrites
		// missionId from it.
		setInfo();
	}

	public void setMapSceneCtrl(GameObject obj){
		gameObject.GetComponent<TouchUpCtrl>()._RecvObject=obj;
	}
	
	public MissionEntity getMissionEntity(){
		return _missionInfo;
	}

	private void setInfo(){
		mName.text=_missionInfo.name;

		if(_missionInfo.isSide)mNameBg.sprite=SIDE_LABEL;
		else mNameBg.sprite=MAIN_LABEL;

		// Cleared takes precedence over new; with neither, the icon is left empty.
		if(_missionInfo.getIsCleared())mStateIcon.sprite=STATE_CLEARED;
		else if(_missionInfo.getIsNew()){
			mStateIcon.sprite=STATE_NEW;
		}
		else mStateIcon.sprite=null;


		setProgressIcons();

		missionId=_missionInfo.missionId;
	}

	private void setProgressIcons(){
		Debug.Log("SetProgressIcons");
		for(int i=0;i<mProgressIcons.Length;i++){
			Debug.Log("_missionInfo.totalStage:"+_missionInfo.totalStage);
			Debug.Log("_missionInfo.progressNow"+_missionInfo.progressNow);
			// Example with five icons, totalStage 3 and progressNow 1: icon 0 shows cleared with a
			// rank, icons 1 and 2 show empty, and icons 3 and 4 are hidden.
			if(i>=_missionInfo.totalStage){
				mProgressIcons[i].SetActive(false);
			}else if(i<_missionInfo.progressNow){
				Debug.Log(i+" is now state");
				mProgressIcons[i].GetComponent<SpriteRenderer>().sprite=PROGRESS_CLEARED;
				SpriteRenderer scoreIcon=mProgressIcons[i].transform.FindChild("score").GetComponent<SpriteRenderer>();
				// With no scores at all, cleared stages show the C rank.
				if(_missionInfo.scores.Count>0){
					Debug.Log("set score:"+getRankSprite(_missionInfo.scores[i]).name);
					scoreIcon.sprite=getRankSprite(_missionInfo.scores[i]);
				}else{
					Debug.Log("not set score:"+getRankSprite("C").name);
					scoreIcon.sprite=getRankSprite("C");
					}
			}else{
				Debug.Log(i+" is not cleared");
				mProgressIcons[i].GetComponent<SpriteRenderer>().sprite=PROGRESS_EMPTY;
				SpriteRenderer scoreIcon=mProgressIcons[i].transform.FindChild("score").GetComponent<SpriteRenderer>();
				scoreIcon.sprite=null;
			}
		}
	}

	/// <summary>
	/// Any string other than S, A or B maps to the C rank sprite.
	/// </summary>
	private Sprite getRankSprite(string pScore){
		Sprite sp=new Sprite();
		switch(pScore){
			case "S":
				sp=PROGRESS_RANK_S;
				break;
				
			case "A":
				sp=PROGRESS_RANK_A;
				break;
				
			case "B":
				sp=PROGRESS_RANK_B;
				break;
				
			case "C":
				sp=PROGRESS_RANK_C;
				break;
				
			default:
				sp=PROGRESS_RANK_C;
				break;
			}
		return sp;
	}
}
