/*
 * Holds one gun's owned and master ids, level, experience, stat values, type, limit-break counts,
 * sell price and graphic URL. setGunType turns a numeric gun type into gunTypeEnum, and getAttack
 * reads bulletAttack as a whole number. Clone copies every instance field from another gun into
 * this one, so the enum comes across without another setGunType call.
 */
using UnityEngine;

/// <summary>
/// Gun entity.
/// 銃のEntity
/// </summary>
public class GunEntity : EntityBase {
	
	
	
	public int tGunsId;
	public int mGunsId;
	public string mGunsName;
	public int mGunRarity;
	public int tGunsLevel;
	public int tGunsExp;
	public int mGunLevelsMaxExp;
	public int mGunLevelsAttack;
	public float mGunLevelsDartleSpeed;
	public float mGunLevelsReloadSpeed;
	public int mGunLevelsBullet;
	public int bulletStock;
	
	public ConstTable.GunType gunTypeEnum;
	
	public int maxLevel;
	
	public int mGunsTypes;
	public int tGunsLimitBreakCount;
	public int limitBreakCountMax;
	
	
	public int mGunsPriceSell;
	
	public string mGunsGraphicResourceUrl;
	
	/// <summary>
	/// 銃の種類
	/// Gun type.
	/// </summary>
	public static string[] guntypeName = {"マシンガン・連射タイプ","ライフル・貫通タイプ","ショットガン・中距離タイプ","バズーカ砲・爆発タイプ","火炎放射・近距離タイプ"," 二丁拳銃・ノーマルタイプ"};
	/// <summary>
	/// 銃の説明分
	/// Gun description.
	/// </summary>
	 public static string[] gunTypeDescription = {"連射スピードに優れる。\r\n初心者向け","貫通力に優れる。\r\n初心者向け","威力に優れる。\r\n中級者向け","攻撃範囲に優れる。\r\n中級者向け","規格外の威力。\r\n上級者向け","様々なシチュエーションに対応。\r\n上級者向け"};
	/// <summary>
	/// Stored as a float, but getAttack drops its fractional part.
	/// </summary>
	public float bulletAttack;

	/// <summary>
	/// Gets the attack.
	/// 弾の攻撃力のゲッター
	/// </summary>
	/// <returns>The attack.</returns>
	public float getAttack(){
		// The int cast truncates toward zero before widening back to float, so 12.7 gives 12 and
		// -3.5 gives -3.
		return (int) bulletAttack;
	}

	/// <summary>
	/// Sets the type of the gun.
	/// 銃種別をEnumからセットする
	/// </summary>
	/// <param name="pValue">銃種別ID</param>
	public void setGunType(int pValue)
	{
			
			// Only 1 to 6 map to an enum value; any other number, such as 0 or 7, leaves
			// gunTypeEnum as it was. mGunsTypes is not written here.
			switch (pValue) {
			case 1:
				this.gunTypeEnum = ConstTable.GunType.MACHINEGUN;
				break;
			case 2:
				this.gunTypeEnum = ConstTable.GunType.RIFLE;
				break;
			case 3:
			this.gunTypeEnum = ConstTable.GunType.SHOTGUN;
				break;
			case 4:
				this.gunTypeEnum = ConstTable.GunType.BAZOOKA;
				break;
			case 5:
				this.gunTypeEnum = ConstTable.GunType.FRAME;
				break;
			case 6:
				this.gunTypeEnum = ConstTable.GunType.DUALGUNS;
				break;
			}
	}

	/// <summary>
	/// Clone the specified gun.
	/// </summary>
	/// <param name="gun">Gun.</param>
	public void Clone(GunEntity gun){
		
		// Overwrites in place rather than returning a new object; a null gun throws
		// NullReferenceException.
		this.tGunsId = gun.tGunsId;
		this.mGunsId =  gun.mGunsId;
		this.mGunsName = gun.mGunsName;
		this.mGunRarity =  gun.mGunRarity;
		this.tGunsLevel =  gun.tGunsLevel;
		this.tGunsExp =  gun.tGunsExp;
		this.mGunLevelsMaxExp =  gun.mGunLevelsMaxExp;
		this.mGunLevelsAttack= gun.mGunLevelsAttack;
		this.mGunLevelsDartleSpeed = gun.mGunLevelsDartleSpeed;
		this.mGunLevelsReloadSpeed = gun.mGunLevelsReloadSpeed;
		this.mGunLevelsBullet = gun.mGunLevelsBullet;
		this.bulletStock = gun.bulletStock;
		this.gunTypeEnum = gun.gunTypeEnum;
		this.maxLevel = gun.maxLevel;
		this.mGunsTypes = gun.mGunsTypes;
		this.tGunsLimitBreakCount = gun.tGunsLimitBreakCount;
		this.limitBreakCountMax = gun.limitBreakCountMax;
		this.bulletAttack = gun.bulletAttack;
		this.mGunsPriceSell = gun.mGunsPriceSell;
		this.mGunsGraphicResourceUrl = gun.mGunsGraphicResourceUrl;
	}
}
