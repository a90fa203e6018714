public class MCharacters : BaseEntity {
    public int id;
    public string name;
    public int mGunTypesId;
    public int attackMin;
    public int mCostumesIdDefault;
    public int mGunsIdDefault;
    public int deleteFlg;

    /// <summary>
    /// Values are m_characters ids. KIKIKO is the party-change girl (SkillCtrl case 5), whose skill needs a team.
    /// </summary>
    public enum CharacterId {
        KIKIKO = 5
    }

    #region static
    public static string TABLE_NAME = "m_characters";
    public static string NAME = "name";
    public static string M_GUN_TYPES_ID = "m_gun_types_id";
    public static string ATTACK_MIN = "attack_min";
    public static string M_COSTUMES_ID_DEFAULT = "m_costumes_id_default";
    public static string M_GUNS_ID_DEFAULT = "m_guns_id_default";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
