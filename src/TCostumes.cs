/// <summary>
/// Maps a row of t_costumes, a user's copy of a master costume with its level and timestamps.
/// </summary>
public class TCostumes : BaseEntity {
    public int id;
    public int mCostumesId;
    public int level;
    public int userId;
    public string created;
    public string modified;

    #region static
    public static string TABLE_NAME = "t_costumes";
    public static string M_COSTUMES_ID = "m_costumes_id";
    public static string LEVEL = "level";
    public static string USER_ID = "user_id";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
    #endregion
}
