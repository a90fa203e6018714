/// <summary>
/// Maps a row of m_weekly_bonuses, which gives an item id for a week number and day number.
/// </summary>
public class MWeeklyBonuses : BaseEntity {
    public int id;
    public int weekNum;
    public int dayNum;
    public int itemId;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_weekly_bonuses";
    public static string WEEK_NUM = "week_num";
    public static string DAY_NUM = "day_num";
    public static string ITEM_ID = "item_id";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
