/// <summary>
/// Maps a row of t_scenario_lists, which ties a string scenarioId and name to a stage code, with
/// isBefore and a delete flag held as ints.
/// </summary>
public class TScenarioLists : BaseEntity {
    public int id;
    public string scenarioId;
    public string name;
    public string stageCode;
    public int isBefore;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "t_scenario_lists";
    public static string SCENARIO_ID = "scenario_id";
    public static string NAME = "name";
    public static string STAGE_CODE = "stage_code";
    public static string IS_BEFORE = "is_before";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
