/// <summary>
/// Account event kinds: register, deregister, existing player and code.
/// </summary>
public enum AccountEventType
{
    Register,
    Deregister,
    ExistingPlayer,
    Code
}
