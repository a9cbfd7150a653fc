/*
 * Lets the player choose which dropship (carrier) carries a staging march, then hands the march to
 * the next march screen. PopulatePanel must run before the panel is enabled: it stores the march
 * and optional rally, writes the header counts and creates the carrier panels once. OnEnable
 * clears the selection and calls UpdatePanels, which marks each carrier locked, deployed or
 * clickable, preselects the march's carrier or the best fit for its intent, and sets the
 * availability hint. Clicks and preselection go through SetSelectedPanel, which keeps at most one
 * highlighted panel, and Select stores the chosen carrier id before opening the deploy, confirm or
 * trade panel.
 */
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro.Data;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;

public class MarchDropshipPanel : WindowPanel
{
    public RectTransform scrollView; 	// main scrollbox
    /// <summary>
    /// Holds the ScrollRect that Snap scrolls; scrollView is the parent the carrier panels are
    /// instantiated under.
    /// </summary>
    public GameObject scrollPanel;
    /// <summary>
    /// Prefab cloned once per carrier by PopulateCarrierList; it must carry a
    /// ComponentPanelDropship component.
    /// </summary>
    public GameObject scrollComponent;
    public Button assignButton;
    public Button cancelButton;
    public Text totalDropships, deployedDropships, assignInfoText;
    public Image assignDropshipImage;

    public MarchDropshipSelectedPanel selectedPanel;
    public GameObject deselectedPanel;
    public GameObject loadingSwirl;

    /// <summary>
    /// Pixel offset added to a panel's computed scroll position before clamping, so a snapped panel
    /// sits away from the left edge; see Snap.
    /// </summary>
    public float scrollSnapOffset = -100;

    /// <summary>
    /// Tints for assignDropshipImage: blue while at least one dropship is free, red when all are
    /// deployed.
    /// </summary>
    private static readonly Color warningRed = ColorExtensions.FromRGBHex(0xEC4F1A);
    private static readonly Color standardBlue = ColorExtensions.FromRGBHex(0xADC6FF);

    /// <summary>
    /// Set by PopulatePanel; UpdatePanels, the selection helpers and Select all read it, so
    /// PopulatePanel must run before the panel is enabled.
    /// </summary>
    private March march;
    private Rally rally;
    /// <summary>
    /// The single highlighted panel, or null; only SetSelectedPanel changes it.
    /// </summary>
    private ComponentPanelDropship selectedDropshipPanel;

    /// <summary>
    /// Built once by PopulateCarrierList and then reused; a panel's list index equals its carrier's
    /// index in the owner's carrier list and is passed to Init as the panel index.
    /// </summary>
    private List<ComponentPanelDropship> panels;

    /// <summary>
    /// Each key below is looked up through LanguageContext; the attribute holds its default text.
    /// </summary>
    [Translate("Assign one of your available Dropships to carry out this operation.")]
    public static readonly string marchDropshipAssignInfoHasCarriers = "march_dropship_assign_info_has_carriers";

    [Translate("All dropships are currently deployed.")]
    public static readonly string marchDropshipAssignInfoNoCarriers = "march_dropship_assign_info_no_carriers";

    [Translate("Dropships")]
    public const string dropshipsText = "dropship_selection_dropships";

    [Translate("Deployed")]
    public const string deployedText = "dropship_selection_deployed";

    [Translate("No dropship selected")]
    public const string noDropshipSelectedText = "dropship_selection_no_dropship_selected";

    public override bool BlockInput()
    {
        return true;
    }


    public void OnEnable()
    {
        // Clearing first matters: SelectBestCarrier returns early when something is already
        // selected, so a selection left from an earlier opening would otherwise survive.
        SetSelectedPanel(null);
        UpdatePanels();
    }

