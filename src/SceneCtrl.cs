/*
 * Scene-navigation handlers for menu buttons: Start fetches the game and audio singletons, and
 * each handler loads a fixed scene through the game controller.
 */
using UnityEngine;

public class SceneCtrl : MonoBehaviour {

    private GameCtrl mGameCtrl;
    private AudioCtrl mAudioCtrl;
    
	// Use this for initialization
	void Start () {
        setController();
	}
    
    private void setController()
    {
        mGameCtrl = GameCtrl.GetInstance();
        mAudioCtrl = AudioCtrl.GetInstance();
    }

    /// <summary>
    /// Goes to the demo scene instead of home when the game is in demo mode.
    /// </summary>
    public void actionBtnMoveHome(GameObject pObject)
    {
        // pObject is used only for this log line.
        Debug.Log("MENU:" + pObject.name);
        if (mGameCtrl._isDemo)
        {
            mGameCtrl.loadScene(ConstTable.SCENE_DEMO);
        }
        else
        {
            mGameCtrl.loadScene(ConstTable.SCENE_HOME);
        }
    }
    
    public void actionBtnMenuMission(GameObject pObject)
    {
        Debug.Log("MENU:" + pObject.name);
        mGameCtrl.loadScene(ConstTable.SCENE_MISSION);
    }
    
    public void actionBtnReset(GameObject pObject)
    {
        Debug.Log("MENU:" + pObject.name);
        mGameCtrl.loadScene(ConstTable.SCENE_HOME);
    }

    public void actionBtnMoveToHome(GameObject pObject)
    {
        Debug.Log("MENU:" + pObject.name);
        mGameCtrl.loadScene(ConstTable.SCENE_HOME);
    }
}
