/*
 * Account event of type Register that bundles a third-party code, whether a player already exists,
 * and that player's name, power, level and action. The constructor sets every value once, and each
 * is exposed only through a getter.
 */
using System;

 public class AccountEventRegisterArgs : AccountEventArgs
 {
     private ThirdPartyAction action;

    private readonly string thirdPartyCode;
    private readonly bool hasExistingPlayer;
    private readonly string playerName;
    private readonly long playerPower;
    private readonly int level;

    public AccountEventRegisterArgs(SocialType socialType, string thirdPartyCode,
        bool hasExistingPlayer, string playerName, long playerPower, int level, ThirdPartyAction action)
        : base(AccountEventType.Register, socialType)
    {
        this.thirdPartyCode = thirdPartyCode;
        this.hasExistingPlayer = hasExistingPlayer;
        this.playerName = playerName;
        this.playerPower = playerPower;
        this.level = level;
        this.action = action;
    }

    public ThirdPartyAction Action
    {
        get { return this.action; }
    }

    public string ThirdPartyCode {  get { return this.thirdPartyCode; } }
    public bool HasExistingPlayer {  get { return this.hasExistingPlayer; } }
    public string PlayerName {  get { return this.playerName; } }
    public long PlayerPower {  get { return this.playerPower; } }
    /// <summary>
    /// Exposes the level field under the HQLevel name, while the constructor parameter is just
    /// level.
    /// </summary>
    public int HQLevel {  get { return this.level; } }
    /// <summary>
    /// Linked depends only on the code being non-null, and the code's content is not checked, so
    /// callers that need a usable code must test it separately.
    /// </summary>
    public bool IsLinked {  get { return this.thirdPartyCode != null; } }
}
