/*
 * Lists the structures that may be built in one city slot and opens the build confirmation when
 * one is picked. Init must supply the city and slot before the panel is enabled, because OnEnable
 * rebuilds the list from them; OnEnable also subscribes to structure events, which OnDisable
 * removes. Rows are pooled: RebuildList reuses or creates one row per allowed type, hides the
 * extras, sorts buildable rows first and then by name, and moves sibling order to match. An
 * engineer status strip shows availability and can expand into a detail panel; it is collapsed
 * whenever an engineer becomes available.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;
using MeltaTro.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildStructurePanel : WindowPanel
{
    public StructurePanel spawnableStructurePanel;
    public Transform scrollView;
    public Image engineerStatusIcon;
    public Text engineerStatusText;
    public Button engineerInfoButton;
    public ScrollRect scrollRect;
    
    public EngineerPanelExpanded expandedPanel;
    public GameObject compactPanel;
    /// <summary>
    /// Set only in SetEngineerExpand, which keeps the compact and expanded panels in step with it.
    /// </summary>
    bool engineerPanelExpanded;

    /// <summary>
    /// Pool of rows. After RebuildList, the first N entries match the N allowed types, and any
    /// later entries are hidden leftovers.
    /// </summary>
    List<StructurePanel> listObjects;
    SlotInstance slotIdentifier;

    public Sprite engineerAvailableIcon;
    public Sprite engineerBusyIcon;

    City city;


    [Translate("Capacity Reached", false)]
    public const string capacityReachedTitle = "build_structure_capacity_reached_title";

    [Translate("You have reached the capacity for this structure, upgrade your headquarters to unlock more.", false)]
    public const string capacityReachedInfo = "build_structure_capacity_reached_info";

    /// <summary>
    /// The list is created here so that the pool loops in the first RebuildList have something to
    /// read.
    /// </summary>
    public BuildStructurePanel()
    {
        listObjects = new List<StructurePanel>();
    }

    public void OnToggleButton()
    {
        SetEngineerExpand(!engineerPanelExpanded);
    }

    public void OnBackButton()
    {
        ActivityManager.Back();
    }

    public void OnEnable()
    {
        RebuildList();

        // Without a current session, no subscription is made.
        var playerEvents = GameSession.GetCurrentSession()?.GetPlayerEvents();
        if (playerEvents != null)
        {
            playerEvents.StructureEvent += OnStructureEvent;
        }

        if(scrollRect != null)
        {
            // Resets the scroll to normalized position (0, 0) each time the panel opens.
            scrollRect.normalizedPosition = Vector2.zero;
        }

        PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, true));
    }

    public void OnDisable()
    {
        // Collapsing on disable means the panel always reopens in its compact form.
        SetEngineerExpand(false);

        var playerEvents = GameSession.GetCurrentSession()?.GetPlayerEvents();
        if (playerEvents != null)
        {
            playerEvents.StructureEvent -= OnStructureEvent;
        }

        // The closing tutorial event fires only while a tutorial is in progress, unlike the
        // opening event in OnEnable.
        if (UIController.GetUIController() != null && UIController.GetUIController().tutorialController.IsTutorialInProgress())
            PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, false));
    }

    private void OnStructureEvent(object sender, EventArgs e)
    {
        // Structure events that arrive while the panel object is inactive are ignored.
        if (this.gameObject.activeSelf == false)
        {
            return;
        }

        Refresh();
    }

    public void Refresh()
    {
        RefreshEngineerStatus();
        RefreshStructures();
        if (engineerPanelExpanded)
        {
            expandedPanel.RebuildExpandedPanel();
        }
    }

    public void RebuildList()
    {
        // The allowed types depend on the slot's subtype, so slotIdentifier must already be set by
        // Init.
        List<StructureType> allowedStructures = GameManager.Instance.InstanceManager.StructureCache.GetAllowedStructures(slotIdentifier.GetSlotSubtype());
        for (int i = 0; i < allowedStructures.Count; i++)
        {
            StructureType type = allowedStructures[i];
            // Index i reuses the i-th pooled row if there is one. Otherwise a new row is created
            // and appended, which keeps index i aligned with its list position.
            StructurePanel listObject = GetStructurePanel(i);
            if (listObject == null)
            {
                listObject = CreateStructurePanel(city, type);
                listObjects.Add(listObject);
            }
            else
            {
                listObject.Init(city, type);
                if (!listObject.gameObject.activeSelf)
                {
                    listObject.gameObject.SetActive(true);
                }
            }

            // Rows that fail the primary requirements get the disabling overlay.
            StructureValidationResult result = StructureUtils.ValidatePrimaryRequirements(city, EnumUtils.GetStructureSubtype(listObject.StructureType), slotIdentifier);
            listObject.DisableOverlay(!(result == StructureValidationResult.Success));
        }

        // Disable all structure panels not available to the player but use a pool for speed
        for (int i = allowedStructures.Count; i < listObjects.Count; i++)
        {
            listObjects[i].gameObject.SetActive(false);
        }

        listObjects.Sort(0, allowedStructures.Count, Comparer<StructurePanel>.Create(CompareStructure));

        // Walks backward from the second-to-last allowed entry, moving each to the front so that
        // index 0 ends up first. Only the allowed range is sorted, so hidden pooled panels stay
        // after these indices.
        for (int i = allowedStructures.Count - 2; i >= 0; i--)
        {
            // For three allowed rows A, B and C, B and then A are moved to the front. The result
            // is A, then B, with C wherever it already stood among the siblings.
            listObjects[i].transform.SetAsFirstSibling();
        }

        RefreshEngineerStatus();
    }

    StructurePanel GetStructurePanel(int index)
    {
        if (index < 0 || index >= listObjects.Count)
        {
            return null;
        }

        return listObjects[index];
    }

    /// <summary>
    /// Both rows are re-validated on every comparison. Buildable rows sort before blocked ones, so
    /// a buildable row named Z still precedes a blocked row named A. Within each group, the
    /// displayed names are compared with string.CompareTo.
    /// </summary>
    int CompareStructure(StructurePanel a, StructurePanel b)
    {
        StructureValidationResult aResult = StructureUtils.ValidatePrimaryRequirements(city, EnumUtils.GetStructureSubtype(a.StructureType), slotIdentifier);
        StructureValidationResult bResult = StructureUtils.ValidatePrimaryRequirements(city, EnumUtils.GetStructureSubtype(b.StructureType), slotIdentifier);
        bool aCompatible = aResult == StructureValidationResult.Success;
        bool bCompatible = bResult == StructureValidationResult.Success;
        if (aCompatible != bCompatible)
        {
            return aCompatible ? -1 : 1;
        }

        string aName = a.structureName.text;
        string bName = b.structureName.text;
        return aName.CompareTo(bName);
    }

    public StructurePanel FindStructurePanelByType(StructureType type)
    {
        // Searches the whole pool, hidden rows included, and returns the first match, or null.
        int count = listObjects.Count;
        for (int i = 0; i < count; i++)
        {
            StructurePanel structurePanel = listObjects[i];
            if (structurePanel.StructureType == type)
            {
                return listObjects[i];
            }
        }

        return null;
    }

    public int GetBuildableStructureCountFromList()
    {
        int count = 0;
        for (int i = 0; i < listObjects.Count; i++)
        {
            StructurePanel sp = listObjects[i];
            // Counts only rows that are active and report IsDisabled as false.
            if (sp.gameObject.activeSelf && !sp.IsDisabled())
            {
                count++;
            }
        }

        return count;
    }

    void RefreshStructures()
    {
        for (int i = 0; i < listObjects.Count; i++)
        {
            StructurePanel structure = listObjects[i];
            structure.Refresh(city);
            StructureValidationResult result = StructureUtils.ValidatePrimaryRequirements(city, EnumUtils.GetStructureSubtype(structure.StructureType), slotIdentifier);
            structure.DisableOverlay(!(result == StructureValidationResult.Success));
        }
    }

    void RefreshEngineerStatus()
    {
        // An available engineer disables the info button and collapses an open expanded panel.
        if (city.HasEngineerAvailable())
        {
            engineerInfoButton.enabled = false;
            engineerStatusIcon.sprite = engineerAvailableIcon;
            engineerStatusText.text = LanguageContext.GetScriptLanguageEntry("engineer_available");

            if (engineerPanelExpanded)
            {
                SetEngineerExpand(false);
            }
        }
        else
        {
            engineerInfoButton.enabled = true;
            engineerStatusIcon.sprite = engineerBusyIcon;
            engineerStatusText.text = LanguageContext.GetScriptLanguageEntry("engineer_busy");
        }
    }

    void SetEngineerExpand(bool expand)
    {
        engineerPanelExpanded = expand;
        compactPanel.SetActive(!expand);
        expandedPanel.gameObject.SetActive(expand);
        if (expand)
        {
            expandedPanel.RebuildExpandedPanel();
        }
    }

    void ClearList()
    {
        for (int i = 0; i < listObjects.Count; i++)
        {
            StructurePanel item = listObjects[i];
            Destroy(item.gameObject);
        }

        listObjects.Clear();
    }


    public void Init(City city, SlotInstance slotIdentifier)
    {
        this.city = city;
        this.slotIdentifier = slotIdentifier;
    }

    StructurePanel CreateStructurePanel(City city, StructureType structureType)
    {
        // Each new row is parented without keeping its world position and gets a listener that
        // captures the row. Clicks therefore report the row's current StructureType, even after
        // Init has reused the row for another type.
        StructurePanel panel = Instantiate(spawnableStructurePanel);
        panel.Init(city, structureType);
        panel.transform.SetParent(scrollView, false);
        panel.selectButton.onClick.AddListener(() => OnClick(panel));
        return panel;
    }

    public void OnClick(StructurePanel structurePanel)
    {
        var structureType = structurePanel.StructureType;
        TriggerButtonClick(structureType);
    }

    public void TriggerButtonClick(StructureType structureType)
    {
        string subtype = EnumUtils.GetStructureSubtype(structureType);
        StructureValidationResult validationResult = city.IsStructureAllowed(subtype);
        // Only the structure-limit result is handled here; any other result goes on to the build
        // confirm panel.
        if (validationResult == StructureValidationResult.StructureLimitReached)
        {
            NotificationBox.Show(
                LanguageContext.GetScriptLanguageEntry(capacityReachedTitle),
                LanguageContext.GetScriptLanguageEntry(capacityReachedInfo),
                NotificationStyle.Attention,
                BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.Normal,
                NotificationButtonStyle.DefaultButtonOk
            );

            return;
        }

        UIController uiController = UIController.GetUIController();

        BaseConfirmPanel panel = uiController.baseConfirmPanel;
        var buildConfirm = uiController.buildConfirmController;
        // The shared confirm panel is pointed at the build controller, which is initialised for
        // this type and slot in the current home before the panel is shown.
        panel.Controller = buildConfirm;
        buildConfirm.InitBuild(Player.GetCurrentHome(), structureType, 1, slotIdentifier);

        // The tutorial event fires before the panel is shown.
        PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(panel, true));
        ActivityManager.Show(panel);
    }
    List<StructureType> GetAvailableStructuresBySlot(SlotType slotType)
    {
        City city = Player.GetCurrentHome();
        // Returns null when there is no current home.
        if (city == null)
        {
            return null;
        }

        return city.GetAllowedStructures(slotType);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
