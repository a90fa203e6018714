/*
 * Builds a paged menu of cleared story chapters. Start runs a coroutine that shows a loading
 * indicator, waits for DatabaseThread's chapter story list, copies each entry into mMemoryList,
 * derives maxPage from which cleared entries exist, then plays an entrance tween and builds the
 * button grid for the current page. The arrow handlers wrap page between 0 and maxPage and rebuild
 * the grid. Choosing a chapter spawns MissionWindow, hands it this object and the entry via
 * SendMessage, and hides the arrows and list until CloseWindow is sent back.
 */
using UnityEngine;
using System.Collections;

public class MemoriesMenuCtrl : MonoBehaviour
{
    public GameObject _MissionButton;
    public GameObject _MissionListBox;
	public GameObject ArrowRight;
	public GameObject ArrowLeft;

	DataCtrl mDataCtrl;


	MemoryEntity[] mMemoryList;

	public GameObject MissionWindow;

	/// <summary>
	/// Highest page index. 0 means a single page with the arrows hidden, 1 adds the page for
	/// chapterId 8 to 15, and 2 adds a side-story page.
	/// </summary>
	int maxPage = 1;
	int page=0;
	/// <summary>
	/// Holds the buttons of the page now shown; setMissionList destroys it and makes a new one so
	/// old buttons go with it.
	/// </summary>
	GameObject Group;
	string mPreLevel;

    // Use this for initialization
	void Start ()
    {
		StartCoroutine( memoryListStart());

    }

	/// <summary>
	/// memoryListStart this instance.
	/// </summary>
	IEnumerator memoryListStart(){
		GameCtrl.GetInstance ().startSmallLoading ();

		// setMissionList indexes mMemoryList, so it must run only after this wait has filled the
		// array.
		yield return StartCoroutine (initValue ());

		GameCtrl.GetInstance ().stopSmallLoading ();
		Debug.Log ("setDB");
		setMissionList ();

	}

	/// <summary>
	/// Actions the button right.
	/// </summary>
	public void actionBtnRight(){

		// Pre-increment, then wrap: with maxPage 2, page 2 becomes 3, which is greater than 2, so
		// it goes back to 0.
		if (++page > maxPage) {
			page = 0;
		}
		setMissionList ();
	}


	/// <summary>
	/// Actions the button left.
	/// </summary>
	public void actionBtnLeft(){
		// Wraps the other way: from page 0, left goes to maxPage.
		if (--page < 0) {
			page = maxPage;
		}
		setMissionList ();
	}

	/// <summary>
	/// Actions the button chapter.
	/// </summary>
	/// <param name="_memory">_memory.</param>
	public void actionBtnChapter(MemoryEntity _memory){
		GameObject obj = Instantiate (MissionWindow) as GameObject;
		// Places the window under the same parent as this menu, so hiding _MissionListBox below
		// does not hide the new window.
		obj.transform.parent = transform.parent;

		// setCallWindow is sent first so the window knows which object to send CloseWindow to when
		// it closes.
		obj.SendMessage ("setCallWindow", gameObject);
		obj.SendMessage ("setMissionList", _memory);

		ArrowRight.SetActive (false);
		ArrowLeft.SetActive (false);

		_MissionListBox.SetActive (false);

	}



	/// <summary>
	/// Initials the value.
	/// </summary>
	/// <returns>The value.</returns>
	public IEnumerator initValue(){
		yield return StartCoroutine(viewCorountine());
	}

	IEnumerator viewCorountine(){


		mDataCtrl = new DataCtrl ();



		// Waits for DatabaseThread to fill tMemoryData before the length below is read.
		yield return StartCoroutine( SingletonMonoBehaviour<DatabaseThread>.Instance.GetChapterStoryList());


		mMemoryList = new MemoryEntity[SingletonMonoBehaviour<DatabaseThread>.Instance.tMemoryData.Length];

		for (int i = 0; i < SingletonMonoBehaviour<DatabaseThread>.Instance.tMemoryData.Length; i++) {
			mMemoryList [i] = new MemoryEntity ();

			mMemoryList [i].Clone (SingletonMonoBehaviour<DatabaseThread>.Instance.tMemoryData [i]);

		}

		// maxPage is reset and rebuilt from the loaded entries on each load.
		page = 0;
		maxPage = 0;
		for (int i = 0; i < mMemoryList.Length; i++) {
			if (mMemoryList [i] == null) {
				Debug.Log ("NULL" + i);

				Debug.Log (mMemoryList [i].clearFlg);
			}

	                          // A cleared side story (storyType 2) opens the third page and ends
	                          // the scan, since 2 is the highest value. Otherwise any cleared
	                          // chapter above 6 gives 1. For example, cleared entries with
	                          // chapterId 3 and chapterId 9 (storyType 1) give maxPage 1.
	                          if (mMemoryList [i].clearFlg == 1 && mMemoryList [i].storyType ==2) {
	                                  
	                                  maxPage = 2;
	                                  break;
	                          } else if (mMemoryList [i].clearFlg == 1 && mMemoryList [i].chapterId > 6) {
	                                  maxPage = 1;
	                          }

		}
		// With only one page, the arrows are hidden; CloseWindow keeps them hidden by checking the
		// same condition.
		if (maxPage == 0) {
			ArrowRight.SetActive (false);
			ArrowLeft.SetActive (false);
		}

		fadeInView ();
	}




