/*
 * Shows help topics from ConstHelp as pages of up to 12 menu buttons in a 3-by-4 grid, and the
 * arrow actions move between pages with wraparound. Choosing a button hides the grid and opens a
 * help window; that window sends CloseWindow back here, which shows the grid again.
 */
using UnityEngine;

public class HelpCtrl : MonoBehaviour
{
		public GameObject menuIcon;
		private GameObject Group;
		public GameObject HelpWindw;
		private int page = 0;
		public GameObject rightArrow, leftArrow;

		private void Start ()
		{
				SetBtn ();
		}

		private void actionRightArrow ()
		{
				// The last page index is (titles - 1) / 12, so 30 titles give pages 0 to 2, and
				// paging past 2 wraps back to 0.
				if ((++page) > (ConstHelp.HELP_TITLE.Length - 1) / 12) {
						page = 0;
				}
				SetBtn ();
		}

		private void actionLeftArrow ()
		{
				if ((--page) < 0) {
						page = (ConstHelp.HELP_TITLE.Length - 1) / 12;
				}
				SetBtn ();
		}


		private void actionViewHelp (string[] message)
		{
				Group.SetActive (false);
				GameObject mHelpWindow = Instantiate (HelpWindw)as GameObject;	
				mHelpWindow.SendMessage ("setHelpWindow", message);
				mHelpWindow.SendMessage ("setCallWindow", this.gameObject);
		}

		private void CloseWindow ()
		{
			
				Group.SetActive (true);
		}

		private void SetBtn ()
		{
				// The whole grid is rebuilt on every page change, and HELP_MESSAGE must be at
				// least as long as HELP_TITLE for the shared indexing below.
				Destroy (Group);
				Group = new GameObject ();
				Group.transform.parent = this.transform;
				Group.transform.localPosition = new Vector3 (0, -0.5f, 0);
				Group.name = "HelpMenuGroup";


				for (int i = 0; i < 12; i++) {
						if (ConstHelp.HELP_TITLE.Length > (i + (page * 12))) {
								string[] menuMessage = new string[3];
								menuMessage [0] = ConstHelp.HELP_TITLE [i + (page * 12)];
								menuMessage [1] = ConstHelp.HELP_MESSAGE [i + (page * 12)];
								// Slot index 0 to 11, which HelpMenuCtrl parses to pick its button
								// sprite.
								menuMessage [2] = i.ToString ();
				
								GameObject g = Instantiate (menuIcon) as GameObject;
								g.transform.parent = Group.transform;
								g.transform.localPosition = new Vector3 (-5 + (i % 3) * 5, 2.7f - (i / 3) * 1.8f, -1);
								g.SendMessage ("setCallObj", this.gameObject);
								g.SendMessage ("setMenuBtn", menuMessage);
						} else {
								break;
						}


				}
	
		}

	
}
