/// <summary>
/// A row of m_costume_themes holding a name and delete_flg, which BaseEntity writes with id first.
/// </summary>
public class MCostumeThemes : BaseEntity {
    public int id;
    public string name;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_costume_themes";
    public static string NAME = "name";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
