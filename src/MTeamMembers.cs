/// <summary>
/// Values of t_team_members.is_leader.
/// </summary>
public class MTeamMembers {
    public enum IdIsLeader {
        NOT_LEADER = 0,
        LEADER = 1
    }
}
