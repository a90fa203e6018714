using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Team.
/// リスト
/// </summary>
public class TeamList  {
	public CharacterEntity[] CharacterObj;
	public int teamNo ;
	public string teamName ;
	public List<CharacterEntity> charaList ;
	
	/// <summary>
	/// Sets the team no.
	/// プレイヤーデータマスタのtPlayersTTeamIdに格納するための値
	/// </summary>
	/// <param name="pTeamNo">teamNo</param>
	public void setTeamNo(int pTeamNo){
		// Writes pTeamNo to every member, so CharacterObj must be non-null with no null entries or
		// a NullReferenceException is thrown.
		this.teamNo = pTeamNo;
		for(int a = 0; a < this.CharacterObj.Length;a++){
			this.CharacterObj[a].tTeamMembersTTeamId = pTeamNo;
		}
		
	}
	
	/// <summary>
	/// Clone the specified copyTeam.
	/// 引数に渡したIdTeamのcopyTeamをもとにクローンしてCharacterObj配列に格納する
	/// </summary>
	/// <param name="copyTeam">Copy team.</param>
	public void clone(TeamList copyTeam){
		
		// Makes a new array of new CharacterEntity objects, so later edits to this team do not
		// touch copyTeam's members.
		this.CharacterObj = new CharacterEntity[copyTeam.CharacterObj.Length];
		for(int a = 0; a<copyTeam.CharacterObj.Length;a++){
			
			this.CharacterObj[a] = new CharacterEntity();
			this.CharacterObj[a].Clone(copyTeam.CharacterObj[a]);
		}
		
		// charaList is not copied, so it keeps whatever it held before.
		this.teamNo = copyTeam.teamNo;
		this.teamName = copyTeam.teamName;
		
	}
	
	
	
}