    /// <summary>
    /// Refreshes every carrier panel's state and click handling, picks the initial selection and
    /// sets the availability hint. Each panel is re-initialised with its own carrier and index
    /// before its state is applied.
    /// </summary>
    private void UpdatePanels()
    {
        var player = march.GetOwner();
        var carrierCount = MarchUtils.GetMarchMaximum(player);

        var carrierUnlocks = CarrierUtils.GetCarrierUnlocks();

        for (int i = 0; i < panels.Count; i++)
        {
            var panel = panels[i];
            var carrier = panel.Carrier;
            panel.Init(carrier, i);

            // Locked carrier: clicks are removed and the panel shows an unlock requirement indexed
            // by panel index minus march maximum; e.g. maximum 3 and panel 5 give unlockIndex 2
            // and carrierUnlocks[2]. An index of 0 or out of range uses carrierUnlocks[0]; an
            // empty unlock list only logs an error and leaves the panel as Init set it.
            if (!MarchUtils.IsCarrierUnlocked(player, carrier.Id))
            {
                panel.clickableArea.onClick.RemoveAllListeners();
                var unlockIndex = i - carrierCount;

                if (unlockIndex > 0 && unlockIndex < carrierUnlocks.Count)
                {
                    panel.Unavailable(carrierUnlocks[unlockIndex]);
                }
                else if (carrierUnlocks.Count == 0)
                {
                    LogUtils.LogError("Unlock size is zero, carrier count: " + carrierCount + " panel index: " + i + " player uid: " + player.UniqueId);
                }
                else
                {
                    panel.Unavailable(carrierUnlocks[0]);
                }
            }
            else if (!MarchUtils.IsCarrierAvailable(player, carrier))
            {
                // Unlocked but not available, for example already deployed: clicks are removed and
                // the panel shows the deployed state.
                panel.clickableArea.onClick.RemoveAllListeners();
                panel.Deployed();
            }
            else
            {
                // The lambda captures this iteration's panel, so each listener selects its own
                // panel.
                panel.clickableArea.onClick.AddListener(() =>
                {
                    OnCarrierClick(panel);
                });
                panel.Available();
            }
        }

        // A march that already has a carrier keeps it selected; otherwise the best carrier for the
        // intent is preselected and scrolled into view.
        if (!march.HasCarrier())
        {
            SelectBestCarrier();
        }
        else
        {
            SelectMarchCarrier();
        }

        // Determine if any dropships available, can't compare them explicitly as MarchUtils also checks if a player
        // can afford the march in the form of parameters.

        var activeMarches = MarchUtils.GetActiveMarches(player);
        // E.g. a march maximum of 3 with 3 active marches leaves 0, so the no-carriers text and
        // red tint are shown.
        var availableCarriers = carrierCount - activeMarches;

        if (availableCarriers > 0)
        {
            assignInfoText.text = LanguageContext.GetScriptLanguageEntry(marchDropshipAssignInfoHasCarriers);
            assignDropshipImage.color = standardBlue;
        }
        else
        {
            assignInfoText.text = LanguageContext.GetScriptLanguageEntry(marchDropshipAssignInfoNoCarriers);
            assignDropshipImage.color = warningRed;
        }
    }

    /// <summary>
    /// Selects the first panel whose carrier id equals the march's carrier id; if none matches, the
    /// selection is left unchanged.
    /// </summary>
    private void SelectMarchCarrier()
    {
        // Find and select the carrier that the march is using
        for (int i = 0; i < panels.Count; i++)
        {
            var panel = panels[i];
            var carrier = panel.Carrier;
            if (carrier.Id == march.CarrierId.GetUniqueId())
            {
                SetSelectedPanel(panel);
                break;
            }
        }
    }

    /// <summary>
    /// Only marches in the Staging stage are accepted; anything else logs an error and leaves the
    /// panel state untouched. The rally, when given, is passed on to the deploy panel by Select.
    /// </summary>
    public void PopulatePanel(March march, Rally rally = null)
    {
        if (march.Stage != MarchStage.Staging)
        {
            LogUtils.LogError("March is not staging");
            return;
        }
        this.march = march;
        this.rally = rally;
        SetSelectedPanel(null);
        var player = march.GetOwner();
        // E.g. 2 active of 4 maximum show "4 Dropships" and "2/4 Deployed", with the numbers
        // wrapped in a rich-text colour tag.
        totalDropships.text = "<color=#9AD5FEFF>" + MarchUtils.GetMarchMaximum(player) + "</color> " + LanguageContext.GetScriptLanguageEntry(dropshipsText);
        deployedDropships.text = "<color=#9AD5FEFF>" + MarchUtils.GetActiveMarches(player) + "/" + MarchUtils.GetMarchMaximum(player) + "</color> " + LanguageContext.GetScriptLanguageEntry(deployedText);

        // Builds carrier panels only the first time; later calls reuse the existing ones.
        PopulateCarrierList();
    }

