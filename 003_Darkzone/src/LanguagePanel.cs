/*
 * Lets the player pick one of five languages with toggles and saves the choice to the client
 * config file. Start sets the toggles from the saved language before it attaches the handlers.
 * Each handler acts only when its toggle turns on and then calls SetLanguage, which saves the
 * config. If the chosen language is not the loaded one, SetLanguage asks whether to restart. On
 * Yes, the game shuts down TCP, unloads languages, cancels notifications and restarts, so it
 * starts again in the new language.
 */
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;

public class LanguagePanel : MonoBehaviour
{
    [Translate("The game will now launch using your selected language.", false)]
    public const string launchInSelectedLanguage = "launch_in_language";
    [Translate("Change Language", false)]
    public const string changeLanguage = "change_language";

    public Toggle englishLanguageToggle;
    public Toggle germanLanguageToggle;
    public Toggle spanishLanguageToggle;
    public Toggle russianLanguageToggle;
    public Toggle frenchLanguageToggle;

    public void Start()
    {
        // This must come before AddListener. Otherwise setting isOn here would fire the handlers
        // and save the config again, and could open the restart prompt.
        SetCurrentLanguage();

        englishLanguageToggle.onValueChanged.AddListener(OnEnglishSelected);
        germanLanguageToggle.onValueChanged.AddListener(OnGermanSelected);
        spanishLanguageToggle.onValueChanged.AddListener(OnSpanishSelected);
        russianLanguageToggle.onValueChanged.AddListener(OnRussianSelected);
        frenchLanguageToggle.onValueChanged.AddListener(OnFrenchSelected);
    }

    private void SetCurrentLanguage()
    {
        BelsaNex.ClientUnity.Config.Client.ConfigFile configFile = GameManager.Instance.ConfigFile;
        if ((null == configFile))
        {
            LogUtils.LogError("Config file was null!");
        }

        // A saved code that matches none of the five cases leaves every toggle as it was set in
        // the scene.
        if (configFile.Language.CompareTo("de-DE") == 0)
        {
            englishLanguageToggle.isOn = false;
            germanLanguageToggle.isOn = true;
            spanishLanguageToggle.isOn = false;
            russianLanguageToggle.isOn = false;
            frenchLanguageToggle.isOn = false;
        }
        else if (configFile.Language.CompareTo("es-ES") == 0)
        {
            englishLanguageToggle.isOn = false;
            germanLanguageToggle.isOn = false;
            spanishLanguageToggle.isOn = true;
            russianLanguageToggle.isOn = false;
            frenchLanguageToggle.isOn = false;
        }
        else if (configFile.Language.CompareTo("ru-RU") == 0)
        {
            englishLanguageToggle.isOn = false;
            germanLanguageToggle.isOn = false;
            spanishLanguageToggle.isOn = false;
            russianLanguageToggle.isOn = true;
            frenchLanguageToggle.isOn = false;
        }
        else if (configFile.Language.CompareTo("fr-FR") == 0)
        {
            englishLanguageToggle.isOn = false;
            germanLanguageToggle.isOn = false;
            spanishLanguageToggle.isOn = false;
            russianLanguageToggle.isOn = false;
            frenchLanguageToggle.isOn = true;
        }
        else if (configFile.Language.CompareTo("en-US") == 0)
        {
            englishLanguageToggle.isOn = true;
            germanLanguageToggle.isOn = false;
            spanishLanguageToggle.isOn = false;
            russianLanguageToggle.isOn = false;
            frenchLanguageToggle.isOn = false;
        }
    }

    private void OnGermanSelected(bool selected)
    {
        // A toggle also fires with false when it turns off. Only the true case saves, so switching
        // between two languages saves just once.
        if (selected)
            SetLanguage("de-DE");
    }

    private void OnSpanishSelected(bool selected)
    {
        if (selected)
            SetLanguage("es-ES");
    }

    private void OnRussianSelected(bool selected)
    {
        if (selected)
            SetLanguage("ru-RU");
    }

    private void OnFrenchSelected(bool selected)
    {
        if (selected)
            SetLanguage("fr-FR");
    }
    private void OnEnglishSelected(bool selected)
    {
        if (selected)
            SetLanguage("en-US");
    }

    public void SetLanguage(string languageCode)
    {
        BelsaNex.ClientUnity.Config.Client.ConfigFile configFile = GameManager.Instance.ConfigFile;
        if ((null == configFile))
        {
            LogUtils.LogError("Config file was null!");
        }
        // The config is saved before the prompt, so the choice is kept even if the player cancels.
        // It applies the next time the game starts.
        configFile.SetLanguage(languageCode);
        string fileAndPath = GameInformation.Get().GetDataStorePath(BelsaNex.ClientUnity.Config.Client.ConfigFile.ConfigFileName);
        BelsaNex.ClientUnity.Config.Client.ConfigFile.Save(configFile, fileAndPath);

        // Picking the language that is already loaded saves without a prompt.
        if (!IsCurrentLoadedLangauge(languageCode))
        {
            AbstractNotificationBox messageBox = NotificationBox.Show(LanguageContext.GetScriptLanguageEntry(changeLanguage),
                LanguageContext.GetScriptLanguageEntry(launchInSelectedLanguage),
                NotificationStyle.Attention,
                NotificationBoxDisplayType.Any,
                NotificationButtonStyle.DefaultButtonCancel,
                NotificationButtonStyle.DefaultButtonOk);

            if (messageBox != null)
            {
                messageBox.ResultEvent += NotificationResultEvent;
            }
        }
    }

    private bool IsCurrentLoadedLangauge(string languageCode)
    {
        LanguageFile file = LanguageContext.Instance.GetClientLanguage();
        // A missing language file or version counts as not loaded, so the restart prompt is shown.
        return file != null && file.version != null && file.version.languageCode.Equals(languageCode);
    }

    private void NotificationResultEvent(AbstractNotificationBox messageBox, NotificationBoxResult result)
    {
        if (result == NotificationBoxResult.Yes)
        {
            // TCP is shut down only if the connection handler reports that it is enabled.
            if (GameManager.GetNetworkHandlerHelper().GetConnectionStateHandler().IsEnabled())
            {
                GameManager.GetNetworkHandlerHelper().GetConnectionStateHandler().DisableTcp();
            }
            LanguageContext.Instance.UnloadLanguages();
            try
            {
                // A failure here is logged, and the restart still goes ahead.
                UTNotifications.Manager.Instance.CancelAllNotifications();
            }
            catch (System.Exception e)
            {
                LogUtils.LogException(e);
            }
            UnityUtils.RestartGame();
        }
    }
}
