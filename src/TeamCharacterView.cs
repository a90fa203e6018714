/*
 * Drives a team member's detail view. It passes the character to SetCharacterData, keeps a menu
 * header showing that character's name sprite, and pulls the scroll object back inside its limits
 * after a drag. Button presses are forwarded to the parent object together with the current
 * character. While the tutorial runs, Start and the gun and costume handlers move it on when it is
 * at the matching step.
 */
using UnityEngine;

public class TeamCharacterView : MonoBehaviour {

	private float maxScroll = 3.6f;

	public SetGunData setGun;
	public SetCostumeData setCos;
	public SetCharacterData setCharacter;
	public ScrollObjCtrl _scrool;

	private float minScroll;
	private CharacterEntity mChara;
	private GameObject menuHeader;
	private bool ViewCheck;
	public GameObject cosBtn;
	public GameObject gunBtn;

	// Use this for initialization
	void Start () {
	
        Vector3[] blankPos = new Vector3[5];
        blankPos[0] = new Vector3(-7.5f, -1.8f, 1f);
        blankPos[1] = new Vector3(-7.5f, -7.4f, 1f);
        blankPos[2] = new Vector3(1.4f, -1.8f, 1f);
        blankPos[3] = new Vector3(1.45f, -7.4f, 1f);
		ViewCheck = true;


		// チュートリアル
		GameCtrl myGame = GameCtrl.GetInstance();
		// Only steps waiting on the gun or costume change button are advanced when this view
		// starts.
		if ( myGame._IsTutorial ) {
			Sc03HomeViewCtrl sc03HomeViewCtrl = GameObject.Find("Sc03Home").GetComponent<Sc03HomeViewCtrl>();
			if ( sc03HomeViewCtrl.mTutorialManager.mScene == "teamGunChangeButton" || sc03HomeViewCtrl.mTutorialManager.mScene == "teamCostumeChangeButton" ) {
				sc03HomeViewCtrl.goOnTutorial ();
			}
		}

	}


    private void setHeader(GameObject obj) {
        menuHeader = obj;
        // The id is shifted down by one, so id 1 maps to NAME_SPRITE[0].
        menuHeader.SendMessage("setMenuSprite", setCharacter.NAME_SPRITE[mChara.mCharactersId - 1]);
    }

    void OnEnable() {
        // Re-sends the name sprite each time the view is re-enabled, once setHeader has stored a
        // header.
        if (menuHeader != null)
        {
            menuHeader.SendMessage("setMenuSprite", setCharacter.NAME_SPRITE[mChara.mCharactersId - 1]);
        }
    }

    public void setCharacterData(CharacterEntity character) {
		setCharacter.setCharacterData(character);
		mChara = character;
	}

	public void RemoveBtn() {
		Destroy (cosBtn);
		Destroy (gunBtn);
	}

	private void actionTouchDown() {
		_scrool.type = 1;
		_scrool.dragStart ();
	}

	private void ScrollEnd() {
		// After a drag, a y above maxScroll or below minScroll is tweened back to that limit over
		// 0.2 seconds in local space; y 4.0 returns to 3.6.
		if (_scrool.gameObject.transform.localPosition.y > maxScroll) {
			iTween.MoveTo(_scrool.gameObject, iTween.Hash("y", maxScroll, "time", 0.2f, "easetype", iTween.EaseType.linear, "islocal", true));
		} else if (_scrool.gameObject.transform.localPosition.y < minScroll) {
			iTween.MoveTo(_scrool.gameObject, iTween.Hash("y", minScroll, "time", 0.2f, "easetype", iTween.EaseType.linear, "islocal", true));
		}

    }

    private void actionBtnScenario()
    {
        transform.parent.SendMessage("actionBtnScenario", SendMessageOptions.DontRequireReceiver);
    }

	private void actionBtnGunWeapon() {
		transform.parent.SendMessage("actionBtnGunWeapon", mChara, SendMessageOptions.DontRequireReceiver);

		// チュートリアル
		GameCtrl myGame = GameCtrl.GetInstance();
		// The Sc03Home lookup runs before the tutorial check, so that object must exist even
		// outside the tutorial.
		Sc03HomeViewCtrl sc03HomeViewCtrl = GameObject.Find("Sc03Home").GetComponent<Sc03HomeViewCtrl>();
		if ( myGame._IsTutorial ) {
			// Changing the step from button to select lets the next check fire at once, so
			// goOnTutorial runs whether the step was teamGunChangeButton or already
			// teamGunChangeSelect.
			if ( sc03HomeViewCtrl.mTutorialManager.mScene == "teamGunChangeButton" ) {
				sc03HomeViewCtrl.mTutorialManager.mScene = "teamGunChangeSelect";
			}
			if ( sc03HomeViewCtrl.mTutorialManager.mScene == "teamGunChangeSelect" ) {
				sc03HomeViewCtrl.goOnTutorial ();
			}
		}

	}

	private void actionBtnCosWeapon() {
        
		transform.parent.SendMessage("actionBtnCosWeapon", mChara, SendMessageOptions.DontRequireReceiver);
		
		// チュートリアル
		GameCtrl myGame = GameCtrl.GetInstance();
		Sc03HomeViewCtrl sc03HomeViewCtrl = GameObject.Find("Sc03Home").GetComponent<Sc03HomeViewCtrl>();
		if ( myGame._IsTutorial ) {
			// The same two-stage step change as the gun handler, here for the costume button and
			// flick steps.
			if ( sc03HomeViewCtrl.mTutorialManager.mScene == "teamCostumeChangeButton" ) {
				sc03HomeViewCtrl.mTutorialManager.mScene = "teamCostumeChangeFlick";
			}
			if ( sc03HomeViewCtrl.mTutorialManager.mScene == "teamCostumeChangeFlick" ) {
				sc03HomeViewCtrl.goOnTutorial ();
			}
		}
	}

	private void actionBtnComposition() {
		transform.parent.SendMessage("actionBtnComposition", mChara, SendMessageOptions.DontRequireReceiver);
	}
}
