/// <summary>
/// Holds one m_missions row, a named mission belonging to a chapter, plus its table and column
/// names as static strings.
/// </summary>
public class MMissions : BaseEntity {
    public int id;
    public int mChapterId;
    public string name;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_missions";
    public static string M_CHAPTER_ID = "m_chapter_id";
    public static string NAME = "name";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
