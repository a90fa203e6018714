/// <summary>
/// Maps a row of t_friend_lists, which links two user ids and keeps a last-helped time as a string.
/// </summary>
public class TFriendLists : BaseEntity {
    public int id;
    public int mUsersId;
    public int userId;
    public string lastTimeHelped;
    public string created;
    public string modified;

    public static string TABLE_NAME = "t_friend_lists";
    public static string M_USERS_ID = "m_users_id";
    public static string USER_ID = "user_id";
    public static string LAST_TIME_HELPED = "last_time_helped";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
}
