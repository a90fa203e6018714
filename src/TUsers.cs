/*
 * Maps a row of t_users and adds a static lookup that returns the user's own row from the local
 * table.
 */
using UnityEngine;
using System.Collections.Generic;

public class TUsers : BaseEntity {
    public int id;
    public string uuid;
    public string name;
    public int magicStone;
    public int paidMagicStone;
    public int serialNumber;
    public int mainTeamId;
    public string created;
    public string modified;

    #region static
    public static string TABLE_NAME = "t_users";
    public static string UUID = "uuid";
    public static string NAME = "name";
    public static string MAGIC_STONE = "magic_stone";
    public static string PAID_MAGIC_STONE = "paid_magic_stone";
    public static string SERIAL_NUMBER = "serial_number";
    public static string MAIN_TEAM_ID = "main_team_id";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
    #endregion

    //ユーザー情報
    public static TUsers getUserInfo()
    {
        // Reads every row and returns the first; on an empty list it logs a warning and returns
        // null, so callers must check for null.
        List<TUsers> dataList = selectALL<TUsers>();
        if (dataList.Count > 0) {
            return dataList[0];
        } else {
            Debug.LogWarning("ユーザー情報が取得できませんでした");
            return null;
        }
    }
} 
