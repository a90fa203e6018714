/*
 * Writes a stage title and a numeric level into two text meshes.
 */
using UnityEngine;

public class StageTitleCtrl : MonoBehaviour {
	public TextMesh _TITLE;
	public TextMesh _LEVEL;
	
	public void setTitle(string pString){
		_TITLE.text=pString;
	}
	
	public void setLevel(int pLevel){
		_LEVEL.text=string.Empty+pLevel;
	}
}
