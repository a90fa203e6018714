/*
 * Holds the player's profile, currencies, stamina, capacity limits, team ids and a reference to
 * the leader character. Clone copies each field except LeaderChara from another player object into
 * this one.
 */
using UnityEngine;

public class PlayerEntity 
{
	public int tableId;				//00
	public string playerId;			//01
	public string playerName;		//02
	public int paramsId;			//03
	public int rank;
	public int exp;					//06
	public int expMax;				//07
	public int stamina;				//08
	public int staminaMax;			//14
	public int coins; //15
	public int stone; //16
	public int paidStone;
	public int gunsCount; //18
	public int gunBoxMax; 			//19
	public int friendNum; //20
	public int friendNumMax;		//21
	public int leaderId;			//22
	public int mainTeamId; 			//24
	public int friendPoint;
	public int life; //25
	public int feverGauge;			//26
	public int usedMoney; 			//27
	public string buyDay;
	public int friendBoxMax;
	public string comment;//32
	
	/// <summary>
	/// Not copied by Clone, so after a copy it still points at this instance's previous leader,
	/// which may no longer match leaderId.
	/// </summary>
	public CharacterEntity LeaderChara;
	
	/// <summary>
	/// Writes into the existing object, so references held elsewhere see the new values; a null
	/// mPlayer throws NullReferenceException.
	/// </summary>
	public void Clone(PlayerEntity mPlayer)
	{
		this.tableId = mPlayer.tableId;
		this.playerId = mPlayer.playerId;
		this.playerName = mPlayer.playerName;
		this.paramsId = mPlayer.paramsId;
		this.rank = mPlayer.rank;
		this.exp = mPlayer.exp;
		this.expMax = mPlayer.expMax;
		this.stamina = mPlayer.stamina;
		this.staminaMax = mPlayer.staminaMax;
		this.coins = mPlayer.coins;
		this.stone = mPlayer.stone;
		this.paidStone = mPlayer.paidStone;
		this.gunsCount = mPlayer.gunsCount;
		this.gunBoxMax = mPlayer.gunBoxMax;
		this.friendNum = mPlayer.friendNum;
		this.friendNumMax = mPlayer.friendNumMax;
		this.leaderId = mPlayer.leaderId;
		this.mainTeamId = mPlayer.mainTeamId;
		this.friendPoint = mPlayer.friendPoint;
		this.life = mPlayer.life;
		this.feverGauge = mPlayer.feverGauge;
		this.usedMoney = mPlayer.usedMoney;
		this.buyDay = mPlayer.buyDay;
		this.friendBoxMax = mPlayer.friendBoxMax;
		this.comment = mPlayer.comment;
	}
}
