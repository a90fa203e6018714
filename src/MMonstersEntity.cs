/// <summary>
/// Two row classes: MMonsters maps the m_monsters table and MPushAdmin maps m_push_admin, and each
/// pairs its public fields with static strings that name the table and its snake_case columns.
/// </summary>
public class MMonsters : BaseEntity {
    public int id;
    public string name;
    public string description;
    public int type;
    public int color;
    public string resourceUrl;
    public int deleteFlg;

    /// <summary>
    /// There is no column constant for id; the other constants match the fields, written in
    /// snake_case.
    /// </summary>
    public static string TABLE_NAME = "m_monsters";
    public static string NAME = "name";
    public static string DESCRIPTION = "description";
    public static string TYPE = "type";
    public static string COLOR = "color";
    public static string RESOURCE_URL = "resource_url";
    public static string DELTE_FLG = "delete_flg";
}

/// <summary>
/// Follows the same pattern as MMonsters; time is held as an int and modified as a string.
/// </summary>
public class MPushAdmin : BaseEntity {
    public int id;
    public string title;
    public string message;
    public int time;
    public string modified;
    public int deleteFlg;

    public static string TABLE_NAME = "m_push_admin";
    public static string TITLE = "title";
    public static string MESSAGE = "message";
    public static string TIME = "time";
    public static string MODIFIED = "modified";
    public static string DELTE_FLG = "delete_flg";
}
