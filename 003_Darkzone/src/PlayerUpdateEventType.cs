/// <summary>
/// Kinds of player update requests: AllianceMemberRequest (0) and PlayerRequest (1).
/// </summary>
public enum PlayerUpdateEventType
{
	AllianceMemberRequest,
	PlayerRequest,
	/// <summary>
	/// LookupPlayer is 0, the same as AllianceMemberRequest.
	/// </summary>
	LookupPlayer = AllianceMemberRequest
}
