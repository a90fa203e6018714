/*
 * Holds fixed layout data for story scenes: base offsets, base scale, a face offset per character
 * id, a name-to-id table, resource paths built from names, and a BGM number mapping. Names go
 * through getCharacterIdFromName first, and the other lookups use the resulting id.
 */
using UnityEngine;

public class StoryPositionScaleManager : MonoBehaviour {

	public Vector3 getBaseOffset(){
		
		Vector3 _offset = new Vector3(0, -1.3f, 0);
		
		return _offset;
	}

	public Vector3 getCostumedBaseOffset(){
		
		Vector3 _offset = new Vector3(0, -2.5f, 0);
		
		return _offset;
	}
	
	public Vector3 getCharacterBaseScale(){
		Vector3 _scale = new Vector3(1.2f, 1.2f, 1.2f);
		
		return _scale;
	}
	
	/// <summary>
	/// Ids 1 to 8 have offsets; any other id, including 0 for an unknown name, returns the zero
	/// vector.
	/// </summary>
	public Vector3 getCharacterFaceOffset(int pMCharactersId){
		Vector3 _offset = new Vector3(0, 0, 0);
		
		
		if(pMCharactersId==1){
			//HG1
			_offset.x = 0.11f;
			_offset.y = 3.15f;
			
		}else if(pMCharactersId == 2){
			//HG2
			_offset.x = 0.126f;
			_offset.y = 2.362f;
			
		}else if(pMCharactersId == 3){
			//LG1
			_offset.x = 0.54f;
			_offset.y = 3.68f;

		}else if(pMCharactersId == 4){
			//LG2
			_offset.x = 0.23f;
			_offset.y = 2.7f;

		}else if(pMCharactersId==5){
			//XG1
			_offset.x = -0.15f;
			_offset.y = 2.8f;
			
		}else if(pMCharactersId==6){
			//XG2
			_offset.x = -0.79f;
			_offset.y = 3.41f;

		}else if(pMCharactersId == 7){
			//HINANO_ROLI
			_offset.x = 0.15f;
			_offset.y = 1.03f;
			
		}else if(pMCharactersId == 8){
			//HINANO
			_offset.x = 0.15f;
			_offset.y = 3.06f;
		}
		return _offset;
	}

	public Vector3 getCharacterFaceOffsetFromName(string pName){

		Vector3 _offset = getCharacterFaceOffset(getCharacterIdFromName(pName));

		return _offset;
	}
	
	/// <summary>
	/// Matches names exactly and case-sensitively; unknown names give 0.
	/// </summary>
	public int getCharacterIdFromName(string pName){

		int id = 0;
		if(pName == "emika"){
			id =1;
		}else if(pName =="serina"){
			id = 2;
		}else if(pName =="yuri"){
			id = 3;
		}else if(pName =="sakura"){
			id = 4;
		}else if(pName =="mizuki"){
			id = 5;
		}else if(pName =="ren"){
			id = 6;
		}else if(pName =="hinanoRori"){
			id = 7;
		}else if(pName =="hinano"){
			id = 8;
		}
		return id;
	}

	public string baseCharacterPath(string pName){
		
		// Example: "yuri" gives "3/00_yuri", and an unknown name gives a path starting with
		// "0/00_".
		string path = getCharacterIdFromName(pName)+"/00_"+pName;

		return path;
	}

	public string costumedCharacterPath(string pName){

		DataCtrl mDataCtrl = new DataCtrl();
		int id = getCharacterIdFromName(pName);
		Debug.Log("id:"+id);
		// The id from the name picks the character record, whose costume id is then passed to
		// DataCtrl with a null type to get the path.
		CharacterEntity mCharacterEntity = mDataCtrl.getMCharactersData(id);
		int costumeId = mCharacterEntity.costumeEntity.mCostumesId;

		string value = mDataCtrl.getCostumeResourcePath(costumeId,null);
		Debug.Log ("value:"+value);
		return value;
	}

	/// <summary>
	/// Maps 1 to 2, 2 to 3, 3 to 4, 4 to 9 and 5 to 0; every other value gives 2.
	/// </summary>
	public int getBGMNumber(int pNumber){
		if(pNumber == 1){
			return 2;
		}else if(pNumber == 2){
			return 3;
		}else if(pNumber == 3){
			return 4;
		}else if(pNumber == 4){
			return 9;
		}else if(pNumber == 5){
			return 0;
		}else{
			return 2;
		}

	}
}
