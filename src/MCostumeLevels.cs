/// <summary>
/// A row of m_costume_levels holding a level and its stats. BaseEntity maps each column constant to
/// a field by upper-casing the letter after each underscore: m_costume_id becomes mCostumeId,
/// dartle_speed becomes dartleSpeed, and reload_speed becomes reloadSpeed. A constant whose field
/// is not found is left out of writes.
/// </summary>
public class MCostumeLevels : BaseEntity {
    public int id;
    public int mCostumeId;
    public int level;
    public int type;
    public int attack;
    public int bullet;
    public int dartleSpeed;
    public int reloadSpeed;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_costume_levels";
    /// <summary>
    /// Singular, unlike t_costumes.m_costumes_id.
    /// </summary>
    public static string M_COSTUME_ID = "m_costume_id";
    public static string LEVEL = "level";
    public static string TYPE = "type";
    public static string ATTACK = "attack";
    public static string BULLET = "bullet";
    public static string DARTLE_SPEED = "dartle_speed";
    public static string RELOAD_SPEED = "reload_speed";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
