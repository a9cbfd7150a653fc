/*
 * Lets the player choose between two characters when a social-platform login is already tied to
 * another account: the one found on the platform and the current game. Init stores the found
 * account's details, turns the social type into a localized platform name and fills both columns.
 * The toggles preselect the character with more power. OnLinkButton turns the toggle state into a
 * ThirdPartyAction, forwards it to the matching provider component, fires an account event and
 * closes the activity. Manual closing and input behind the window are both blocked, so the Use
 * button is the way out.
 */
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;

using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Activity;

public class SwitchAccountPanel : WindowPanel
{
    [Header("Header Panel")]
    public Text headerLineOne;
    public Text headerLineTwo;

    [Header("Content")]
    public Text linkedTypeText;
    public Text linkedPlayerNameText;
    public Text linkedHQLevelText;
    public Text linkedPowerText;

    public Text currentGameText;

    public Text currentPlayerNameText;
    public Text currentHQLevelText;
    public Text currentPowerText;

    [Header("Toggle and Use Button")]
    public Button useButton;
    public Toggle socialSelected;
    public Toggle currentSelected;

    [Header("Direct links to provider components for link calls")]
    public FacebookStandaloneLinkAccountComponent facebookStandaloneLinkAccountComponent;
    public GameCenterLinkAccountComponent gameCenterLinkAccountComponent;
    public GooglePlayMobileLinkAccountComponent googlePlayMobileLinkAccountComponent;
    public GooglePlayStandaloneLinkAccountComponent googlePlayStandaloneLinkAccountComponent;
    public SteamLinkAccountComponent steamLinkAccountComponent;

    private string thirdPartyCode;
    private string playerName;
    private long playerPower;
    private int headquartersLevel;
    private SocialType socialType;
    /// <summary>
    /// Stays empty for social types with no case in Init, so the headers then format with an empty
    /// platform name.
    /// </summary>
    private string socialString = string.Empty;

    [Translate("We found another Operation: MeltaTro account associated with {0}", false)]
    public const string gameAssociatedwithPlatform = "game_associated_with_platform_text";

    [Translate("Only one character can be linked to {0}. Please confirm which character you wish to use on {1}.", false)]
    public const string onlyOneCharacterWithPlatform = "only_one_character_with_platform_text";

    [Translate("HQ Level {0}", false)]
    public const string hqLevel = "hq_level_text";

    [Translate("CURRENT GAME", false)]
    public const string currentGame = "current_game_text";

    [Translate("Facebook", false)]
    public const string FacebookText = "facebook_text";

    [Translate("Game Center", false)]
    public const string GameCenterText = "game_center_text";

    [Translate("Google Play", false)]
    public const string GooglePlayText = "google_play_text";

    [Translate("Steam", false)]
    public const string SteamText = "steam_text";

    [Translate("Login With Amazon", false)]
    public const string LoginWithAmazonText = "login_with_amazon_text";

    public void Init(string thirdPartyCode, string playerName, long playerPower, int headquartersLevel, SocialType socialType)
    {
        LogUtils.Log("SwitchAccountPanel: Init");

        this.thirdPartyCode = thirdPartyCode;
        this.playerName = playerName;
        this.playerPower = playerPower;
        this.headquartersLevel = headquartersLevel;
        this.socialType = socialType;

        // The mobile and standalone variants of Facebook and Google Play share one label.
        switch (socialType)
        {
            case SocialType.FacebookMobile:
            case SocialType.FacebookStandalone:
                socialString = LanguageContext.GetScriptLanguageEntry(FacebookText);
                break;
            case SocialType.GameCenter:
                socialString = LanguageContext.GetScriptLanguageEntry(GameCenterText);
                break;
            case SocialType.GooglePlayMobile:
            case SocialType.GooglePlayStandalone:
                socialString = LanguageContext.GetScriptLanguageEntry(GooglePlayText);
                break;
            case SocialType.Steam:
                socialString = LanguageContext.GetScriptLanguageEntry(SteamText);
                break;
            case SocialType.Amazon:
                // OnLinkButton has no Amazon or FacebookMobile case, so for these types only the
                // account event fires.
                socialString = LanguageContext.GetScriptLanguageEntry(LoginWithAmazonText); 
                break;
            default:
                break;
        }

        SetupUIPanel();
    }

