/*
 * Sets the title bar's text; initValue also keeps the given mission and shows its name.
 */
using UnityEngine;

public class TitleBarCtrl : MonoBehaviour 
{
	public TextMesh _TxtTitle; // タイトルに埋め込むテキスト

	private MissionEntity mMission; 

	public void initValue( MissionEntity pMission )
	{
		mMission = pMission;

		setTitleLabel( pMission.name );
	}

	public void setTitleLabel( string pLabel ) 
	{
		_TxtTitle.GetComponent<TextMesh>().text = pLabel;
	}
}
