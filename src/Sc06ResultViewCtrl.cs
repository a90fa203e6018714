/*
 * Shows the result screen with the stored result data, area name and mission name, and applies the
 * earned coins and experience to the player.
 */
using UnityEngine;

public class Sc06ResultViewCtrl : SceneBase {
	public GameObject _Result; 
 
    
    void Start () {
        base.Start();
        mAudioCtrl.playBGM(0);
        initViewResult();
    }

    private void initViewResult(){

        _Result.GetComponent<ResultMenuCtrl>().initValue(this.gameObject, mGameCtrl.getResultData(), mGameCtrl.getAreaName(), mGameCtrl.getMissionName());
        PlayerEntity player = mGameCtrl.getPlayer();
        player.coins = player.coins + mGameCtrl.getResultData().coins;
        // Experience wraps at expMax: 80 + 50 with expMax 100 gives 30.
        player.exp = (player.exp + mGameCtrl.getResultData().exp)%player.expMax;
        mGameCtrl.setPlayer(player);

    }


    public void actionBtnOk(GameObject pObject){
        Debug.Log("Name:"+pObject.name);
        mGameCtrl.setViewActiveMenu(true);
        // OK returns to the home scene with the menu shown again.
        mGameCtrl.loadScene(ConstTable.SCENE_HOME);
    }
}
