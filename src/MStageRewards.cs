/// <summary>
/// Maps a row of m_stage_rewards: a reward type and id for a stage, with a rate value and a delete
/// flag.
/// </summary>
public class MStageRewards : BaseEntity {
    public int id;
    public int mStagesId;
    public int rewardType;
    public int rewardId;
    public int rate;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "m_stage_rewards";
    public static string M_STAGES_ID = "m_stages_id";
    public static string REWARD_TYPE = "reward_type";
    public static string REWARD_ID = "reward_id";
    public static string RATE = "rate";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
