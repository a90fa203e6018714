/// <summary>
/// Maps a row of t_resources_manager, which records per user ids for costumes, guns, monsters,
/// scenario characters, chapter and stage backgrounds, and animations. Each id has its own column
/// constant, and a created time is kept as a string.
/// </summary>
public class TResourcesManager : BaseEntity {
    public int id;
    public int mCostumesId;
    public int mGunsId;
    public int mMonstersId;
    public int mScenarioCharactersId;
    public int mChapterBackgroundId;
    public int mStageBackgroundId;
    public int animationsId;
    public string created;
    public int userId;

    #region static
    public static string TABLE_NAME = "t_resources_manager";
    public static string M_COSTUMES_ID = "m_costumes_id";
    public static string M_GUNS_ID = "m_guns_id";
    public static string M_MONSTERS_ID = "m_monsters_id";
    public static string M_SCENARIO_CHARACTERS_ID = "m_scenario_characters_id";
    public static string M_CHAPTER_BACKGROUND_ID = "m_chapter_background_id";
    public static string M_STAGE_BACKGROUND_ID = "m_stage_background_id";
    public static string ANIMATIONS_ID = "animations_id";
    public static string CREATED = "created";
    public static string USER_ID = "user_id";
    #endregion
}
