using UnityEngine;

public class Sc03DemoViewCtrl : SceneBase
{

	public GameObject _HeaderArea;
	public GameObject _BodyArea;
    public GameObject _MissionMenu;
    public GameObject _Story;
	
	private GameObject mMenuArea;
	private GameObject mHeaderArea;
	private GameObject mBodyArea;
	
    private int HOME_BGM = 1;
    public bool isStoryMode = true;
	
    public int storyId = 0;
	void Start () 
	{

        base.Start();
        // Story mode shows only the story, with no header, mission menu or home BGM.
        if(isStoryMode)
        {
			GameObject mUnit = Instantiate(_Story) as GameObject;
			mUnit.name = _Story.name;
			mUnit.transform.parent = _BodyArea.transform;
			mUnit.GetComponent<StoryCtrl>().initValue(mGameCtrl, storyId.ToString(), true, "Sc03Demo");
        } else {

	        initViewHome();
	        mAudioCtrl.playBGM(HOME_BGM);
	
	        // The demo remembers no menu by name (only the home scene sets one), and its one menu,
	        // the missions, is already open from initViewHome, so the flag is only cleared.
	        if(mGameCtrl.getViewActiveMenu())
	        {
	            mGameCtrl.setViewActiveMenu(false);
	        }
		}
	}

	//クエストボタン生成
	private void initViewHome()
	{
		mHeaderArea = Instantiate(_HeaderArea, _HeaderArea.transform.position, _HeaderArea.transform.rotation)as GameObject;
		mHeaderArea.name = _HeaderArea.name;
		mHeaderArea.transform.parent = gameObject.transform;
        actionBtnMenuMission();
	}

    public void actionBtnMenuMission()
    {
        GameObject mUnit = Instantiate(_MissionMenu) as GameObject;
		mUnit.name = _MissionMenu.name;
		mUnit.transform.parent = _BodyArea.transform;
        mUnit.GetComponent<MissionMenuCtrl>().setMainCtrl(mGameCtrl, gameObject);
    }
	
}
