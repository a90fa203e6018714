/// <summary>
/// Maps a row of t_guns, a user's copy of a master gun with limit-break count, exp, level, level
/// cap and a disabled flag.
/// </summary>
public class TGuns : BaseEntity {
    public int id;
    public int mGunsId;
    public int limitBreakCount;
    public int exp;
    public int level;
    public int levelMax;
    /// <summary>
    /// disabled is an int flag, not a bool.
    /// </summary>
    public int disabled;
    public int userId;
    public string created;
    public string modified;

    #region static
    public static string TABLE_NAME = "t_guns";
    public static string M_GUNS_ID = "m_guns_id";
    public static string LIMIT_BREAK_COUNT = "limit_break_count";
    public static string EXP = "exp";
    public static string LEVEL = "level";
    public static string LEVEL_MAX = "level_max";
    public static string DISABLED = "disabled";
    public static string USER_ID = "user_id";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
    #endregion
}
