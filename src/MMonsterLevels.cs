/// <summary>
/// Holds one m_monster_levels row, the hp and speed of one monster at one level, with static
/// strings naming the table and its columns.
/// </summary>
public class MMonsterLevels : BaseEntity {
    public int id;
    public int mMonstersId;
    public int level;
    public int hp;
    public int speed;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_monster_levels";
    public static string M_MONSTERS_ID = "m_monsters_id";
    public static string LEVEL = "level";
    public static string HP = "hp";
    public static string SPEED = "speed";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
