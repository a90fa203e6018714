/*
 * Base for scene scripts: on Start it records the scene name, which is the object's name unless
 * Start(string) is called directly, then fetches the game and audio controllers and has GameCtrl
 * init the scene and log the name.
 */
using UnityEngine;

public class SceneBase : MonoBehaviour
{

	protected string mSceneName;													// シーン名
	protected GameCtrl mGameCtrl;
	protected AudioCtrl mAudioCtrl;	

	public virtual void Start()
	{
		this.Start (transform.name);
	}
	
	public void Start(string sceneName)
	{
		mSceneName = sceneName;
		setController();
		initScene();
		
	}
	
	
	/// <summary>
	/// コントローラー取得
	/// </summary>
	private void setController(){
		mGameCtrl = GameCtrl.GetInstance ();
		mAudioCtrl = AudioCtrl.GetInstance ();
	}
	

	/// <summary>
	/// シーンはじまり
	/// </summary>
	private void initScene(){
		if(mGameCtrl == null){
			mGameCtrl = GameCtrl.GetInstance();
		}
		mGameCtrl.initScene ();
		mGameCtrl.writeLogScreen (mSceneName);
	}


	private void OnGUI()
	{
		
	}

}
