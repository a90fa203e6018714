/// <summary>
/// Maps a row of t_gacha_records, which logs a user's gun or costume id and rarity; unlike the
/// other entities, itemType is held here as a string.
/// </summary>
public class TGachaRecords : BaseEntity {
    public int id;
    public int mGunsId;
    public int mCostumesId;
    public string itemType;
    public int rarityType;
    public int userId;
    public string created;
    public string modified;

    #region static
    public static string TABLE_NAME = "t_gacha_records";
    public static string M_GUNS_ID = "m_guns_id";
    public static string M_COSTUMES_ID = "m_costumes_id";
    public static string ITEM_TYPE = "item_type";
    public static string RARITY_TYPE = "rarity_type";
    public static string USER_ID = "user_id";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
    #endregion
}
