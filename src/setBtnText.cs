/*
 * Copies the strings into the TextMesh array in order, stopping at whichever array is shorter.
 */
using UnityEngine;

public class setBtnText : MonoBehaviour {

	public TextMesh[] textBtn;

	private void setText(string[] text){

		for(int i = 0; i < textBtn.Length ; i++){
			if(text.Length-1 < i){
				break;
			}
			textBtn[i].text = text[i];
		}
	}
}
