/// <summary>
/// Maps a row of m_stages, which holds a stage's mission link, code, stamina cost, exp and coin
/// yield, wave count and background.
/// </summary>
public class MStages : BaseEntity {
    public int id;
    public int mMissionsId;
    public string stageCode;
    public int mainColor;
    public int costStamina;
    public int exp;
    public int coin;
    public int wave;
    /// <summary>
    /// The constant for this column is named BACKGROUND_ID, but its value is the field's own
    /// snake_case name.
    /// </summary>
    public int mStageBackground;
    /// <summary>
    /// The two story flags are bools with snake_case field names, unlike the int flags used
    /// elsewhere in these entities.
    /// </summary>
    public bool story_has_before;
    public bool story_has_after;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_stages";
    public static string M_MISSIONS_ID = "m_missions_id";
    public static string STAGE_CODE = "stage_code";
    public static string MAIN_COLOR = "main_color";
    public static string COST_STAMINA = "cost_stamina";
    public static string EXP = "exp";
    public static string COIN = "coin";
    public static string WAVE = "wave";
    public static string BACKGROUND_ID = "m_stage_background";
    public static string STORY_HAS_BEFORE = "story_has_before";
    public static string STORY_HAS_AFTER = "story_has_after";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
