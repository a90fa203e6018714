/// <summary>
/// Maps a row of t_items, which holds a user's volume of one master item; unlike most of these
/// entities, it also has an ID column constant.
/// </summary>
public class TItems : BaseEntity {
    public int id;
    public int mItemsId;
    public int volume;
    public int userId;
    public string created;
    public string modified;

    public static string TABLE_NAME = "t_items";
    public static string ID = "id";
    public static string M_ITEMS_ID = "m_items_id";
    public static string VOLUME = "volume";
    public static string USER_ID = "user_id";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
}
