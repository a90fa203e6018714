/*
 * Maps a row of t_login_bonus_records, which records the week number and the total and weekly
 * bonus ids granted to a user, with a created time as a string.
 */
using UnityEngine;

public class TLoginBonusRecords : BaseEntity {
    public int id;
    public int weekNum;
    public int totalBonusesId;
    public int weeklyBonusesId;
    public string created;
    public int userId;

    #region static
    public static string TABLE_NAME = "t_login_bonus_records";
    public static string WEEK_NUM = "week_num";
    public static string TOTAL_BONUSES_ID = "total_bonuses_id";
    public static string WEEKLY_BONUSES_ID = "weekly_bonuses_id";
    public static string CREATED = "created";
    public static string USER_ID = "user_id";
    #endregion
}
