/// <summary>
/// Maps a row of t_user_mobile_changes, which pairs a user and uuid with a temporary id, a change
/// code and an expiry time held as a string.
/// </summary>
public class TUserMobileChanges : BaseEntity {
    public int id;
    public int userId;
    public string uuid;
    public int temporaryId;
    public string mobileChangeCode;
    public string expirationDate;
    public string created;

    #region static
    public static string TABLE_NAME = "t_user_mobile_changes";
    public static string ID = "id";
    public static string USER_ID = "user_id";
    public static string UUID = "uuid";
    public static string TEMPORARY_ID = "temporary_id";
    public static string MOBILE_CHANGE_CODE = "mobile_change_code";
    public static string EXPIRATION_DATE = "expiration_date";
    public static string CREATED = "created";
    #endregion
}