	public void fadeInView(){

		// Walks the direct children by name and gives each group a slide-and-fade entrance;
		// MoveFrom and FadeFrom animate from the given values to the object's current ones.
		int childCount = transform.childCount;

		for (int i = 0; i < childCount; i++) {
			GameObject obj = transform.GetChild (i).gameObject;


			if (obj.name == "MittionListBox") {

				int listBoxChild = obj.transform.childCount;
				for(int j=0;j<listBoxChild;j++){

					GameObject shake = obj.transform.GetChild(j).gameObject;

					// Each list entry starts 0.08 s after the previous one: child 0 at 0.08 s,
					// child 2 at 0.24 s, so they arrive staggered.
					iTween.MoveFrom (shake, iTween.Hash ("x", 12f, "time", 0.4f, "delay", 0.08f * (j+1), "easetype", iTween.EaseType.easeOutQuad));
					iTween.FadeFrom (shake, 0f, 0.2f);

				}
			
			} else
			if (obj.name == "SideBar") {
	
				iTween.MoveFrom (obj, iTween.Hash ("x", 9.74f, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad));

				iTween.FadeFrom (obj, 0f, 0.2f);
			} else
			if (obj.name == "RevolverGroup") {
				iTween.MoveFrom (obj, iTween.Hash ("x", 5f, "time", 0.4f, "delay", 0.08f, "easetype", iTween.EaseType.easeOutQuad));
				iTween.FadeFrom (obj, 0f, 0.2f);
			}
		}





	}


	/// <summary>
	/// Sets the main ctrl.
	/// </summary>
	/// <param name="pGameCtrl">P game ctrl.</param>
	/// <param name="pMainCtrl">P main ctrl.</param>
    public void setMainCtrl(GameCtrl pGameCtrl, GameObject pMainCtrl)
    {
    }


	/// <summary>
	/// Sets the mission list.
	/// </summary>
    private void setMissionList()
    {
		if (Group != null) {
			Destroy(Group);
		}
		Group = new GameObject ();
		Group.transform.parent = _MissionListBox.transform;


		// Eight slots per page in two columns and four rows. Slot i sits at x = -3.5 + 7*(i%2), y
		// = 2.3 - (i/2)*1.8; for example, i=5 gives (3.5, -1.3).
		for (int i = 0; i < 8; i++) {
	
			for (int j = 0; j < mMemoryList.Length; j++){
				// Slot i on page p looks for chapterId i + p*8, so page 1, slot 0 wants chapter 8.
				int mIndex = (i) + page * 8;

				// On page 2, slot numbering restarts at chapterId 1 (slot 0 looks for chapter 1),
				// and only storyType 2 entries are taken below.
				if(page>1){
					mIndex = i+1;
				}


				//enableがfalseだったら飛ばす
				if (mMemoryList[j].clearFlg == 0) {
					continue;
	
				}



	

				// The first cleared entry whose chapterId matches fills the slot; the break at the
				// end keeps each slot to at most one button.
				if (mIndex == mMemoryList [j].chapterId) {





					if (page > 1) {

						if (mMemoryList [j].storyType != 2) {
							continue;
						}






						GameObject obj = Instantiate (_MissionButton) as GameObject;
						
						obj.transform.parent = Group.transform;
						obj.transform.localPosition = new Vector3 (-3.5f + 7 * (i % 2), 2.3f - (i / 2) * 1.8f, -1f);
						
						obj.SendMessage ("setText", new string[] { "サイドストーリー\r\n" + mMemoryList [j].chapterName});
						obj.SendMessage ("setMemoryData", mMemoryList [j]);
						obj.SendMessage ("setCallBack", gameObject);
						
						// ボタン名を短い名称に変更する
						obj.name = _MissionButton.name;

					} else {


						// Pages 0 and 1 show only storyType 0 and 1; storyType 0 gets the fixed
						// single label, and the others get the label plus chapterName.
						if (mMemoryList [j].storyType > 1) {
							continue;
						}
						Debug.Log (mMemoryList [0].scenarioCode);
				
						GameObject obj = Instantiate (_MissionButton) as GameObject;

						obj.transform.parent = Group.transform;
						obj.transform.localPosition = new Vector3 (-3.5f + 7 * (i % 2), 2.3f - (i / 2) * 1.8f, -1f);

						
						if(mMemoryList [j].storyType==0){
							obj.SendMessage ("setText", new string[] { "プロローグ"});
						}else{
							obj.SendMessage ("setText", new string[] { "メインストーリー\r\n" + mMemoryList [j].chapterName});

						}
						obj.SendMessage ("setMemoryData", mMemoryList [j]);
						obj.SendMessage ("setCallBack", gameObject);
					
						// ボタン名を短い名称に変更する
						obj.name = _MissionButton.name;
					}
			
					break;
				}
	}
        
        }
    }

	/// <summary>
	/// Closes the window.
	/// </summary>
    private void CloseWindow()
    {
        // 戻り先のアクティブ化と操作可能にする
		if(maxPage!=0){
			// The arrows come back only when there is more than one page, matching the hiding done
			// in viewCorountine.
			ArrowRight.SetActive (true);
			ArrowLeft.SetActive (true);

		}
		_MissionListBox.SetActive (true);
    }

	/// <summary>
	/// Actions the button back.
	/// </summary>
	/// <param name="pObject">P object.</param>
    public void actionBtnBack(GameObject pObject)
    {
        Debug.Log("Click!:" + pObject.name);
    }

	/// <summary>
	/// Changes the mission list.
	/// </summary>
	/// <param name="pMission">P mission.</param>
    private void changeMissionList(MissionEntity pMission)
    {
        // クエストリストの削除処理を呼び出し
        delMissionListBox();
    }

	/// <summary>
	/// Dels the mission list box.
	/// </summary>
    private void delMissionListBox()
    {
        // The count is read once. Destroy is deferred to the end of the frame in Unity, so
        // GetChild(i) still sees every child during the loop.
        int childCount = _MissionListBox.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Destroy(_MissionListBox.transform.GetChild(i).gameObject);
        }
    }
}
