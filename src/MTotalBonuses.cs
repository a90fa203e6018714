/// <summary>
/// Maps a row of m_total_bonuses, which pairs a total day count with an item id.
/// </summary>
public class MTotalBonuses : BaseEntity {
    public int id;
    public int totalDay;
    public int itemId;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_total_bonuses";
    public static string TOTAL_DAY = "total_day";
    public static string ITEM_ID = "item_id";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
