/*
 * Maps a row of t_purchase_records, which logs a value and a price for a user with string
 * timestamps.
 */
using UnityEngine;

public class TPurchaseRecords : BaseEntity {
    public int id;
    public int value;
    public int userId;
    public int price;
    public string created;
    public string modified;

    #region static
    public static string TABLE_NAME = "t_purchase_records";
    public static string VALUE = "value";
    public static string USER_ID = "user_id";
    public static string PRICE = "price";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
    #endregion
}
