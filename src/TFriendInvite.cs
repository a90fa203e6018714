/// <summary>
/// Maps a row of t_friend_invite: a serial number, an item type, id and value, a received flag, the
/// user id and a created timestamp.
/// </summary>
public class TFriendInvite : BaseEntity {
    public int id;
    public int serialNumber;
    public int itemType;
    public int itemId;
    public int value;
    public int receivedInviteesFlag;
    public int userId;
    public string created;

    #region static
    public static string TABLE_NAME = "t_friend_invite";
    public static string SERIAL_NUMBER = "serial_number";
    public static string ITEM_TYPE = "item_type";
    public static string ITEM_ID = "item_id";
    public static string VALUE = "value";
    public static string RECEIVED_INVITEES_FLAG = "received_invitees_flag";
    public static string USER_ID = "user_id";
    public static string CREATED = "created";
    #endregion
}
