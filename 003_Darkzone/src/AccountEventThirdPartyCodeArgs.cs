 /// <summary>
 /// Carries a third-party code and one URL per service. The base event type is Code, so
 /// handlers that switch on the type see it as that event.
 /// </summary>
 public class AccountEventThirdPartyCodeArgs : AccountEventArgs
{   
    private readonly string thirdPartyCode;
    private readonly string facebookUrl;
    private readonly string googleUrl;
    private readonly string steamUrl;

    public AccountEventThirdPartyCodeArgs(SocialType socialType, string thirdPartyCode,
        string facebookUrl, string googleUrl, string steamUrl)
        : base(AccountEventType.Code, socialType)
    {
        this.thirdPartyCode = thirdPartyCode;
        this.facebookUrl = facebookUrl;
        this.googleUrl = googleUrl;
        this.steamUrl   = steamUrl;
    }

    public string ThirdPartyCode {  get { return this.thirdPartyCode; } }
    public string FacebookUrl {  get { return this.facebookUrl; } }
    public string GoogleUrl {  get { return this.googleUrl; } }
    public string SteamUrl {  get { return this.steamUrl; } }
 }
