/// <summary>
/// Two row classes for event stages: TEventStageRecords maps t_event_stage_records, a user's play
/// statistics per event stage, and TEventStageRewards maps t_event_stage_rewards, the event
/// counterpart of MStageRewards. Both pair their public fields with static column-name strings.
/// </summary>
public class TEventStageRecords : BaseEntity {
    public int id;
    public int tEventStagesId;
    public int clearCount;
    public int bonusStar;
    public int bestClearTime;
    public int maxCombo;
    public int isCleared;
    /// <summary>
    /// bestClearRank is a string, while the other best values (clear time, combo and score) are
    /// ints.
    /// </summary>
    public string bestClearRank;
    public int bestScore;
    public int playCount;
    public int userId;
    public string created;
    public string modified;

    #region static
    public static string TABLE_NAME = "t_event_stage_records";
    public static string T_EVENT_STAGES_ID = "t_event_stages_id";
    public static string CLEAR_COUNT = "clear_count";
    public static string BONUS_STAR = "bonus_star";
    public static string BEST_CLEAR_TIME = "best_clear_time";
    public static string MAX_COMBO = "max_combo";
    public static string IS_CLEARED = "is_cleared";
    public static string BEST_CLEAR_RANK = "best_clear_rank";
    public static string BEST_SCORE = "best_score";
    public static string PLAY_COUNT = "play_count";
    public static string USER_ID = "user_id";
    public static string CREATED = "created";
    public static string MODIFIED = "modified";
    #endregion
}

/// <summary>
/// Keyed by tEventStagesId, and unlike TEventStageLimitedRewards it carries a rate and a delete
/// flag.
/// </summary>
public class TEventStageRewards : BaseEntity {
    public int id;
    public int tEventStagesId;
    public int rewardType;
    public int rewardId;
    public int rate;
    public int deleteFlg;

    #region static
    public static string TABLE_NAME = "t_event_stage_rewards";
    public static string T_EVENT_STAGES_ID = "t_event_stages_id";
    public static string REWARD_TYPE = "reward_type";
    public static string REWARD_ID = "reward_id";
    public static string RATE = "rate";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}
