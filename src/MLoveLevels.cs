public class MLoveLevels : BaseEntity {
    public int id;
    public int characterId;
    public int level;
    public int maxExp;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_love_levels";
    /// <summary>
    /// Not m_characters_id: m_character_levels uses that name and both are joined unqualified with t_characters.
    /// </summary>
    public static string CHARACTER_ID = "character_id";
    public static string LEVEL = "level";
    public static string MAX_EXP = "max_exp";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
