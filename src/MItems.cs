/// <summary>
/// A row of m_items. When it is read from a server reply, a null or empty type or effect becomes 0,
/// while description stays a string and an empty value stays empty.
/// </summary>
public class MItems : BaseEntity {
    public int id;
    public string name;
    public int type;
    public int effect;
    public string description;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_items";
    public static string NAME = "name";
    public static string TYPE = "type";
    public static string EFFECT = "effect";
    public static string DESCRIPTION = "description";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
