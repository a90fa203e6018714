/*
 * At Start, fetches the player's characters from the GameCtrl on the object named
 * _GameControllers. When asked for an id, it writes that character's name, level, attack and
 * leader skill into this object's child text meshes, matched by name.
 */
using UnityEngine;
using System.Collections.Generic;


public class CharacterInfoMenuCtrl : MonoBehaviour
{
	private DataCtrl mDataCtrl;
	private CharacterEntity[] mCharacterList;
	
	private GameCtrl _mGameCtrl;



	void Start(){

		_mGameCtrl = GameObject.Find( "_GameControllers").GetComponent<GameCtrl>();

		mDataCtrl = new DataCtrl();

		getCharacterData();

	}

	//get Character Data
	private void getCharacterData(){
		
		mCharacterList = _mGameCtrl.getTCharacter();

		// A null list is only logged, and mCharacterList stays null for later calls.
		if( mCharacterList == null ){
			Debug.Log( "Get CharacterList List Error" );
			return ;
		}

	}



	public void setCharacterData( int pCharaId ){


		// Every entry is logged. Each entry whose mCharactersId equals pCharaId rewrites the
		// texts, so with duplicates the last match wins.
		for (int i = 0; i < mCharacterList.Length; i++) {
			Debug.Log( "mCharacterList[i].charaId =" + mCharacterList[i].mCharactersId );

			if( mCharacterList[i].mCharactersId == pCharaId ){
			
				int child = this.gameObject.transform.childCount;
				for (int j = 0 ; j < child; j++) {
					if( this.gameObject.transform.GetChild(j).gameObject.name == "CharaNameText"){
						this.gameObject.transform.GetChild(j).gameObject.GetComponent<TextMesh>().text = mCharacterList[i].mCharactersName;
					}else
					if( this.gameObject.transform.GetChild(j).gameObject.name == "LevelValue"){
						this.gameObject.transform.GetChild(j).gameObject.GetComponent<TextMesh>().text = mCharacterList[i].tCharactersLevel.ToString(); 
					}else
					if( this.gameObject.transform.GetChild(j).gameObject.name == "AtkValue"){
						this.gameObject.transform.GetChild(j).gameObject.GetComponent<TextMesh>().text = mCharacterList[i].tCharactersAttack.ToString(); 
					}
					if( this.gameObject.transform.GetChild(j).gameObject.name == "SkillValue"){
						this.gameObject.transform.GetChild(j).gameObject.GetComponent<TextMesh>().text = mCharacterList[i].getLeaderSkillName(); 
					}
				}
				
			}
		}
	}
}
