/// <summary>
/// A row of m_law_descriptions holding a type, a title and description text.
/// selectALL&lt;MLawDescriptions&gt; reads every row, including those whose delete_flg is set.
/// </summary>
public class MLawDescriptions : BaseEntity {
    public int id;
    public int type;
    public string title;
    public string description;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_law_descriptions";
    public static string TYPE = "type";
    public static string TITLE = "title";
    public static string DESCRIPTION = "description";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
