/*
 * Spawns a girl prefab chosen by id under this box, then writes the matching character's name,
 * level, attack and leader skill into child text meshes that it finds by name. The two steps are
 * independent. The prefab step uses the id directly as an index into _Girl. The text step searches
 * pList for an entity whose mCharactersId equals the same id.
 */
using UnityEngine;

public class CharacterBoxCtrl : MonoBehaviour {

	public GameObject[] _Girl;

	public void setCharacterData(int pCharaId , CharacterEntity[] pList){
		
		// Only ids 0, 1 and 2 spawn a prefab, and the three branches differ only in the _Girl
		// index. Any other id skips straight to filling the texts.
		if( pCharaId == 0){
			GameObject copySD = Instantiate(_Girl[0]) as GameObject;
			copySD.transform.parent = transform;
			Vector3 objectPosSD = new Vector3();
			objectPosSD = this.gameObject.transform.position;
			// Subtracting (-0.2, 0, 0) adds 0.2 to x, so a box at world (1, 2, 0) gives (1.2, 2,
			// 0). Translate then moves the copy by that whole vector along the copy's own axes; it
			// does not place the copy at that point.
			objectPosSD -= new Vector3(-0.2f , 0 , 0);
			copySD.transform.Translate(objectPosSD);
			copySD.transform.localScale = new Vector3(0.87f,0.87f,0.87f);
			
		}else if(pCharaId == 1){
			GameObject copySD = Instantiate(_Girl[1]) as GameObject;
			copySD.transform.parent = transform;
			Vector3 objectPosSD = new Vector3();
			objectPosSD = this.gameObject.transform.position;
			objectPosSD -= new Vector3(-0.2f , 0 , 0);
			copySD.transform.Translate(objectPosSD);
			copySD.transform.localScale = new Vector3(0.87f,0.87f,0.87f);
			
		}else if( pCharaId == 2){
			GameObject copySD = Instantiate(_Girl[2]) as GameObject;

			copySD.transform.parent = transform;
			Vector3 objectPosSD = new Vector3();
			objectPosSD = this.gameObject.transform.position;
			objectPosSD -= new Vector3(-0.2f , 0 , 0);
			copySD.transform.Translate(objectPosSD);
			copySD.transform.localScale = new Vector3(0.87f,0.87f,0.87f);
			
		}
		
		for (int i = 0; i < pList.Length; i++) {
			// Every entry with a matching id rewrites the texts, so with duplicates the last match
			// in pList is what stays shown. With no match, the texts are left unchanged.
			if( pList[i].mCharactersId == pCharaId){
				
				int child = this.gameObject.transform.childCount;
				for (int j = 0 ; j < child; j++) {
					if( this.gameObject.transform.GetChild(j).gameObject.name == "CharaNameText"){
						this.gameObject.transform.GetChild(j).gameObject.GetComponent<TextMesh>().text = pList[i].mCharactersName;
					}else
					if( this.gameObject.transform.GetChild(j).gameObject.name == "LevelValue"){
						this.gameObject.transform.GetChild(j).gameObject.GetComponent<TextMesh>().text = pList[i].tCharactersLevel.ToString(); 
					}else
					if( this.gameObject.transform.GetChild(j).gameObject.name == "AtkValue"){
						this.gameObject.transform.GetChild(j).gameObject.GetComponent<TextMesh>().text = pList[i].tCharactersAttack.ToString(); 
					}
					if( this.gameObject.transform.GetChild(j).gameObject.name == "SkillValue"){
						this.gameObject.transform.GetChild(j).gameObject.GetComponent<TextMesh>().text = pList[i].getLeaderSkillName(); 
					}
				}
				
			}
		}
		
		
		
	}
}
