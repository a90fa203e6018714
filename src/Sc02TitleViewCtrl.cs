/*
 * Title scene start: stops any small-loading indicator, runs base setup, then plays BGM 0.
 */
using UnityEngine;

public class Sc02TitleViewCtrl : SceneBase
{

	// Use this for initialization
	void Start () 
	{
        //ロード止める
		if(GameCtrl.GetInstance() != null)
		{
			GameCtrl.GetInstance().stopSmallLoading();
		}
        base.Start();

        mAudioCtrl.playBGM(0);
	}
}
