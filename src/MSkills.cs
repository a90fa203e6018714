/// <summary>
/// Maps a row of m_skills, which links to a skill effect through mSkillEffectsId and carries two
/// integer values stored in the value_01 and value_02 columns.
/// </summary>
public class MSkills : BaseEntity {
    public int id;
    public int mSkillEffectsId;
    public int value01;
    public int value02;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_skills";
    public static string M_SKILL_EFFECTS_ID = "m_skill_effects_id";
    public static string VALUE_01 = "value_01";
    public static string VALUE_02 = "value_02";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
