/*
 * Creates the mission menu under this scene object on start and can switch back to it from the
 * extra-player menu.
 */
using UnityEngine;

public class Sc04MissionViewCtrl : SceneBase {
	public GameObject _MissionMenu; 
    public GameObject _PlusOnePlayerMenu;
 
    private GameObject mMissionMenu;
    private GameObject mPlusOnePlayerMenu; 
    
    void Start () {
        base.Start();
        mMissionMenu = Instantiate(_MissionMenu) as GameObject;
        mMissionMenu.transform.parent= gameObject.transform;
        // Keeps the prefab's name instead of the "(Clone)" suffix that Instantiate adds.
        mMissionMenu.name = _MissionMenu.name;
    }

    public void backToPlusOnePlayerMenu()
    {
        Debug.Log("backToPlusOnePlayerMenu");
        mPlusOnePlayerMenu.SetActive(false);
        mMissionMenu.SetActive(true);
    }



}
