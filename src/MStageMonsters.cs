/// <summary>
/// Maps a row of m_stage_monsters, which places one monster in a stage by wave and x/y position and
/// gives it a level and several flags.
/// </summary>
public class MStageMonsters : BaseEntity {
    public int id;
    public int mStagesId;
    public int mMonstersId;
    public int level;
    public int wave;
    public int positionX;
    public int positionY;
    /// <summary>
    /// isBoss, hasCoin, hasSkill and hasFever are ints, not bools, so callers test them against
    /// numbers.
    /// </summary>
    public int isBoss;
    public int hasCoin;
    public int hasSkill;
    public int hasFever;
    /// <summary>
    /// The column constant for this field is spelled m_TREASURE_BOXES_ID, with a lower-case first
    /// letter.
    /// </summary>
    public int mTreasureBoxesId;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_stage_monsters";
    public static string M_STAGES_ID = "m_stages_id";
    public static string M_MONSTERS_ID = "m_monsters_id";
    public static string LEVEL = "level";
    public static string WAVE = "wave";
    public static string POSITION_X = "position_x";
    public static string POSITION_Y = "position_y";
    public static string IS_BOSS = "is_boss";
    public static string HAS_COIN = "has_coin";
    public static string HAS_SKILL = "has_skill";
    public static string HAS_FEVER = "has_fever";
    public static string m_TREASURE_BOXES_ID = "m_treasure_boxes_id";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
