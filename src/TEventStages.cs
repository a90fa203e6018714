/// <summary>
/// Maps a row of t_event_stages, which holds the stage settings found in MStages along with a name,
/// a start and end time, and weekly scheduling fields.
/// </summary>
public class TEventStages : BaseEntity {
    public int id;
    public string name;
    public string stageCode;
    public int mainColor;
    public int costStamina;
    public int exp;
    public int coin;
    public int wave;
    /// <summary>
    /// Start and end times are strings, so callers must parse them before comparing.
    /// </summary>
    public string startTime;
    public string endTime;
    /// <summary>
    /// isWeekly is an int flag, and weekDay is a plain int.
    /// </summary>
    public int isWeekly;
    public int weekDay;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "t_event_stages";
    public static string NAME = "name";
    public static string STAGE_CODE = "stage_code";
    public static string MAIN_COLOR = "main_color";
    public static string COST_STAMINA = "cost_stamina";
    public static string EXP = "exp";
    public static string COIN = "coin";
    public static string WAVE = "wave";
    public static string START_TIME = "start_time";
    public static string END_TIME = "end_time";
    public static string IS_WEEKLY = "is_weekly";
    public static string WEEK_DAY = "week_day";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
