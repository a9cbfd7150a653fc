namespace BelsaNex.ClientFramework.Net.Common
{
/// <summary>
/// Numeric codes returned by the server in the JSON error field. Values must match the server.
/// </summary>
public enum Error : int
{
    // Not really an error, used for when there is no error.
    None = 0,

    Success = None,

    // A code the client does not know.
    Unknown = -1,

    // Common codes (both Game and Server)...

    // A catastrophic sync error has happened that the client and server cannot recover from.
    FatalSyncError = 10001,

    // Because an error happened on the server, say a database error, but the
    // transaction rolled back properly so that the client can retry again.
    RetryRequest = 10002,

    // The request sent was invalid, i.e. meant for a different client version.
    InvalidRequest = 10003,

    // Security error, usually means a user's security key is out of sync.
    SecurityLimit = 10005,

    // Force a quiet relogin request.
    ReLoginRequired = 10006,

    // User's HWID not active with client server.
    HwidKeyNotActive = 10007,

    /// <summary>
    /// Codes below are reported by the server without a local note on their meaning.
    /// </summary>
    AllianceTagTaken = 10008,

    AllianceNameTaken = 10009,

    AllianceAlreadyInvited = 10010,

    AllianceInviteExpired = 10011,

    AllianceClosed = 10012,

    PlayerNameTaken = 10013,

    AllianceFull = 10014,

    WaitingOnCron = 10015,

    ReceiptEmpty = 10016,

    ConnectCodeNotFound = 10017,

    SwearFilterFailure = 10018,

    RichTextDetected = 10019,

    CallHistoryLost = 10020,

    UniqueIdClaimed = 10021,

    SaleNotFound = 10022,

    SaleExpired = 10023,

    SalePurchased = 10024,

    RallyLimitReached = 10025,

    GooglePlayNotFound = 10026,

    InvalidEmailAddress = 10027,

    ControlFailure = 10028,

    TargetHasRally = 10029,

    LookupNotFound = 10030,

    // This error purposely causes the player to do a desync sanity check response, forcing their
    // game client to receive the full call history response to fix whatever is the problem.
    Sync = 10051,

    InvalidReceipt = 10052,

    PlayerChatMuted = 10095,

    PlayerMaintenance = 10096,

    PlayerError = 10097,

    // User is suspended.
    Suspended = 10098,

    // Game is down for maintenance.
    Maintenance = 10099,


    /// <summary>
    /// Codes in the 10100 range come back from march, rally and target commands.
    /// </summary>
    MarchComposition = 10101,

    BlockedTile = 10102,

    MarchDestination = 10103,

    TargetShielded = 10104,

    TargetAntiScout = 10105,

    TargetIsSelf = 10106,

    TargetNotSelf = 10107,

    TargetIsAlly = 10108,

    TargetNotAlly = 10109,

    TargetNoUnits = 10110,

    TargetNoCurrencies = 10111,

    TargetNoHeroes = 10112,

    LocationMismatch = 10113,

    OutpostCapacity = 10114,

    ItemMissing = 10115,

    AdjacentBlocked = 10116,

    StationOverflow = 10117,

    NoAssistUnits = 10118,

    StationLimit = 10119,

    NoPrisonStructure = 10120,

    TargetBroken = 10121,

    // march is target(ed) during interaction.
    MarchInteracting = 10122,

    // march busy in enemy territory.
    EnemyTerritory = 10123,

    // set when region has no supply
    NoSupply = 10124,

    // Location blocked from the command.
    LocationBlocked = 10125,

    // City blocked from sending units
    CityBlocked = 10126,

    // March blocked from sending units
    MarchBlocked = 10127,

    // Carrier route is only allowed.
    CarrierRequired = 10128,

    AllianceRequired = 10129,

    LocationSecured = 10130,

    // Command requires there be a rally in progress.
    NoRallyInProgress = 10131,

    // Rally is less than the minimum threshold for rallying as a rally captain.
    RallyMinimum = 10132,

    // Rally is too large to accommodate more units.
    RallyCapacity = 10133,

    UnitsAlreadySent = 10134,

    // Codes the game's screens check that only the game's server (here its stand-in) sends.
    AllianceBan = 10135,

    AllianceCooldownPeriod = 10136,

    AssaultRecall_Invalid = 10137,

    AllianceLowRankError = 10138,

    CommandBlocked = 10139,

    GameServer_GameClosed = 10140,

    GameServer_FbTokenMissingPermission = 10141,

    RateLimited = 10142,

    ShutdownInProgress = 10902,

    // Network connection codes (Client only ranges => 20000 to 29999)...

    ClientVersionMismatch = 20001,

    ClientUnableToConnect = 20002,

    ClientSteamNotConnected = 20003,

    // Raised by the client itself: loading failed, the game was away too long, a debug reload.
    Domain_Loading = 20004,

    HTTP_GONE = 20005,

    CLIENT_SIMULATION = 20006,

    GENERIC = 20007,

    // A request dropped before its answer came.
    RequestCancelled = 20008,

    // Other names the game uses for the codes above.
    Version = ClientVersionMismatch,

    MaintenanceSuspended = Suspended,

    MaintenancePlayerError = PlayerMaintenance,

    AllianceChatMuted = PlayerChatMuted,

    E_ALLIANCE_MUST_JOIN = AllianceRequired,

    E_ALLIANCE_RALLY_FULL = RallyCapacity,

    E_ALLIANCE_ARMY_ALREADY_MARCHED = UnitsAlreadySent,

    CLIENT_UNKNOW_ERROR = Unknown,

    Disconnect = NetworkError,

    USER_CANCELED = RequestCancelled,

    SERVER_REQUEST_CANCELLED = RequestCancelled,

    CONN_CONTEXT_REQUEST_CANCELLED = RequestCancelled,

    ALLIANCE_BAN = AllianceBan,

    AllianceChatFiltered = SwearFilterFailure,

    InvalidHeroName = SwearFilterFailure,

    NameAlreadyExists = PlayerNameTaken,

    // General network error
    NetworkError = 80001,

    // Server Codes (all server ranges => 90000 to 99999)...

    PhpFatalError = 90001,

    InternalServerError = 90002,

    NoRealmAvailable = 90003,

    PlayerStuckOnline = 90004,

    DatabaseError = 90005
}



}
