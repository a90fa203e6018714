/*
 * Holds what is shown for another player: id, name, rank, the lead party character's level, attack
 * and costume, that friend's gun stats, and a friendship state flag; it has no methods.
 */
using UnityEngine;

public class FriendEntity  : BaseEntity
{

	public bool is_friend;
	public int id;           //0000:プレイヤーマスタid
	public string name;        //0001:プレイヤー名
	public int mRankParamsId;       //0004:プレイヤーランク
	public int mCharaId;       //0025:パーティチームの先頭キャラのMid
	public int level;            //0026:パーティチームの先頭キャラのレベル
	public int attack;           //0027:パーティチームの先頭キャラのレベルの時の攻撃力
	public int tCostumesLevel;   //0032:パーティチームの先頭キャラが所持している衣装の現在のレベル
	public int mCostumesId;      //0031:パーティチームの先頭キャラが所持している衣装
	/// <summary>
	/// Kept as a string, so any time comparison requires parsing by the caller.
	/// </summary>
	public string tLastTimeHelped;    //FousoNikkiの日付
	
	public int mGunsId;      //0066:フレンドの銃
	public int tGunLevel;  //0073:フレンドの銃レベル
	public int limitBreakCount; //0084:フレンドの銃の限界突破回数
	public int mGunAttack;   //0081:フレンドの銃の攻撃力
	public int dartleSpeed; //0078:フレンドの銃の装弾速度
	public int reloadSpeed;   //0076:フレンドの銃の連射速度
	public int bullet;   //0075:フレンドの銃の装弾数
	
	public int friendFlag;   //Play_FRIEND_DATA:フレンド申請をしてる状態なのか、パーティチームに入っているのか
}
