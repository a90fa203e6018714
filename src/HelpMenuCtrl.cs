/*
 * Holds one help button's title and text, set by setMenuBtn from a three-item array;
 * actionViewHelp passes the title and text back to the object given by setCallObj.
 */
using UnityEngine;

public class HelpMenuCtrl : MonoBehaviour
{
		public TextMesh BtnMessage;
		public string HelpTitle;
		public string HelpMessage;
		public Sprite[] btnSprite;
		public GameObject callObj;
	
		public HelpMenuCtrl ()
		{
		}

		private void setMenuBtn (string[] messageList)
		{
				HelpTitle = messageList [0];
				HelpMessage = messageList [1];
				// The third item is parsed as an index into btnSprite, so it must be a whole
				// number within that array.
				this.GetComponent<SpriteRenderer> ().sprite = btnSprite[int.Parse (messageList [2])];
				BtnMessage.text = HelpTitle;

		
		}


		private void setCallObj (GameObject obj)
		{
				callObj = obj;
		}


		private void actionViewHelp ()
		{
				if (callObj != null) {
						string[] message = new string[2];
						
						message [0] = HelpTitle;
						message [1] = HelpMessage;
						callObj.SendMessage ("actionViewHelp", message, SendMessageOptions.DontRequireReceiver);

				}
		}
}
