/// <summary>
/// Maps a row of m_skill_effects, a name and description with a delete flag.
/// </summary>
public class MSkillEffects : BaseEntity {
    public int id;
    public string name;
    public string description;
    public int deleteFlg;

    public static string TABLE_NAME = "m_skill_effects";
    public static string NAME = "name";
    public static string DESCRIPTION = "description";
    public static string DELTE_FLG = "delete_flg";
}
