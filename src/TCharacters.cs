/// <summary>
/// Maps a row of t_characters: a user's instance of a master character, with its gun id, level,
/// exp, attack, love level and exp, and flags.
/// </summary>
public class TCharacters : BaseEntity {
    public int id;
    public int mCharaId;
    public int tGunsId;
    public int level;
    public int exp;
    public int attack;
    public int loveLevel;
    public int loveExp;
    /// <summary>
    /// unlocked and friendLeaderFlg are int flags, not bools.
    /// </summary>
    public int unlocked;
    public int userId;
    public int friendLeaderFlg;
    /// <summary>
    /// The timestamps are plain strings, so any date comparison needs parsing by the caller.
    /// </summary>
    public string created;
    public string modified;

    #region static
    public static string TABLE_NAME = "t_characters";
    public static string M_CHARA_ID = "m_chara_id";
    public static string T_GUNS_ID = "t_guns_id";
    public static string LEVEL = "level";
    public static string EXP = "exp";
    public static string ATTACK = "attack";
    public static string LOVE_LEVEL = "love_level";
    public static string LOVE_EXP = "love_exp";
    public static string UNLOCKED = "unlocked";
    public static string USER_ID = "user_id";
    public static string FRIEND_LEADER_FLG = "friend_leader_flg";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
    #endregion
}
