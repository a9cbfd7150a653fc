/*
 * Fills a window that reports one realm: its name, its population tier (shown as a background
 * sprite, coloured bars and a label), its closed state, age, controlling alliance, top player and
 * leader. Init stores the realm and then fills each part from it. The info button opens a status
 * panel for the same realm. The visit handler either toggles the HUD state for the player's own
 * realm or shows the chosen realm, and then closes the window. Both click handlers read the realm
 * that Init stored, so Init must run first.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using MeltaTro.Scene;
using MeltaTro.Data;

using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.UI;

public class RegionReportPanel : WindowPanel
{
    public Image regionIconBackground;

    public Text regionName;

    public GameObject homeRegionLabel;

    public Text populationLabel;

    public Text regionAgeLabel;

    public Button closedRegionButton;

    public Image closedRegionIcon;

    public Text closedRegionText;

    public Image[] indicatorBars;

    public Text controllingAllianceLabel;

    public Text playerNameLabel;

    public Text leaderNameLabel;

    public Button visitRegionButton;

    public Text regionVisitText;

    public RegionStatusInfoPanel infoPanel;

    public Sprite regionPopulationLow;

    public Sprite regionPopulationMedium;

    public Sprite regionPopulationHigh;

    public Sprite regionPopulationVeryHigh;

    /// <summary>
    /// Set by Init and read later by every Handle step and by both click handlers.
    /// </summary>
    private Realm realm;

    private void Start()
    {
        // The closed-region button opens the population and closed-state explanation, not a region
        // visit.
        closedRegionButton.onClick.AddListener(OnInfoClick);
    }

    public void Init(Realm realm)
    {
        this.realm = realm;
        regionName.text = realm.Name;
        HandleIconBackground(realm.Population);
        // The bars take the colour for this population tier, and HandleIndicatorBars decides how
        // many of them light up.
        HandleIndicatorBars(RegionUtils.GetPopulationColor(realm.Population));
        HandleHomeRegion();
        HandleClosed(RegionUtils.IsClosedRegion(realm));
        HandlePopulationLabel(realm.Population);
        HandleAge();
        HandleControllingAlliance();
        HandleTopPlayer();
        HandleLeader();
    }

    /// <summary>
    /// A population value outside the four cases leaves the sprite unchanged, so a panel reused for
    /// another realm would keep the previous background.
    /// </summary>
    private void HandleIconBackground(RealmPopulation populationType)
    {
        switch (populationType)
        {
            case RealmPopulation.Low:
                regionIconBackground.sprite = regionPopulationLow;
                break;
            case RealmPopulation.Medium:
                regionIconBackground.sprite = regionPopulationMedium;
                break;
            case RealmPopulation.High:
                regionIconBackground.sprite = regionPopulationHigh;
                break;
            case RealmPopulation.VeryHigh:
                regionIconBackground.sprite = regionPopulationVeryHigh;
                break;
        }
    }

    private void HandleFriends()
    {
    }

    private void HandleHomeRegion()
    {
        // The home label shows only when the current player's realm id equals this realm's id. The
        // same test also picks the wording of the visit button below.
        homeRegionLabel.gameObject.SetActive(Player.GetCurrentPlayer().realmUID.GetUniqueId() == realm.UniqueId);

        if (Player.GetCurrentPlayer().realmUID.GetUniqueId() == realm.UniqueId)
        {
            regionVisitText.text = LanguageContext.GetScriptLanguageEntry("view_my_region");
        }
        else
        {
            regionVisitText.text = LanguageContext.GetScriptLanguageEntry("visit_region");
        }
    }

    private void HandleClosed(bool isLocked)
    {
        closedRegionIcon.gameObject.SetActive(isLocked);
        closedRegionText.gameObject.SetActive(isLocked);
    }

    private void HandlePopulationLabel(RealmPopulation populationType)
    {
        Color populationColor = Color.white;
        // If no case matches, the colour stays white and the label falls back to this entry.
        string textEntry = LanguageContext.GetScriptLanguageEntry("unknown_text");
        switch (populationType)
        {
            case RealmPopulation.Low:
                populationColor = RegionUtils.lowRegionPopulationColor;
                textEntry = "population_low";
                break;
            case RealmPopulation.Medium:
                populationColor = RegionUtils.mediumRegionPopulationColor;
                textEntry = "population_medium";
                break;
            case RealmPopulation.High:
                populationColor = RegionUtils.highRegionPopulationColor;
                textEntry = "population_high";
                break;
            case RealmPopulation.VeryHigh:
                populationColor = RegionUtils.veryHighRegionPopulationColor;
                textEntry = "population_very_high";
                break;
        }

        // Builds the label as the region_population entry, a space, then the tier entry.
        populationLabel.text = LanguageContext.GetScriptLanguageEntry("region_population") + " " + LanguageContext.GetScriptLanguageEntry(textEntry);
        populationLabel.color = populationColor;
    }

    private void HandleAge()
    {
        regionAgeLabel.text = LanguageContext.GetScriptLanguageEntry("region_age") + " " + RegionUtils.GetAgeTranslatedEntry(realm.Age);
    }

    private void HandleControllingAlliance()
    {
        // Without a realm or an alliance mold the label shows unknown text. Otherwise it reads
        // "[TAG] Name" with a space after the bracket.
        bool hasController = realm != null && realm.TopAllianceMold != null;
        controllingAllianceLabel.text = hasController ? "[" + realm.TopAllianceMold.tag + "] " + realm.TopAllianceMold.name : LanguageContext.GetScriptLanguageEntry("unknown_text");
    }

    private void HandleTopPlayer()
    {
        bool hasTopPlayer = realm != null && realm.TopPlayerMold != null;
        playerNameLabel.text = hasTopPlayer ? realm.TopPlayerMold.name : LanguageContext.GetScriptLanguageEntry("unknown_text");
    }

    private void HandleLeader()
    {
        bool hasTopAlliance = realm != null && realm.LeaderMold != null;
        // A leader is written as "Name[TAG]" with no space. When there is no leader mold the label
        // shows the contested text instead of unknown text.
        leaderNameLabel.text = hasTopAlliance ? realm.LeaderMold.name + "[" + realm.LeaderMold._alliance_tag + "]" : LanguageContext.GetScriptLanguageEntry("contested_text");
    }

    /// <summary>
    /// Bars whose index is at most the integer value of the population get the tier colour, and the
    /// rest get a fixed inactive colour. For example, if the population casts to 1 and there are
    /// four bars, bars 0 and 1 are coloured and bars 2 and 3 are inactive.
    /// </summary>
    private void HandleIndicatorBars(Color barColor)
    {
        for (int i = 0; i < indicatorBars.Length; i++)
        {
            if (i <= (int)realm.Population)
            {
                indicatorBars[i].color = barColor;
            }
            else
            {
                Color inactiveColor = new Color(0.208f, 0.275f, 0.4f);
                indicatorBars[i].color = inactiveColor;
            }
        }
    }

    private void OnInfoClick()
    {
        // The status panel gets the realm's closed flag and population, so it repeats the same
        // tests Init used.
        infoPanel.Init(RegionUtils.IsClosedRegion(realm), realm.Population);
        ActivityManager.Show(infoPanel, PanelType.Window, false);
    }

    public void OnVisitClick()
    {
        // A missing realm logs a warning and a missing game scene returns silently. In both cases
        // the window stays open.
        if (realm == null)
        {
            LogUtils.LogWarning("Realm is null!");
            return;
        }

        GameScene gameScene = GameScene.Get();
        if (gameScene == null)
        {
            return;
        }

        UIController uiController = UIController.GetUIController();
        Player player = Player.GetCurrentPlayer();

        // For the player's own realm the HUD state is toggled. For any other realm the HUD is told
        // to show that realm. Either way this window then closes.
        if (player.realmUID.GetUniqueId() == realm.UniqueId)
        {
            HudStateManager stateManager = uiController.mainHudPanel.hudStateManager;
            stateManager.Toggle();
        }
        else
        {
            uiController.mainHudPanel.hudStateManager.ShowRegion(realm);
        }

        ActivityManager.Close(true);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