    private void SetupUIPanel()
    {
        LogUtils.Log("SwitchAccountPanel: SetupUIPanel");

        // Header
        headerLineOne.text = string.Format(LanguageContext.GetScriptLanguageEntry(gameAssociatedwithPlatform), socialString);
        // The same platform name fills both placeholders of the second header line.
        headerLineTwo.text = string.Format(LanguageContext.GetScriptLanguageEntry(onlyOneCharacterWithPlatform), socialString, socialString);

        // Linked Account
        linkedTypeText.text = socialString.ToUpper();
        linkedPlayerNameText.text = playerName;
        linkedHQLevelText.text = string.Format(LanguageContext.GetScriptLanguageEntry(hqLevel), headquartersLevel);
        linkedPowerText.text = TextUtils.DisplayShortenedValue(playerPower);

        Player player = Player.GetCurrentPlayer();

        // Current Game
        currentGameText.text = LanguageContext.GetScriptLanguageEntry(currentGame);

        currentPlayerNameText.text = player.Name;

        City city = Player.GetCurrentHome();
        // Stays 0 when there is no current home city or the city has no headquarters.
        int currentHQLevel = 0;
        if (city != null)
        {
            Structure home = city.GetStructureByBuildingType(StructureType.Headquarters);
            if (home != null)
            {
                currentHQLevel = home.GetLevel();
            }
        }

        currentHQLevelText.text = string.Format(LanguageContext.GetScriptLanguageEntry(hqLevel), currentHQLevel);
        currentPowerText.text = TextUtils.DisplayShortenedValue(player.Power);

        // Example: current power 1200 against found power 800 selects the current game; at 800
        // against 800 the tie selects the social account.
        if (player.Power > playerPower)
        {
            socialSelected.isOn = false;
            currentSelected.isOn = true;
        }
        else
        {
            socialSelected.isOn = true;
            currentSelected.isOn = false;
        }
    }

    public void OnLinkButton()
    {
        ThirdPartyAction action;

        // Only socialSelected is checked, so if both toggles are off the result is MoveId.
        if (socialSelected.isOn)
        {
            action = ThirdPartyAction.MoveDevice;
        }
        else
        {
            action = ThirdPartyAction.MoveId;
        }

        LogUtils.Log("OnLinkButton() [action=" + action + ", socialType=" + socialType + "]");

        // Each provider component receives the same code and action; which one is called depends
        // only on the socialType stored by Init.
        switch (socialType)
        {
            case SocialType.FacebookStandalone:
                facebookStandaloneLinkAccountComponent.OnFacebookExistingCharacterLink(thirdPartyCode, action);
                break;
            case SocialType.GameCenter:
                gameCenterLinkAccountComponent.OnGameCenterExistingCharacterEvent(thirdPartyCode, action);
                break;
            case SocialType.GooglePlayMobile:
                googlePlayMobileLinkAccountComponent.OnGooglePlayExistingCharacterEvent(thirdPartyCode, action);
                break;
            case SocialType.GooglePlayStandalone:
                googlePlayStandaloneLinkAccountComponent.OnGooglePlayExistingCharacterEvent(thirdPartyCode, action);
                break;
            case SocialType.Steam:
                steamLinkAccountComponent.OnSteamExistingCharacterLink(thirdPartyCode, action);
                break;
            default:
                break;
        }

        // Fired after the provider call, whether or not any provider case matched.
        PlayerEvents.FireAccountEvent(new AccountEventExistingPlayerArgs(socialType, thirdPartyCode, action));
        ActivityManager.Close(true);
    }

    /// <summary>
    /// Does nothing; together with PreventManualClose this leaves the Use button as the only way to
    /// dismiss the panel.
    /// </summary>
    public void OnCloseButton()
    {
    }

    /// <summary>
    /// Returning true keeps input from reaching anything behind this panel while it is open.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }

    /// <summary>
    /// Stops the player from closing the panel manually, which forces a choice through
    /// OnLinkButton.
    /// </summary>
    public override bool PreventManualClose()
    {
        return true;
    }
}
