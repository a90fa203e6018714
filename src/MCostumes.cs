/// <summary>
/// A row of m_costumes. BaseEntity maps graphic_resource_url to graphicResourceUrl and m_skills_id
/// to mSkillsId. The columns x, y, w and h contain no underscore, so each fills the float field of
/// the same name. Server values sent as strings are converted with the invariant culture, so "0.5"
/// reads the same whatever the device locale.
/// </summary>
public class MCostumes : BaseEntity {
    public int id;
    public string name;
    public int mCharactersId;
    public int mSkillsId;
    public int rarity;
    public int color;
    public string graphicResourceUrl;
    public float x;
    public float y;
    public float w;
    public float h;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_costumes";
    public static string NAME = "name";
    public static string M_CHARACTERS_ID = "m_characters_id";
    public static string M_SKILLS_ID = "m_skills_id";
    public static string RARITY = "rarity";
    public static string COLOR = "color";
    public static string GRAPHIC_RESOURCE_URL = "graphic_resource_url";
    /// <summary>
    /// Sprite crop rect, stored as REAL.
    /// </summary>
    public static string X = "x";
    public static string Y = "y";
    public static string W = "w";
    public static string H = "h";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
