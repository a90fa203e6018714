/// <summary>
/// A row of m_guns. BaseEntity fills each field from the column its constant names, upper-casing
/// the letter after each underscore, so price_sell fills priceSell and dartle_speed_growth_type
/// fills dartleSpeedGrowthType. A column absent from a server row leaves its field at the default
/// of 0 or null, and an empty string for an int column also becomes 0.
/// </summary>
public class MGuns : BaseEntity {
    public int id;
    public string name;
    public int mGunTypesId;
    public int rarity;
    public int priceSell;
    public string graphicResourceUrl;
    public int attackMin;
    public int bulletMin;
    public int dartleSpeedMin;
    public int reloadSpeedMin;
    public int dartleSpeedGrowthType;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_guns";
    public static string NAME = "name";
    public static string M_GUN_TYPES_ID = "m_gun_types_id";
    public static string RARITY = "rarity";
    public static string PRICE_SELL = "price_sell";
    public static string GRAPHIC_RESOURCE_URL = "graphic_resource_url";
    public static string ATTACK_MIN = "attack_min";
    public static string BULLET_MIN = "bullet_min";
    public static string DARTLE_SPEED_MIN = "dartle_speed_min";
    public static string RELOAD_SPEED_MIN = "reload_speed_min";
    public static string DARTLE_SPEED_GROWTH_TYPE = "dartle_speed_growth_type";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
