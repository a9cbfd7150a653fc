/// <summary>
/// Byte-backed alliance event kinds: 23 members valued 0 to 22 in declaration order, from Join at 0
/// to MotdChanged at 22. Inserting a member shifts every later value.
/// </summary>
public enum AllianceEventType : byte
{
    Join,
    Leave,
    Kicked,
    NameChanged,
    DescriptionChanged,
    SettingChanged,
    MemberMakeLeader,
    MemberPromote,
    MemberDemote,
    MemberKicked,
    CacheClaim,
    ClaimCaches,
    CacheDismissed,
    ClaimCacheResponse,
    CacheReceived,
    HelpAll,
    HelpSingle,
    HelpRequested,
    HelpResponseReceived,
    HelpAdded,
    HelpRemove,
    Create,
    MotdChanged
}
