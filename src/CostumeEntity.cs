/*
 * Holds one costume's record: owned and master ids, level, name, rarity, color, linked character
 * and skill ids, stat values, skill text, material values and resource URLs. Its only logic is
 * Clone, which copies every instance field from another costume into this one, so an existing
 * object can be refreshed in place without swapping references held elsewhere.
 */
using UnityEngine;

/// <summary>
/// Costume entity.
/// 衣装のEntity
/// </summary>
public class CostumeEntity : EntityBase {
	public int tCostumesId;
	public int mCostumesId;
	public int tCostumesLevel;
	public string mCostumesName;
	public int mCostumesRarity;
	public int mCostumesColor;
	public int mCostumesMCharactersId;
	public int mCostumesMSkillsId;
	public int mCostumeLevelsType;
	public int mCostumeLevelsAttack;
	public int mCostumeLevelsBullet;
	public int mCostumeLevelsDartleSpeed;
	public int mCostumeLevelsReloadSpeed;
	/// <summary>
	/// material_x and material_y start at 1, while material_w and material_h start at 0; Clone
	/// replaces all four, so these defaults last only until a copy.
	/// </summary>
	public float material_x = 1f; //マテリアル用
	public float material_y = 1f; //マテリアル用
	public float material_w; //マテリアル用
	public float material_h; //マテリアル用
	
	public string mSkillEffectsName;
    public string mSkillEffectsDescription;

    public string sdResourceUrlmCostumesLevelsType;
    public string graphicResourceUrl;
    public string sdResourceUrl;
    public string cutinResourceUrl;
    public string iconResourceUrl;
	
	/// <summary>
	/// 衣装の効果の種類
	/// Types of effect. 
	/// </summary>
	public static string[] typeEfectName = {"攻撃力","装弾数","連射力","装弾力"};
	
	/// <summary>
	/// Overwrites this object in place instead of returning a new one, and a null argument throws
	/// NullReferenceException at the first read. The static typeEfectName array is shared by all
	/// instances, so it is not copied.
	/// </summary>
	public void Clone(CostumeEntity changeCostume)
	{
		this.tCostumesId = changeCostume.tCostumesId;
		this.mCostumesId = changeCostume.mCostumesId;
		this.tCostumesLevel = changeCostume.tCostumesLevel;
		this.mCostumesName = changeCostume.mCostumesName;
		this.mCostumesRarity = changeCostume.mCostumesRarity;
		this.mCostumesColor = changeCostume.mCostumesColor;
		this.mCostumesMCharactersId = changeCostume.mCostumesMCharactersId;
		this.mCostumesMSkillsId = changeCostume.mCostumesMSkillsId;
		this.mCostumeLevelsType = changeCostume.mCostumeLevelsType;
		this.mCostumeLevelsAttack = changeCostume.mCostumeLevelsAttack;
		this.mCostumeLevelsBullet = changeCostume.mCostumeLevelsBullet;
		this.mCostumeLevelsDartleSpeed = changeCostume.mCostumeLevelsDartleSpeed;
		this.mCostumeLevelsReloadSpeed = changeCostume.mCostumeLevelsReloadSpeed;
		this.mSkillEffectsName = changeCostume.mSkillEffectsName;
		this.mSkillEffectsDescription = changeCostume.mSkillEffectsDescription;
	    this.sdResourceUrlmCostumesLevelsType = changeCostume.sdResourceUrlmCostumesLevelsType;
	    this.material_x = changeCostume.material_x;
	    this.material_y = changeCostume.material_y;
	    this.material_w = changeCostume.material_w;
	    this.material_h = changeCostume.material_h;
	    this.graphicResourceUrl = changeCostume.graphicResourceUrl;
	    this.sdResourceUrl = changeCostume.sdResourceUrl;
	    this.cutinResourceUrl = changeCostume.cutinResourceUrl;
	    this.iconResourceUrl = changeCostume.iconResourceUrl;
	}
}
