/*
 * Fills a troop breakdown view, either for one march or for a rally made of several unit groups.
 * Both entry points set the summary labels, clear the previous rows and then create one scroll row
 * per unit. The rows alternate between a dark and a light background. Rows are tracked in
 * scrollElements, which ClearList destroys and empties before each rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;

public class DeploymentTroopInformationPanel : WindowPanel {
    public GameObject scrollingComponent;
    public RectTransform scrollView;
    public Text troopsLabel;
    public Text loadLabel;
    public Text powerLabel;
    public Image heroPortrait;
    public GameObject heroPanel;

    private List<GameObject> scrollElements = new List<GameObject>();
    /// <summary>
    /// Row background colours are given as 0–255 RGB values divided by 255 to fit Unity's 0–1
    /// colour range.
    /// </summary>
    private Color lightMenuColor = new Color(57f/255f, 67f/255f, 94f/255f);
    private Color darkMenuColor = new Color(35f/255f, 41f/255f, 63f/255f);

    /// <summary>
    /// Troops, load and power come from the march's own totals. The hero portrait panel is shown
    /// only when the march has a hero.
    /// </summary>
    public void Init(March march) {
        troopsLabel.text = TextUtils.DisplayShortenedValue(march.GetTotalUnitCount());
        loadLabel.text = TextUtils.DisplayShortenedValue(march.CalculateLoad());
        powerLabel.text = TextUtils.DisplayShortenedValue(march.GetTotalPower());
        if (march.HasHero()) {
            heroPanel.SetActive(true);
            var avatar = march.Hero.GetAvatar();
            heroPortrait.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName(avatar));
        } else {
            heroPanel.SetActive(false);
        }

        ClearList();
        // The background starts dark and flips after each row, so row 0 is dark, row 1 light, row
        // 2 dark, and so on.
        bool isDarkBackground = true;
        List<Unit> marchUnits = march.units;
        for (int i = 0; i < marchUnits.Count; i++) {
            GameObject newScrollElement = UnityUtils.InstantiateFromPrefab(scrollingComponent, scrollView);
            var newScrollComponent = newScrollElement.GetComponent<ComponentPanelDeploymentTroopInformation>();
            newScrollComponent.Init(marchUnits[i]);
            newScrollComponent.background.color = isDarkBackground ? darkMenuColor : lightMenuColor;
            isDarkBackground = !isDarkBackground;
            scrollElements.Add(newScrollElement);
        }
    }

    /// <summary>
    /// The rally view has no hero or load figure, so load is shown as 0 and the hero panel is
    /// hidden. The troop count is not taken from a march total but summed while building rows.
    /// </summary>
    public void InitRally(List<UnitGroup> unitGroups) {
        loadLabel.text = TextUtils.DisplayShortenedValue(0L);
        powerLabel.text = TextUtils.DisplayShortenedValue(unitGroups.GetCurrentPower());
        heroPanel.SetActive(false);

        ClearList();
        bool isDarkBackground = true;
        long totalUnits = 0;
        for (int i = 0; i < unitGroups.Count; i++) {
            var unitGroup = unitGroups[i];
            var attackingUnits = unitGroup.units;
            for (int j = 0; j < attackingUnits.Count; j++) {
                Unit unit = attackingUnits[j];
                GameObject newScrollElement = UnityUtils.InstantiateFromPrefab(scrollingComponent, scrollView);
                var newScrollComponent = newScrollElement.GetComponent<ComponentPanelDeploymentTroopInformation>();
                newScrollComponent.Init(unit);
                newScrollComponent.background.color = isDarkBackground ? darkMenuColor : lightMenuColor;
                isDarkBackground = !isDarkBackground;
                scrollElements.Add(newScrollElement);

                // Accumulates quantities across every group. For example, groups holding 100 and
                // 250 units give a total of 350.
                totalUnits += unit.Quantity;
            }
        }

        troopsLabel.text = TextUtils.DisplayShortenedValue(totalUnits);
    }

    /// <summary>
    /// Goes back to the previous activity rather than closing, so the panel that opened this one is
    /// shown again.
    /// </summary>
    public void OnDeploymentButtonCloseClick() {
        ActivityManager.Back();
    }

    /// <summary>
    /// Destroys the rows and also clears the list, so each Init starts with an empty tracking list.
    /// </summary>
    private void ClearList() {
        for (int i = 0; i < scrollElements.Count; i++) {
            Destroy(scrollElements[i]);
        }
        scrollElements.Clear();
    }

    public override bool BlockInput() {
        return true;
    }
}