    /// <summary>
    /// Preselects only when nothing is selected. Among unlocked, available carriers the first one
    /// found is taken, then replaced only by one whose type matches the intent and whose level
    /// beats the best matching level so far. E.g. a Combat intent over Speed L3, Combat L2, Combat
    /// L5 takes Speed, then Combat L2 (2 &gt; -1), then Combat L5.
    /// </summary>
    private void SelectBestCarrier()
    {
        if (selectedDropshipPanel != null)
        {
            return;
        }

        CarrierType type = GetBestCarrierForMarch(march.Intent);

        int bestLevel = -1;
        ComponentPanelDropship bestPanel = null;

        var player = Player.GetCurrentPlayer();
        if (type != CarrierType.Generic)
        {
            for (int i = 0; i < panels.Count; i++)
            {
                var panel = panels[i];
                var carrier = panel.Carrier;
                if (!MarchUtils.IsCarrierUnlocked(player, carrier.Id))
                {
                    continue;
                }
                if (!MarchUtils.IsCarrierAvailable(player, carrier))
                {
                    // Carrier is deployed, don't select it
                    continue;
                }
                if (bestPanel == null || (carrier.GetCarrierType() == type && carrier.GetLevel() > bestLevel))
                {
                    if (carrier.GetCarrierType() == type)
                    {
                        bestLevel = carrier.GetLevel();
                    }
                    bestPanel = panel;
                }
            }
        }

        // If we haven't found a suitable carrier, fallback to first available
        if (bestPanel == null)
        {
            // Reached for Generic intents or when the typed search found nothing; for Generic it
            // takes the first unlocked, available carrier, otherwise it finds none either and the
            // selection becomes null.
            for (int i = 0; i < panels.Count; i++)
            {
                var panel = panels[i];
                var carrier = panel.Carrier;
                if (!MarchUtils.IsCarrierUnlocked(player, carrier.Id))
                {
                    continue;
                }
                if (!MarchUtils.IsCarrierAvailable(player, carrier))
                {
                    // Carrier is deployed, don't select it
                    continue;
                }
                bestPanel = panel;
                break;
            }
        }

        // snap is true so the preselected panel is scrolled into view.
        SetSelectedPanel(bestPanel, true);
    }

    /// <summary>
    /// Maps a march intent to its preferred carrier type; intents not listed, such as Rally or
    /// Prisoner, get Generic, which skips the typed search in SelectBestCarrier.
    /// </summary>
    private CarrierType GetBestCarrierForMarch(MarchIntent intent)
    {
        switch (intent)
        {
            case MarchIntent.AttackMarch:
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
            case MarchIntent.AttackPlayerCapture:
            case MarchIntent.AttackNpc:
            case MarchIntent.Hunt:
                return CarrierType.Combat;
            case MarchIntent.Contest:
            case MarchIntent.Secure:
                return CarrierType.Contest;
            case MarchIntent.Delivery:
            case MarchIntent.Gather:
                return CarrierType.Cargo;
            case MarchIntent.AttackScout:
            case MarchIntent.Assist:
            case MarchIntent.Transfer:
            case MarchIntent.Build:
            case MarchIntent.JoinRally:
                return CarrierType.Speed;
            default:
                return CarrierType.Generic;
        }
    }

    /// <summary>
    /// Instantiates one panel per carrier of the march owner under scrollView, only while panels is
    /// still null; the list capacity is the carrier count, or 0 when the carrier list is null.
    /// </summary>
    private void PopulateCarrierList()
    {
        var player = march.GetOwner();
        if (panels == null)
        {
            var derelictCarriers = player.GetMarchCarriers();
            panels = new List<ComponentPanelDropship>(derelictCarriers?.Count ?? 0);
            for (int i = 0; i < derelictCarriers.Count; ++i)
            {
                var carrier = derelictCarriers[i];
                var dropship = UnityUtils.InstantiateFromPrefab(scrollComponent, scrollView);
                var panel = dropship.GetComponent<ComponentPanelDropship>();
                panel.Init(carrier, i);
                panels.Add(panel);
            }
        }
    }

    private void OnCarrierClick(ComponentPanelDropship panel)
    {
        SetSelectedPanel(panel);
    }

    /// <summary>
    /// Moves the highlight from the old panel to the new one and switches between the carrier
    /// detail view and the none-selected view. With snap set and at least one carrier it starts
    /// Snap; the count check keeps Snap from dividing by zero.
    /// </summary>
    public void SetSelectedPanel(ComponentPanelDropship panel, bool snap = false)
    {
        if (selectedDropshipPanel != null)
        {
            selectedDropshipPanel.selected.enabled = false;
        }

        selectedDropshipPanel = panel;

        if (selectedDropshipPanel == null)
        {
            selectedPanel.gameObject.SetActive(false);
            deselectedPanel.SetActive(true);
        }
        else
        {
            selectedDropshipPanel.selected.enabled = true;

            deselectedPanel.SetActive(false);

            selectedPanel.gameObject.SetActive(true);
            selectedPanel.SetSelectedCarrier(panel.Carrier, panel.CarrierIndex);

            if (snap)
            {
                var carrierCount = Player.GetCurrentPlayer().GetMarchCarriers().Count;
                if (carrierCount > 0)
                {
                    StartCoroutine(Snap(panel));
                }
            }
        }
    }

