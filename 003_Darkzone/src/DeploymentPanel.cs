/*
 * Lists the current player's marches as rows in a scroll view, adds an unlock-slot row when more
 * carriers can still be obtained, and shows a localized "active / maximum" deployment count. Open
 * rebuilds the list through Init and then pushes the panel as a new activity. Rows are tracked in
 * scrollElements so the next Init can destroy them, and a row can remove itself through
 * RemoveItemFromList. While the panel is enabled it listens to march events and refreshes only the
 * count label when one of the player's marches completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization.Translate;

/// <summary>
/// The two constants are localization keys; the Translate attribute carries the source text for
/// each key.
/// </summary>
public class DeploymentPanel : WindowPanel {
    [Translate("You currently have")] 
    public const string youCurrentlyHaveText = "you_currently_have_text";
    [Translate("dropships deployed.")]
    public const string dropshipsDeployedText = "dropships_deployed_text";
    
    public GameObject deploymentComponent;
    public GameObject unlockSlotComponent;
    public Text activeDeploymentsLabel;
    public RectTransform scrollView;
    public DeploymentTroopInformationPanel troopInformationPanel;
    public MarchBoostPanel marchBoostPanel;

	/// <summary>
	/// Holds every row created by the last Init (deployment rows and the unlock row) so that they
	/// can be destroyed before the list is rebuilt.
	/// </summary>
	private List<GameObject> scrollElements = new List<GameObject>();

    /// <summary>
    /// Subscribes only while enabled, and OnDisable undoes it, so a hidden panel does not react to
    /// march events. If PlayerEvents is not available, nothing is subscribed.
    /// </summary>
    public void OnEnable() {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null) {
            playerEvents.MarchEvent += OnMarchEvent;
        }
    }

    public void OnDisable() {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null) {
            playerEvents.MarchEvent -= OnMarchEvent;
        }
    }

    /// <summary>
    /// ClearList destroys the old rows but does not empty the list, so a new list is assigned right
    /// after it.
    /// </summary>
    public void Init() {
        var player = Player.GetCurrentPlayer();
        ClearList();
        scrollElements = new List<GameObject>();
        List<March> playerMarches = player.GetMarches();

        // Two passes over the marches: those with a carrier id (unique id other than -1) are added
        // first and those without one are added after, so carrier-backed deployments appear at the
        // top.
        for (int i = 0; i < playerMarches.Count; i++) {
            if (playerMarches[i].CarrierId.GetUniqueId() != -1) {
                AddDeployment(playerMarches[i]);
            }
        }
        for (int i = 0; i < playerMarches.Count; i++) {
            if (playerMarches[i].CarrierId.GetUniqueId() == -1) {
                AddDeployment(playerMarches[i]);
            }
        }
        // The unlock row is shown only while the player's current march maximum is below the
        // number of carriers they could obtain. For example, a maximum of 3 with 5 obtainable adds
        // the row, and 5 with 5 does not.
        if (MarchUtils.GetMarchMaximum(player) < MarchUtils.GetMaxObtainableCarriers(player)) {
            AddUnlockDeployment();
        }
        UpdateActiveDeploymentsLabel(player);
    }

    private void AddDeployment(March march) {
        GameObject newScrollElement = UnityUtils.InstantiateFromPrefab(deploymentComponent, scrollView);
        ComponentPanelDeployment newScrollComponent = newScrollElement.GetComponent<ComponentPanelDeployment>();
        scrollElements.Add(newScrollElement);
        // The row receives this panel so that it can call back, for example to remove itself
        // through RemoveItemFromList.
        newScrollComponent.Init(march, this);
    }

    private void AddUnlockDeployment() {
        GameObject newScrollElement = UnityUtils.InstantiateFromPrefab(unlockSlotComponent, scrollView);
        scrollElements.Add(newScrollElement);
    }

    /// <summary>
    /// Builds, for example, "You currently have &lt;color=#9AD5FE&gt;&lt;b&gt;2 /
    /// 4&lt;/b&gt;&lt;/color&gt; dropships deployed." from the two translated fragments. The
    /// rich-text tags colour and bold the count.
    /// </summary>
    private void UpdateActiveDeploymentsLabel(Player player) {
        int activeMarches = MarchUtils.GetActiveMarches(player);
        int maxMarches = MarchUtils.GetMarchMaximum(player);
        activeDeploymentsLabel.text = LanguageContext.GetScriptLanguageEntry(youCurrentlyHaveText) 
                                      + " <color=#9AD5FE><b>" + activeMarches + " / " + maxMarches + "</b></color> " 
                                      + LanguageContext.GetScriptLanguageEntry(dropshipsDeployedText);
    }

    /// <summary>
    /// Toggles the panel: it opens and rebuilds when not active, and otherwise closes the current
    /// activity.
    /// </summary>
    public void OnDeploymentButtonClick() {
        if (!isActiveAndEnabled) {
            Open();
        } else {
            ActivityManager.Close();
        }
    }

    /// <summary>
    /// Init must run before NewActivity so that the rows and label are current when the panel is
    /// shown.
    /// </summary>
    public void Open() {
        Init();
        ActivityManager.NewActivity(this);
    }

    private void ClearList() {
        for (int i = 0; i < scrollElements.Count; i++) {
            Destroy(scrollElements[i]);
        }
    }

    public void OnDeploymentButtonCloseClick() {
        ActivityManager.Close();
    }

    /// <summary>
    /// Removing the row from scrollElements before destroying it keeps the next ClearList from
    /// destroying it a second time.
    /// </summary>
    public void RemoveItemFromList(GameObject listObject) {
        scrollElements.Remove(listObject);
        Destroy(listObject);
    }

    private void OnMarchEvent(object sender, EventArgs e) {
        var marchEvent = e as MarchEventArgs;
        var player = Player.GetCurrentPlayer();
        // Ignores events when there is no current player or when the march has no owner or belongs
        // to someone else.
        if (player == null || marchEvent.March.GetOwner() == null || marchEvent.March.GetOwner().UniqueId != player.UniqueId) {
            return;
        }
        // Only MarchComplete is handled, and it updates the count label without rebuilding the
        // rows.
        switch (marchEvent.EventType) {
            case MarchEventArgs.MarchEventType.MarchComplete:
                UpdateActiveDeploymentsLabel(player);
                break;
            default:
                break;
        }
    }

    public override bool BlockInput() {
        return true;
    }
}
