/// <summary>
/// Maps a row of t_event_stage_limited_rewards, a reward type and id tied to an event stage, with
/// no rate or delete flag.
/// </summary>
public class TEventStageLimitedRewards : BaseEntity {
    public int id;
    public int tEventStagesId;
    public int rewardType;
    public int rewardId;

    #region static
    public static string TABLE_NAME = "t_event_stage_limited_rewards";
    public static string T_EVENT_STAGES_ID = "t_event_stages_id";
    public static string REWARD_TYPE = "reward_type";
    public static string REWARD_ID = "reward_id";
    #endregion
}
