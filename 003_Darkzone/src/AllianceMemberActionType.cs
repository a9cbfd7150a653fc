/// <summary>
/// Member actions: Kick is pinned to 0, then Promote is 1, Demote 2 and AssignLeader 3.
/// </summary>
public enum AllianceMemberActionType
{
    Kick = 0,
    Promote,
    Demote,
    AssignLeader,
}
