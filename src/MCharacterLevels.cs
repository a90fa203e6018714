/// <summary>
/// A row of m_character_levels. BaseEntity turns each snake_case column constant into its camelCase
/// field, so m_characters_id fills mCharactersId and attack_plus fills attackPlus. It writes id
/// before the other columns.
/// </summary>
public class MCharacterLevels : BaseEntity {
    public int id;
    public int mCharactersId;
    public int level;
    public int maxExp;
    public int attackPlus;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_character_levels";
    public static string M_CHARACTERS_ID = "m_characters_id";
    public static string LEVEL = "level";
    public static string MAX_EXP = "max_exp";
    public static string ATTACK_PLUS = "attack_plus";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
