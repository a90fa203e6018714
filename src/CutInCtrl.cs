/*
 * Plays a cut-in effect: sprites slide in from the right to fixed local positions while a
 * background fades in, then slide out to the left and fade, with game time slowed to 0.2
 * throughout. Start builds the positions from positionY and Z_POS, then parks every sprite off
 * screen right at full alpha and hides the background. The single cut-in also locks team movement
 * through the game manager and shows a filter until it ends. Each coroutine finishes by calling
 * setObjectsAtDefaultPosition so the sprites are ready for the next run.
 */
using UnityEngine;
using System.Collections;

/**
 * カットイン（ビスタ演出）
 */
public class CutInCtrl : MonoBehaviour {

	public BattleGameManager _testGameManager;
	public GameObject _cutInBg;
	public GameObject _filterBg;
	
	private float Z_POS = 6.2f;
	public float positionY = 4.368273f;

	private Vector3 POSITION_OUT_OF_SCREEN_RIGHT;
	private Vector3 POSITION_OUT_OF_SCREEN_LEFT;
	private Vector3 POSITION_LEFT;
	private Vector3 POSITION_LEFT_MIDDLE;
	private Vector3 POSITION_CENTER;
	private Vector3 POSITION_RIGHT_MIDDLE;
	private Vector3 POSITION_RIGHT;
	
	public GameObject[] spritesObjects;
	
	private float inTime = 0.2f;
	private float outTime = 0.06f;
	private float delay = 0.02f;
	
	// Use this for initialization
	void Start () {
		POSITION_OUT_OF_SCREEN_RIGHT = new Vector3( 60f, positionY,Z_POS);
		POSITION_OUT_OF_SCREEN_LEFT = new Vector3( -60f, positionY,Z_POS);
		POSITION_LEFT = new Vector3( -10f, positionY,Z_POS);
		POSITION_LEFT_MIDDLE = new Vector3( -5f,positionY ,Z_POS);
		POSITION_CENTER = new Vector3( 0f, positionY,Z_POS);
		POSITION_RIGHT_MIDDLE = new Vector3( 5f, positionY, Z_POS);
		POSITION_RIGHT = new Vector3( 10f, positionY, Z_POS);

		setObjectsAtDefaultPosition();
	}
	
	void setObjectsAtDefaultPosition(){
		// With an empty array nothing is moved and only a log is written, so the background alpha
		// is left as it was.
		if(spritesObjects.Length > 0){
			foreach(GameObject spObj in spritesObjects){
				spObj.transform.localPosition = POSITION_OUT_OF_SCREEN_RIGHT;
				iTween.FadeTo(spObj,iTween.Hash("alpha",1, "time", 0.1f , "easetype", iTween.EaseType.easeInExpo));
			}
			iTween.FadeTo(_cutInBg,iTween.Hash("alpha",0, "time", 0.1f , "easetype", iTween.EaseType.easeOutExpo));
		} else {
			Debug.Log("No sprite object is set");	
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown("space")){
			GameObject testObj = spritesObjects[0];
			StartCoroutine(startSingleCutIn(testObj));
		}
	}
	
	/// <summary>
	/// Picks the effect by array length: one object runs the single cut-in, three run the triple in
	/// left, center, right order, and other lengths start nothing.
	/// </summary>
	public void startCutIn(GameObject[] pGameObjects){
		int numObjs = pGameObjects.Length;
		switch(numObjs)
		{
			case 1:
				StartCoroutine(startSingleCutIn(pGameObjects[0]));
				break;
			case 2:
				break;
			case 3:
				StartCoroutine(startTripleCutIn(pGameObjects[0],pGameObjects[1],pGameObjects[2]));
				break;
			default:
				break;
		}
	}
	
	private void cutInIn(GameObject pObj,Vector3 pPosition,float pTime){
		iTween.MoveTo(pObj,iTween.Hash("position",pPosition,"time",pTime ,"islocal",true,"easetype", iTween.EaseType.easeOutExpo));
	}
	
	private void cutInOut(GameObject pObj,Vector3 pPosition,float pTime){
		// Always heads for the left off-screen point while fading alpha to 0 over the same time,
		// so a sprite stays invisible until setObjectsAtDefaultPosition fades it back in.
		iTween.MoveTo(pObj,iTween.Hash("position",POSITION_OUT_OF_SCREEN_LEFT ,"time",pTime ,"islocal",true,"easetype", iTween.EaseType.easeInExpo));
		iTween.FadeTo(pObj,iTween.Hash("alpha",0, "time", pTime , "easetype", iTween.EaseType.easeInCubic));
	}
	
	private void fadeIn(GameObject pObj,float pTime){
		iTween.FadeTo(pObj,iTween.Hash("alpha",1, "time", pTime , "easetype", iTween.EaseType.easeOutExpo));
	}
	private void fadeOut(GameObject pObj,float pTime){
		iTween.FadeTo(pObj,iTween.Hash("alpha",0, "time", pTime , "easetype", iTween.EaseType.easeInCubic));
	}
	
	IEnumerator startSingleCutIn(GameObject pObj){
		_testGameManager._teamGirlsCtrl.isDisabledToMove = true;
		_filterBg.renderer.enabled = true;

		// Both iTween and WaitForSeconds run on scaled time here, so at 0.2 the 0.2 s entry lasts
		// about 1 s of real time and the 0.06 s exit about 0.3 s.
		Time.timeScale = 0.2f;
		
		cutInIn(pObj,POSITION_CENTER,inTime);
		fadeIn(_cutInBg,inTime);

		yield return new WaitForSeconds(inTime);
		
		cutInOut(pObj,POSITION_OUT_OF_SCREEN_LEFT,outTime);
		fadeOut(_cutInBg,outTime);

		yield return new WaitForSeconds(outTime);
		
		Time.timeScale = 1;
		yield return null;
		setObjectsAtDefaultPosition();

		_testGameManager._teamGirlsCtrl.isDisabledToMove = false;
		_filterBg.renderer.enabled = false;
	}
	
	IEnumerator startTripleCutIn(GameObject pObjLeft,GameObject pObjCenter, GameObject pObjRight){
		
		Time.timeScale = 0.2f;
		
		cutInIn(pObjLeft,POSITION_LEFT,inTime);
		cutInIn(pObjCenter,POSITION_CENTER,inTime + delay);
		cutInIn(pObjRight,POSITION_RIGHT,inTime + delay);
		
		// Waits inTime + 2 * delay = 0.24 s of game time, which covers the center and right moves
		// that take inTime + delay = 0.22 s.
		yield return new WaitForSeconds(inTime + delay*2);
		
		cutInOut(pObjLeft,POSITION_OUT_OF_SCREEN_LEFT,outTime);
		cutInOut(pObjCenter,POSITION_OUT_OF_SCREEN_LEFT,outTime);
		cutInOut(pObjRight,POSITION_OUT_OF_SCREEN_LEFT,outTime);

		yield return new WaitForSeconds(outTime);
		
		Time.timeScale = 1;
		yield return null;
		setObjectsAtDefaultPosition();
	}
}
