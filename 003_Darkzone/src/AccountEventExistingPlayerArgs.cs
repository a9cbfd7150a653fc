/*
 * Account event whose type is always ExistingPlayer. It adds a third-party code and an action,
 * both set once by the constructor and only read afterward.
 */
using System;

 public class AccountEventExistingPlayerArgs : AccountEventArgs
 {   
    private string thirdPartyCode;
    private ThirdPartyAction action; 

    public AccountEventExistingPlayerArgs(SocialType socialType, string thirdPartyCode, ThirdPartyAction action)
        : base(AccountEventType.ExistingPlayer, socialType)
    {
        this.thirdPartyCode = thirdPartyCode;
        this.action = action;
    }

    public string ThirdPartyCode {  get { return this.thirdPartyCode; } }
    public ThirdPartyAction Action
     {
         get { return this.action; }
     }
 }
