/// <summary>
/// Maps a row of t_chapter: a user's record for one master chapter, with type, clear flag, and
/// created and modified timestamps kept as strings.
/// </summary>
public class TChapter : BaseEntity {
    public int id;
    public int mChapterId;
    public int chapterType;
    public int clearFlag;
    public int userId;
    public string created;
    public string modified;

    public static string TABLE_NAME = "t_chapter";
    public static string M_CHAPTER_ID = "m_chapter_id";
    public static string CHAPTER_TYPE = "chapter_type";
    public static string CLEAR_FLAG = "clear_flag";
    public static string USER_ID = "user_id";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
}
