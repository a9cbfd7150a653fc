/*
 * Drives one unit tile in the production list. Init stores the unit and the shared info popup and
 * reads the current home city. It then sets the name and icon, shows troop counters, marks whether
 * the unit is in its production queue and picks that queue's icon. Finally it unlocks the tile, or
 * locks it and shows the first unmet requirement as text. While enabled, the tile listens for
 * production events to refresh its counters and queue marker, and re-enabling an initialised tile
 * runs Init again.
 */
using MeltaTro.Localization;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

/// <summary>
/// Holds the script for the individual unit panels in the production list.
/// Panels are locked if the troop is not currently usable by the player.
/// </summary>
public class UnitPanel : MonoBehaviour
{
    public Text unitName;
    public Image inactiveNameFrame;
    public Image activeNameFrame;

    public Image unitIcon;
    public Image padlock;
    
    public Text requirements;

    public GameObject facilityTroopsContainer;
    public Text facilityTroops;
    public GameObject deployedTroopsContainer;
    public Text deployedTroops;
    public Button unlearnTroopInfoButton;

    public GameObject productionIndicator;
    public Image productionIcon;

    public Image productionCircle;
    //What panel will be opened up when the user clicks on the unit
    public Button selectButton;

    /// <summary>
    /// Shared info popup that is moved above the info button when that button is clicked, and set
    /// by Init.
    /// </summary>
    private LitePanel infoPanel;
    private Unit unit;
    private City city;

    [Translate("Unlock in the Research Lab")]
    public const string researchReason = "research_restriction";

    [Translate("Upgrade your {0} to Level {1}")]
    public const string structureReason = "structure_restriction";

