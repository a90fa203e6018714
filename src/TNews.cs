/// <summary>
/// Maps a row of t_news: title, content, link, shown and banner flags held as ints, a banner path,
/// a created time and a delete flag.
/// </summary>
public class TNews : BaseEntity {
    public int id;
    public string title;
    public string content;
    public string link;
    public int isShown;
    public int isBannerShown;
    public string bannerPath;
    public string created;
    public int deleteFlg;

    public static string TABLE_NAME = "t_news";
    public static string TITLE = "title";
    public static string CONTENT = "content";
    public static string LINK = "link";
    public static string IS_SHOWN = "is_shown";
    public static string IS_BANNER_SHOWN = "is_banner_shown";
    public static string BANNER_PATH = "banner_path";
    public static string CREATED = "created";
    public static string DELTE_FLG = "delete_flg";
}
