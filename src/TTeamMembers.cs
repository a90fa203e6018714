/// <summary>
/// Maps a row of t_team_members, which places one character and costume in a team at a position,
/// with leader and helper flags.
/// </summary>
public class TTeamMembers : BaseEntity {
    public int id;
    public int tCharactersId;
    public int tTeamsId;
    public int tCostumesId;
    public int position;
    /// <summary>
    /// isLeader and isHelper are ints, and CharacterEntity copies them as ints too.
    /// </summary>
    public int isLeader;
    public int isHelper;
    public int userId;
    public string created;
    public string modified;

    #region static
    public static string TABLE_NAME = "t_team_members";
    public static string T_CHARACTERS_ID = "t_characters_id";
    public static string T_TEAMS_ID = "t_teams_id";
    public static string T_COSTUMES_ID = "t_costumes_id";
    public static string POSITION = "position";
    public static string IS_LEADER = "is_leader";
    public static string IS_HELPER = "is_helper";
    public static string USER_ID = "user_id";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
    #endregion
}
