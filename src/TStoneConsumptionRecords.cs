/// <summary>
/// Maps a row of t_stone_consumption_records, which logs a stone type, a consumption type and a
/// value for a user at a created time.
/// </summary>
public class TStoneConsumptionRecords : BaseEntity {
    public int id;
    public int stoneType;
    public int consumptionType;
    public int value;
    public int userId;
    public string created;

    #region static
    public static string TABLE_NAME = "t_stone_consumption_records";
    public static string STONE_TYPE = "stone_type";
    public static string CONSUMPTION_TYPE = "consumption_type";
    public static string VALUE = "value";
    public static string USER_ID = "user_id";
    public static string CREATED = "created";
    #endregion
}
