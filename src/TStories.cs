/// <summary>
/// Maps a row of t_stories, a command string placed within a story by its string storyId and
/// orderNum.
/// </summary>
public class TStories : BaseEntity {
    public int id;
    public string storyId;
    public int orderNum;
    public string command;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "t_stories";
    public static string STORY_ID = "story_id";
    public static string ORDER_NUM = "order_num";
    public static string COMMAND = "command";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
