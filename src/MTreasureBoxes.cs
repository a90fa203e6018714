/// <summary>
/// Maps a row of m_treasure_boxes: an item type and id with rarity and rate values, plus a delete
/// flag.
/// </summary>
public class MTreasureBoxes : BaseEntity {
    public int id;
    public int itemType;
    public int itemId;
    public int rarity;
    public int rate;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_treasure_boxes";
    public static string ITEM_TYPE = "item_type";
    public static string ITEM_ID = "item_id";
    public static string RARITY = "rarity";
    public static string RATE = "rate";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
