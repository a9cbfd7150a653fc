/*
 * Fills a scroll area with keybind rows at startup: a translated header, then one row per keybind
 * type, for three groups in turn. Each row shows the type's default text and its current binding
 * from the shared KeybindingsManager states. Headers and rows are both kept in prefabList. Lookups
 * and refreshes skip headers, because only rows have a KeybindingComponent. Resetting asks for
 * confirmation first. Both answers end by reopening the settings panel on the Keybinds tab.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro.UI;
using UnityEngine;

public class KeybindingsPanel : MonoBehaviour
{
    /// <summary>
    /// These constants are localization keys, passed to LanguageContext.GetScriptLanguageEntry. The
    /// attribute gives each one's English text.
    /// </summary>
    [Translate("Global Actions", false)]
    public const string globalActions = "global_actions";
    [Translate("Facility Actions", false)]
    public const string facilityActions = "facility_actions";
    [Translate("World Actions", false)]
    public const string worldActions = "world_actions";
    [Translate("Do you wish to return all your keybinds to the default values?", false)]
    public const string returnToDefault = "return_to_default";

    public KeybindingHeaderComponent keybindingHeaderComponent;
    public KeybindingComponent keybindingComponent;
    public Transform scrollArea;
    public KeybindingsPopup keybindingsPopup;
    public RebindKeyPanel rebindKeyPanel;
    private List<GameObject> prefabList = new List<GameObject>();

    /// <summary>
    /// Rows appear in list order under the Global Actions header. A type not listed in any of the
    /// three lists gets no row.
    /// </summary>
    private List<KeybindType> generalList = new List<KeybindType>{ KeybindType.OpenAlliance, KeybindType.OpenNotifications, KeybindType.OpenEvents, KeybindType.OpenShop, KeybindType.OpenHero, KeybindType.OpenVIP,
        KeybindType.OpenLeaderboards, KeybindType.OpenEngineering, KeybindType.OpenItems, KeybindType.SwitchView, KeybindType.MoveUp, KeybindType.MoveDown, KeybindType.MoveLeft, KeybindType.MoveRight,
        KeybindType.ForwardNavigation, KeybindType.BackwardNavigation
    };

    private List<KeybindType> cityList = new List<KeybindType>{ KeybindType.OpenMissions, KeybindType.OpenBuffs, KeybindType.OpenFactory, KeybindType.OpenTroops, KeybindType.OpenDrone,
        KeybindType.OpenResearch, KeybindType.OpenDefense, KeybindType.OpenMedicalBay, KeybindType.OpenSecurityStation, KeybindType.OpenContainment, KeybindType.OpenCasino, KeybindType.OpenHangarBay,
        KeybindType.CollectAll
    };

    private List<KeybindType> worldList = new List<KeybindType>{ KeybindType.OpenBookmarks, KeybindType.OpenDeployments, KeybindType.OpenSilos,
        KeybindType.CenterFacility, KeybindType.CenterAlpha, KeybindType.CenterBravo, KeybindType.CenterCharlie
    };

    public void Awake()
    {
        // Awake runs once, so the rows show the bindings loaded at that time. Later changes reach
        // a row only through RefreshUIText or ResetAllUI.
        spawnKeyBindHeaderPrefab(LanguageContext.GetScriptLanguageEntry(globalActions));
        foreach (KeybindType keybindType in generalList)
        {
            spawnKeyBindPrefab(keybindType);
        }

        spawnKeyBindHeaderPrefab(LanguageContext.GetScriptLanguageEntry(facilityActions));
        foreach (KeybindType keybindType in cityList)
        {
            spawnKeyBindPrefab(keybindType);
        }

        spawnKeyBindHeaderPrefab(LanguageContext.GetScriptLanguageEntry(worldActions));
        foreach (KeybindType keybindType in worldList)
        {
            spawnKeyBindPrefab(keybindType);
        }
    }

    public void OnEnable()
    {
    }

    public void ResetKeybinds()
    {
        AbstractNotificationBox messageBox = NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("info_text"),
            LanguageContext.GetScriptLanguageEntry(returnToDefault),
            NotificationStyle.Attention,
            NotificationButtonStyle.DefaultButtonCancel,
            NotificationButtonStyle.DefaultButtonOk);

        // If no box is returned, no callback is attached, so nothing is reset and the panel is not
        // reopened.
        if (messageBox != null)
        {
            messageBox.ResultEvent += (box, result) =>
            {
                // Yes resets the stored bindings first, then redraws the rows so they show the
                // defaults. Any other result only reopens the panel.
                if (result == NotificationBoxResult.Yes)
                {
                    KeybindingsManager.instance.GetStates().Reset();
                    ResetAllUI();
                }
                else
                {
                    ReOpenKeybindsPanel();
                }
            };
        }
    }

    void spawnKeyBindHeaderPrefab(string header)
    {
        // Instantiated under the scroll area. localPosition is zeroed afterwards so the row starts
        // at the parent's origin.
        GameObject go = UnityUtils.Instantiate2D(keybindingHeaderComponent.gameObject, scrollArea.gameObject);
        KeybindingHeaderComponent c = go.GetComponent<KeybindingHeaderComponent>();
        c.SetHeaderComponent(header);
        prefabList.Add(c.gameObject);
        go.transform.localPosition = Vector3.zero;
    }

    void spawnKeyBindPrefab(KeybindType keybindType)
    {
        string defaultText = KeybindDefault.GetKeybindDefaultString(keybindType);
        // Get returns the override if one exists, otherwise the default, so this text is the
        // binding actually in effect.
        string currentText = KeybindingsManager.instance.GetStates().Get(keybindType).ToString();

        GameObject go = UnityUtils.Instantiate2D(keybindingComponent.gameObject, scrollArea.gameObject);
        KeybindingComponent c = go.GetComponent<KeybindingComponent>();
        c.SetKeybindingComponent(keybindType, defaultText, currentText);
        prefabList.Add(c.gameObject);
        go.transform.localPosition = Vector3.zero;
    }

    public void RefreshUIText(KeybindType keybindType)
    {
        // Does nothing when no row exists for the type.
        KeybindingComponent c = GetComponentByKeybindType(keybindType);
        if (c != null)
        {
            c.RefreshUIText();
        }
    }

    /// <summary>
    /// A linear scan that returns the first row for the type. Headers give a null component and are
    /// skipped.
    /// </summary>
    public KeybindingComponent GetComponentByKeybindType(KeybindType keybindType)
    {
        for (int i = 0; i < prefabList.Count; i++)
        {
            KeybindingComponent c = prefabList[i].GetComponent<KeybindingComponent>();
            if (c != null && c.GetKeyBindType() == keybindType)
            {
                return c;
            }
        }

        return null;
    }

    public void ResetAllUI()
    {
        for (int i = 0; i < prefabList.Count; i++)
        {
            KeybindingComponent c = prefabList[i].GetComponent<KeybindingComponent>();
            if (c != null)
            {
                // Each row is refreshed through a second scan by type, which gives the same result
                // as refreshing that row directly.
                RefreshUIText(c.GetKeyBindType());
            }
        }

        ReOpenKeybindsPanel();
    }

    public void ReOpenKeybindsPanel()
    {
        // Starts the settings panel as a new activity, then selects its Keybinds tab. This brings
        // the player back to this list after a dialog closes.
        ActivityManager.NewActivity(UIController.GetUIController().mainHudPanel.settingsPanel, false);
        UIController.GetUIController().mainHudPanel.settingsPanel.OnTabClick(SettingsPanel.SettingsTab.Keybinds);
    }
}
