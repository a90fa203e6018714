/// <summary>
/// Maps a row of t_user_params, a user's rank, life, stamina, coin, exp, friend point, helper
/// count, box limits and comment.
/// </summary>
public class TUserParams : BaseEntity {
    public int id;
    public int mRankParamsId;
    public int life;
    public int stamina;
    public int coin;
    public int exp;
    public int friendPoint;
    public int helperCount;
    public int friendBoxMax;
    public int gunBoxMax;
    public int userId;
    /// <summary>
    /// The column constant for comment is named USER_COMMENT rather than COMMENT.
    /// </summary>
    public string comment;
    public string created;
    public string modified;
    /// <summary>
    /// lastUpdate is a third string timestamp, separate from created and modified.
    /// </summary>
    public string lastUpdate;

    #region static
    public static string TABLE_NAME = "t_user_params";
    public static string M_RANK_PARAMS_ID = "m_rank_params_id";
    public static string LIFE = "life";
    public static string STAMINA = "stamina";
    public static string COIN = "coin";
    public static string EXP = "exp";
    public static string FRIEND_POINT = "friend_point";
    public static string HELPER_COUNT = "helper_count";
    public static string FRIEND_BOX_MAX = "friend_box_max";
    public static string GUN_BOX_MAX = "gun_box_max";
    public static string USER_ID = "user_id";
    public static string USER_COMMENT = "comment";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
    public static string LAST_UPDATE = "last_update";
    #endregion
}
