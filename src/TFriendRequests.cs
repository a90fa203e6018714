/// <summary>
/// Maps a row of t_friend_requests: a sender and a receiver user id with answer and friend flags
/// held as ints, plus string timestamps.
/// </summary>
public class TFriendRequests : BaseEntity {
    public int id;
    public int tSenderUsersId;
    public int tReceiverUsersId;
    public int answerFlg;
    public int friendFlg;
    public string created;
    public string modified;

    #region static
    public static string TABLE_NAME = "t_friend_requests";
    public static string T_SENDER_USERS_ID = "t_sender_users_id";
    public static string T_RECEIVER_USERS_ID = "t_receiver_users_id";
    public static string ANSWER_FLG = "answer_flg";
    public static string FRIEND_FLG = "friend_flg";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
    #endregion
}
