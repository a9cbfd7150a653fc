using BelsaNex.ClientUnity.Localization.Translate;

/// <summary>
/// This class will house all the Language Tag descriptions/messages that come from
/// functions where we cant attach an ILanguage component
/// </summary>
public static class InitLanguageDefines
{
    /// <summary>
    /// The tag used to find the quit message
    /// </summary>
    [Translate("Quit", true)]
    // ReSharper disable once InconsistentNaming
    public static readonly string quitTitleTag = "quit_title";

    /// <summary>
    /// The tag used to find the quit message description
    /// </summary>
    [Translate("Are you sure you would like to quit?", true)]
    public static readonly string quitMessageTag = "quit_message";


    /// <summary>
    /// The tag used to find the message for the kick dialog
    /// </summary>
    [Translate("Disconnected", true)]
    public static readonly string KickMessageTitleTag = "kick_message_title";
    /// <summary>
    /// The tag used to find the message for the kick dialog
    /// </summary>
    [Translate("You got disconnected from the server.", true)]
    public static readonly string KickMessageTag = "kick_message";

    /// <summary>
    /// The tag used to find the title for the maintenance dialog
    /// </summary>
    [Translate("Maintenance", true)]
    public static readonly string MaintenanceTitleTag = "maintenance_message_title";
    /// <summary>
    /// The tag used to find the message for the maintenance dialog
    /// </summary>
    [Translate("The server is currently in maintenance.", true)]
    public static readonly string MaintenanceMessageTag = "maintenance_message";


    /// <summary>
    /// The tag for the desync message
    /// </summary>
    [Translate("Your connection to the server has been interrupted by an unknown Alien signal.", true)]
    public static readonly string DesyncMessageTag = "desync_message";


    /// <summary>
    /// The tag for the reconnect button
    /// </summary>
    [Translate("Reconnect", true)]
    public static readonly string ReconnectTag = "reconnect";


    /// <summary>
    /// The tag for the open support button
    /// </summary>
    [Translate("Open Support", true)]
    public static readonly string OpenSupportTag = "open_support_button";
}
