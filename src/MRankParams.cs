/// <summary>
/// Maps a row of m_rank_params to fields and keeps the table and column names as static strings in
/// a region below them.
/// </summary>
public class MRankParams : BaseEntity {
    public int id;
    public int exp;
    public int stamina;
    /// <summary>
    /// The two box values are stored exactly as read; nothing here adds them to any limit.
    /// </summary>
    public int friendBoxMaxPlus;
    public int gunBoxMaxPlus;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_rank_params";
    public static string EXP = "exp";
    public static string STAMINA = "stamina";
    public static string FRIEND_BOX_MAX_PLUS = "friend_box_max_plus";
    public static string GUN_BOX_MAX_PLUS = "gun_box_max_plus";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
