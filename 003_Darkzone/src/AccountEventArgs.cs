/*
 * Base payload for account events. It pairs an AccountEventType with a SocialType, both fixed by
 * the constructor and read-only afterward; subclasses choose the type through this constructor.
 */
using System;

public class AccountEventArgs : EventArgs
{
    private AccountEventType accountEventType;
    private SocialType socialType;

    public AccountEventArgs(AccountEventType accountEventType, SocialType socialType)
	{
        this.accountEventType = accountEventType;
        this.socialType = socialType;
	}

    public AccountEventType AccountEventType { get { return this.accountEventType; } }
    public SocialType SocialType {  get { return this.socialType; } }
}