    public void Init(Unit unit, LitePanel litePanel)
    {
        infoPanel = litePanel;
        this.unit = unit;
        // The city is cached here because the production event handler later uses it to look up
        // the unit's queue.
        city = Player.GetCurrentHome();

        // fill the details of the panel
        unitName.text = LanguageContext.GetServerLanguageEntry(unit.Name);
        Sprite unitSprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unit.Subtype));
        unitIcon.sprite = unitSprite;
        // The icon image is hidden when no sprite is found for the troop sprite name.
        unitIcon.enabled = unitSprite != null;

        UpdateUnitCounter();

        //Check if the panel contains the unit being queued in the current queue
        ProductionQueue queue = city.GetProductionQueue(unit);
        bool contains = queue.ContainsUnit(unit.Subtype);
        productionIndicator.SetActive(contains);

        //Update the production icon to reflect the current queue
        ProductionQueueType queueType = EnumUtils.GetProductionQueueType(queue.Subtype);
        // A queue type with no matching branch keeps whatever production icon sprite was set
        // before.
        if (queueType == ProductionQueueType.Vehicle)
        {
            productionIcon.sprite = ResourceManager.GetActionSpriteResource("icon_production");
        }
        else if (queueType == ProductionQueueType.Defense)
        {
            productionIcon.sprite = ResourceManager.GetActionSpriteResource("icon_defenses");
        }
        else if (queueType == ProductionQueueType.Infantry)
        {
            productionIcon.sprite = ResourceManager.GetActionSpriteResource("icon_training");
        }
        else if (queueType == ProductionQueueType.Hospital)
        {
            productionIcon.sprite = ResourceManager.GetActionSpriteResource("icon_healing");
        }

        // A unit is trainable when every one of its requirements is met in the current home, and a
        // unit with no requirements counts as trainable.
        if (!IsUnitTrainable())
        {
            DeactivatePanel(queueType, unit.requirements);
        }
        else
        {
            ActivatePanel();
        }
    }


    public void OnEnable()
    {
        if (PlayerEvents.Get() != null)
        {
            PlayerEvents.Get().UnitProductionEvent += OnUnitProductionEvent;
        }
        // On the first enable, before Init, unit is null and nothing is drawn. Later enables
        // redraw the tile with the stored unit and popup.
        if (unit != null)
        {
            Init(unit, infoPanel);
        }
    }

    public void OnDisable()
    {
        if (PlayerEvents.Get() != null)
        {
            PlayerEvents.Get().UnitProductionEvent -= OnUnitProductionEvent;
        }
    }

    private void OnUnitProductionEvent(object sender, System.EventArgs e)
    {
        // The event args are cast directly, so this handler expects ProductionQueueEventArgs from
        // that event.
        ProductionQueueEventArgs args = (ProductionQueueEventArgs)e;
        ProductionEventType eventType = args.eventType;
        if (eventType == ProductionEventType.UnitsProduced)
        {
            // On produced units, counters only refresh for trainable units, so a locked tile keeps
            // its counts until Init runs again.
            if (IsUnitTrainable())
            {
                UpdateUnitCounter();
            }
        }
        //Change the queue button
        else if (eventType == ProductionEventType.UnitCompleted)
        {
            ProductionQueue queue = city.GetProductionQueue(unit);
            bool contains = queue.ContainsUnit(unit.Subtype);
            productionIndicator.SetActive(contains);
        }
    }

    void UpdateUnitCounter()
    {
        long facilityAmount = UnitUtils.GetFacilityTroops(unit.Subtype);
        long deployedAmount = UnitUtils.GetDeployedTroops(unit.Subtype);
        long bunkeredAmount = UnitUtils.GetBunkeredTroops(unit.Subtype);

        // Bunkered troops are shown together with facility troops, and deployed troops are counted
        // on their own. For example, 30 in the facility and 20 bunkered display as 50.
        long facilityTotal = facilityAmount + bunkeredAmount;
        if (facilityTotal <= 0)
        {
            //Hide the facility troops UI if we don't have any
            facilityTroopsContainer.SetActive(false);
        }
        else
        {
            facilityTroopsContainer.SetActive(true);
            facilityTroops.text = TextUtils.DisplayShortenedValue(facilityTotal);
        }

        //Check if we have deployed troops
        if (deployedAmount <= 0)
        {
            deployedTroopsContainer.SetActive(false);
        }
        else
        {
            deployedTroopsContainer.SetActive(true);
            deployedTroops.text = TextUtils.DisplayShortenedValue(deployedAmount);
        }

        //Check if we've got troops in the facility or deployed or both that are greyed out
        if (facilityTotal > 0 || deployedAmount > 0)
        {
            //If we have some troops that are greyed out, set up the 'i' button to
            //give extra info on why they're unavailable until X requirement is met
            if (!IsUnitTrainable())
            {
                unlearnTroopInfoButton.gameObject.SetActive(true);
                unlearnTroopInfoButton.onClick.AddListener(() => OnUnavailableTroopsClick());

                facilityTroops.color = TextUtils.highlightedColor;
                deployedTroops.color = TextUtils.highlightedColor;
            }
        }
    }

    void OnUnavailableTroopsClick()
    {
        Vector3 infoPanelPos = unlearnTroopInfoButton.gameObject.GetComponent<RectTransform>().position;
        // The popup is placed 20 units above the info button's world position.
        infoPanelPos.y += 20.0f;
        infoPanel.GetComponent<RectTransform>().position = infoPanelPos;
        infoPanel.gameObject.SetActive(true);

    }

    public void ActivatePanel()
    {
        // Counters are refreshed here as well as in Init.
        UpdateUnitCounter();

        Color theColor = unitIcon.color;
        // Only alpha changes: 1.0 marks an unlocked tile and 0.5 a locked one.
        unitIcon.color = new Color(theColor.r, theColor.g, theColor.b, 1.0f);
        activeNameFrame.enabled = true;
        inactiveNameFrame.enabled = false;
        padlock.enabled = false;
        requirements.enabled = false;
        unitName.color = Color.white;
    }

    public void DeactivatePanel(ProductionQueueType queueType, List<Requirement> theRequirements)
    {
        Color theColor = unitIcon.color;
        unitIcon.color = new Color(theColor.r, theColor.g, theColor.b, 0.5f);
        padlock.enabled = true;

        requirements.text = GenerateRequirementsText(queueType, theRequirements);
        requirements.enabled = true;

        activeNameFrame.enabled = false;
        inactiveNameFrame.enabled = true;
        unitName.color = TextUtils.inactiveColor;
    }

    string GenerateRequirementsText(ProductionQueueType queueType, List<Requirement> requirements)
    {
        // The list is sorted in place by requirement subtype, which reorders the list passed in.
        // The first unmet requirement in that order decides the text, and the text is empty when
        // all requirements are met.
        requirements.Sort(delegate (Requirement x, Requirement y) { return x.Subtype.CompareTo(y.Subtype); });

        Requirement requirement = null;
        foreach (Requirement req in requirements)
        {
            if (!req.CheckRequirementMet(Player.GetCurrentHome()))
            {
                requirement = req;
                break;
            }
        }

        if (requirement == null) return string.Empty;

        // A research requirement gives the research message. A structure requirement fills the
        // structure message with the target structure's localized name as {0} and the required
        // level as {1}. Any other subtype falls back to a locked message, which differs for the
        // defense queue.
        switch (requirement.Subtype)
        {
            case "research":
                return BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(researchReason);
            case "structure":
                var mold = MoldManager.Get().GetMold<StructureMold>("structure", requirement.TargetSubtype);
                return string.Format(BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(structureReason), BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry(mold.name), requirement.Level);
            default:
                {
                    if (queueType == ProductionQueueType.Defense)
                    {
                        return BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("defense_locked");
                    }
                    else
                    {
                        return BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("unit_locked");
                    }
                }
        }
    }

    public bool IsUnitTrainable()
    {
        var unitReqs = unit.requirements;
        foreach (var requirement in unitReqs)
        {
            if (!requirement.CheckRequirementMet(Player.GetCurrentHome()))
            {
                return false;
            }
        }

        return true;
    }
}
