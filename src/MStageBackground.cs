/// <summary>
/// Maps a row of m_stage_background; its name column is held as an int.
/// </summary>
public class MStageBackground : BaseEntity {
    public int id;
    public int name;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_stage_background";
    public static string NAME = "name";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