    private IEnumerator Snap(ComponentPanelDropship panel)
    {
        // Waits one frame, so the sizes read below are those after the current frame rather than
        // before it.
        yield return null;

        var carrierCount = Player.GetCurrentPlayer().GetMarchCarriers().Count;

        if (carrierCount > 0)
        {
            var rect = scrollPanel.gameObject.GetComponent<ScrollRect>();
            var viewPort = (RectTransform)rect.content.transform;
            var viewPortWidth = viewPort.rect.width;
            var contentWidth = rect.content.transform.GetComponent<RectTransform>().sizeDelta.x;
            // Both widths are read from the ScrollRect content. E.g. width 1000, 5 carriers, index
            // 3, offset -100: 200 * 3 - 100 = 500, so with content width 1000 the normalized
            // position is 0.5; index 0 gives -100, clamped to 0, the far left.
            var targetPosPixel = Mathf.Clamp(viewPortWidth / carrierCount * panel.CarrierIndex + scrollSnapOffset, 0f, contentWidth);
            var targetPos = targetPosPixel / contentWidth;
            rect.horizontalNormalizedPosition = targetPos;
        }
    }

    /// <summary>
    /// With no selection it shows an error notification and returns; otherwise it stores the
    /// carrier id on the march and opens the next panel for the intent. Intents matched by none of
    /// the branches below only get the carrier id stored.
    /// </summary>
    public void Select()
    {
        if (selectedDropshipPanel == null)
        {
            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), LanguageContext.GetScriptLanguageEntry(noDropshipSelectedText));
            return;
        }

        march.CarrierId.SetUniqueId(selectedDropshipPanel.Carrier.Id);

        var uiController = UIController.GetUIController();
        if (uiController != null)
        {
            // Troop-carrying intents go to the deploy panel, with the rally passed on when this
            // panel was populated with one.
            if (MarchUtils.IntentRequiresTroops(march.Intent))
            {
                // When RALLY: Only show the rally deployment panel when we're the host, not when we're joining using a dropship.
                var panel = uiController.marchUI.marchDeployPanel;
                if (rally != null)
                {
                    panel.PopulatePanel(march, rally);
                }
                else
                {
                    panel.PopulatePanel(march);
                }
                ActivityManager.Show(panel);
            }
            else if (march.Intent == MarchIntent.AttackScout || march.Intent == MarchIntent.Hunt)
            {
                var panel = uiController.marchUI.marchConfirmPanel;
                panel.PopulatePanel(march);
                ActivityManager.Show(panel);
            }
            else if (march.Intent == MarchIntent.Delivery)
            {
                if (march.HasCurrency()) // Delivery can either deliver currency or exchange it.
                {
                    // Currency deliveries need the destination city; when it is not cached, a grid
                    // request is sent, the loading swirl is shown, and OnGridUpdate opens the
                    // confirm panel once the response arrives.
                    var realmCity = MarchValidationUtils.GetDestinationCity(march.DestinationX, march.DestinationY);

                    // If we already know about the target, then we can show the confirm panel, if not we'll have to request the grid.
                    if (realmCity != null)
                    {
                        var panel = uiController.marchUI.marchConfirmPanel;
                        panel.PopulatePanel(march);
                        ActivityManager.Show(panel);
                    }
                    else
                    {
                        var player = Player.GetCurrentPlayer();
                        var gameSession = GameSession.GetCurrentSession();
                        loadingSwirl.SetActive(true);
                        var request = gameSession.realmController.RequestGridSingle(player.realmUID.GetUniqueId(), march.DestinationX, march.DestinationY);
                        request.OnGridResponse += OnGridUpdate;
                    }
                }
                else
                {
                    // Delivery without currency opens the trade panel instead of the confirm
                    // panel.
                    var panel = uiController.marchUI.marchTradePanel;
                    panel.PopulatePanel(march);
                    ActivityManager.Show(panel);
                }
            }
        }
    }

    /// <summary>
    /// Grid response handler: if the city still cannot be resolved, it logs a warning and the
    /// loading swirl stays on.
    /// </summary>
    private void OnGridUpdate(object sender, System.EventArgs e)
    {
        if (!gameObject.activeSelf)
        {
            // Our panel is no longer active, the request pre-populated the realm controller.
            return;
        }

        var city = MarchValidationUtils.GetDestinationCity(march);
        if (city == null)
        {
            LogUtils.LogWarning("Unable to load destination city");
            return;
        }
        loadingSwirl.SetActive(false);
        var uiController = UIController.GetUIController();
        var panel = uiController.marchUI.marchConfirmPanel;
        panel.PopulatePanel(march);
        ActivityManager.Show(panel);
    }

    /// <summary>
    /// Back returns to the previous activity and Close closes through ActivityManager.
    /// </summary>
    public void Back()
    {
        ActivityManager.Back();
    }

    public void Close()
    {
        ActivityManager.Close();
    }
}
