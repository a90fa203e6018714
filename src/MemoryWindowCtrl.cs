/*
 * Shows the scenario buttons of one chapter picked in the chapter menu. setMissionList stores the
 * chosen entry and loads the full list from DataCtrl. SetMemoryList then builds buttons under
 * memoryParent for cleared entries with the same chapterId and storyType, six per page. The arrows
 * swap pages by destroying memoryParent and rebuilding. BtnScenario starts a StoryCtrl for the
 * chosen scenario and removes the window; actionCloseWindow sends CloseWindow to the object given
 * by setCallWindow, then destroys itself.
 */
using UnityEngine;
using System;

public class MemoryWindowCtrl : MonoBehaviour
{
    private GameObject CallObj;
	public GameObject	memoryButton;

	public MemoryEntity[] mMemory;
	public GameObject	_Story;
	public int page;
	public int maxPage;

	GameObject memoryParent;

	public GameObject ArrowRight;
	public GameObject ArrowLeft;

	MemoryEntity selectMemory;

	/// <summary>
	/// Actions the close window.
	/// </summary>
    private void actionCloseWindow()
    {
        // If setCallWindow never ran, the window just destroys itself without notifying anyone.
        if (CallObj != null)
        {
            CallObj.SendMessage("CloseWindow");
        }
        
        Destroy(gameObject);
    }
	/// <summary>
	/// Sets the call window.
	/// </summary>
	/// <param name="obj">Object.</param>
    private void setCallWindow(GameObject obj)
    {
        CallObj = obj;
    }

	/// <summary>
	/// Btns the scenario.
	/// </summary>
	/// <param name="_memory">_memory.</param>
	private void BtnScenario(MemoryEntity _memory){

		GameObject obj = Instantiate (_Story) as GameObject;
		obj.name = _Story.name;
		obj.GetComponent<StoryCtrl> ().initValue ( GameCtrl.GetInstance (), _memory.scenarioCode, true, "Sc03Home");
		// Tells the object two levels up to show the story; this window must therefore sit at
		// least two levels deep.
		transform.parent.parent.SendMessage ("ViewStory");
		Debug.Log (_memory.scenarioCode);
		
		Destroy(gameObject);

		// This still runs after Destroy, because Unity removes the object only at the end of the
		// frame.
		Sc03HomeViewCtrl.MoveScenarioView = true;
	}


	void setMissionList(MemoryEntity _memory){
		selectMemory = _memory;



		DataCtrl mDataCtrl = new DataCtrl ();


		mMemory =mDataCtrl.GetChapterStoryList();
		SetMemoryList (selectMemory);
	}



	void SetMemoryList(MemoryEntity _memory){

		int index = 0;
		int j=0;

		ArrowRight.SetActive (false);
		ArrowLeft.SetActive (false);
		memoryParent = new GameObject ();
		memoryParent.transform.parent = transform;

		for (int i = 0; i < mMemory.Length; i++) {

				if (mMemory [i].clearFlg == 0) {
					continue;

				}


			
			// j counts matching entries. Page 0 keeps the 1st to 6th, and page 1 keeps the 7th
			// onward, so the two pages split the list.
			if (mMemory[i].chapterId == _memory.chapterId && mMemory[i].storyType==_memory.storyType ) {
				j++;
				if(page==0){

					if(j>6){
						continue;
					}
				}else{

					if(j<7){
						continue;
					}
				}
					string[] strRes =mMemory[i].scenarioCode.Split('-');


					int sceNum =0;
					if(strRes.Length>2){
							sceNum = int.Parse(strRes[2])-1;
					}


				GameObject obj = Instantiate (memoryButton) as GameObject;
				obj.transform.parent = transform;
				// index counts the buttons placed on this page: two columns at x -3 and 3, with
				// rows 2 apart. For example, index 3 lands at (3, 0, -1).
				obj.transform.localPosition = new Vector3 (-3 + (index % 2) * 6, 2 - (index / 2) * 2, -1f);

				obj.name = memoryButton.name;

				obj.transform.parent = memoryParent.transform;

				string[] ChapterName =new string[2];

				if(mMemory[i].storyType == 0){

					ChapterName[0] = "プロローグ";

					// Consecutive buttons alternate between the two suffixes by the parity of
					// index, so each pair gets one label of each kind.
					if(index%2==0){
						ChapterName[1] = "プロローグ-前編";
					}else{
						ChapterName[1] = "プロローグ-後編";

					}
				}else{

					ChapterName[0] = mMemory[i].chapterName;
					if(index%2==0){
						ChapterName[1] = mMemory[i].missionName +"-前編";
					}else{
						ChapterName[1] = mMemory[i].missionName +"-後編";
						
					}
				}
				obj.SendMessage ("setText",ChapterName );
				obj.SendMessage("setScenario" , mMemory [i]);
				index++;

			}
		}
		// More than six matches enables the arrows and sets maxPage to 1. Otherwise maxPage keeps
		// whatever value the public field already holds.
		if (j > 6) {
				

			maxPage = 1;
			ArrowRight.SetActive (true);
			ArrowLeft.SetActive (true);
		}
	}

	void actionArrowRight(){
		// Wraps past maxPage back to page 0, then rebuilds from selectMemory.
		if (++page > maxPage) {

			page = 0;
		}

		Destroy (memoryParent);

		SetMemoryList (selectMemory);

	}

	void actionArrowLeft(){
		if (--page < 0) {
			
			page = maxPage;
		}

		Destroy (memoryParent);

		SetMemoryList (selectMemory);
	}




}
