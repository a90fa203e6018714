/// <summary>
/// Maps a row of t_stages, a user's play statistics for one master stage. It has the same fields as
/// TEventStageRecords, with mStagesId in place of tEventStagesId.
/// </summary>
public class TStages : BaseEntity {
    public int id;
    public int mStagesId;
    public int clearCount;
    public int bonusStar;
    public int bestClearTime;
    public int maxCombo;
    /// <summary>
    /// isCleared is an int flag, and bestClearRank is a string while the other best values are
    /// ints.
    /// </summary>
    public int isCleared;
    public string bestClearRank;
    public int bestScore;
    public int playCount;
    public int userId;
    public string created;
    public string modified;

    #region static
    public static string TABLE_NAME = "t_stages";
    public static string M_STAGES_ID = "m_stages_id";
    public static string CLEAR_COUNT = "clear_count";
    public static string BONUS_STAR = "bonus_star";
    public static string BEST_CLEAR_TIME = "best_clear_time";
    public static string MAX_COMBO = "max_combo";
    public static string IS_CLEARED = "is_cleared";
    public static string BEST_CLEAR_RANK = "best_clear_rank";
    public static string BEST_SCORE = "best_score";
    public static string PLAY_COUNT = "play_count";
    public static string USER_ID = "user_id";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
    #endregion
}
