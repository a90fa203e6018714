/// <summary>
/// A row of m_login_bonuse_items. BaseEntity maps item_id to itemId and bonus_type to bonusType,
/// while value keeps its one-word name.
/// </summary>
public class MLoginBonuseItems : BaseEntity {
    public int id;
    public int itemId;
    public int value;
    public int bonusType;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_login_bonuse_items";
    public static string ITEM_ID = "item_id";
    public static string VALUE = "value";
    public static string BONUS_TYPE = "bonus_type";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
