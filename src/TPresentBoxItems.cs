/// <summary>
/// Maps a row of t_present_box_items, an item a user can receive, with volume, date, message,
/// receipt flag, item type and timestamps.
/// </summary>
public class TPresentBoxItems : BaseEntity {
    public int id;
    public int itemsId;
    public int volume;
    public string presentDate;
    public string presentMessage;
    /// <summary>
    /// receiptFlg is an int flag, and presentDate is a string.
    /// </summary>
    public int receiptFlg;
    public int userId;
    public string created;
    public string modified;
    /// <summary>
    /// itemType is declared after the timestamps, and its column constant is likewise last.
    /// </summary>
    public int itemType;

    #region static
    public static string TABLE_NAME = "t_present_box_items";
    public static string ITEMS_ID = "items_id";
    public static string VOLUME = "volume";
    public static string PRESENT_DATE = "present_date";
    public static string PRESENT_MESSAGE = "present_message";
    public static string RECEIPT_FLG = "receipt_flg";
    public static string USER_ID = "user_id";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
    public static string ITEM_TYPE = "item_type";
    #endregion
}
