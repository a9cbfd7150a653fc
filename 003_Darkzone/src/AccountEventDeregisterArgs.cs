 /// <summary>
 /// Account event whose type is always Deregister and which carries only the social type.
 /// </summary>
 public class AccountEventDeregisterArgs : AccountEventArgs
{
    public AccountEventDeregisterArgs(SocialType socialType)
        : base(AccountEventType.Deregister, socialType)
    {
    }
}
