/// <summary>
/// A row of m_gachas; through BaseEntity it carries only id and delete_flg.
/// </summary>
public class MGachas : BaseEntity {
    public int id;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_gachas";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
