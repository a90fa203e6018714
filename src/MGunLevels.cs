/// <summary>
/// A row of m_gun_levels. BaseEntity writes id plus every column constant that names a field, as
/// REPLACE INTO m_gun_levels (id,m_guns_id,level,...) VALUES (?,?,?,...), with one placeholder per
/// column.
/// </summary>
public class MGunLevels : BaseEntity {
    public int id;
    public int mGunsId;
    public int level;
    public int attack;
    public int bullet;
    public int dartleSpeed;
    public int reloadSpeed;
    public int maxExp;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_gun_levels";
    public static string M_GUNS_ID = "m_guns_id";
    public static string LEVEL = "level";
    public static string ATTACK = "attack";
    public static string BULLET = "bullet";
    public static string DARTLE_SPEED = "dartle_speed";
    public static string RELOAD_SPEED = "reload_speed";
    public static string MAX_EXP = "max_exp";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
