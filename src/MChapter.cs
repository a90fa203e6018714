/// <summary>
/// A row of m_chapter: BaseEntity writes id first, then fills name and deleteFlg from the name and
/// delete_flg columns.
/// </summary>
public class MChapter : BaseEntity {
    public int id;
    public string name;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_chapter";
    public static string NAME = "name";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
