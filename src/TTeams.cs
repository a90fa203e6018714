/// <summary>
/// Maps a row of t_teams, a named team owned by a user.
/// </summary>
public class TTeams : BaseEntity {
    public int id;
    public string name;
    public int userId;
    public string created;
    public string modified;

    #region static
    public static string TABLE_NAME = "t_teams";
    public static string NAME = "name";
    public static string USER_ID = "user_id";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
    #endregion
}
