/*
 * Shows a march notification as a view whose details section can be expanded. Awake wires the
 * expand button to toggle the details, and SetExpanded sets that state directly. The other setters
 * fill the icon and the extra-info line.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// March notification view: title, intent, start and target coordinates, and the units and rewards
/// sections, shown when the view is expanded.
/// </summary>
public class ComponentPanelMarchNotification : MonoBehaviour
{
    public Image icon;
    public Text title;
    public Text intentText;
    public Text startCoords;
    public Text targetCoords;
    public Text timeLabel;
    public Image newIndicator;
    public Text additionalInfo;

    public GameObject expandedPanel;
    public Button expandButton;

    public GameObject marchUnitsSection;
    public Text marchUnitsHeader;
    public Transform marchUnitsContainer;
    public GameObject marchRewardsSection;
    public Text marchRewardsHeader;
    public Transform marchRewardsContainer;

    public GameObject rewardPrefab;
    public GameObject rewardCurrencyPrefab;

    public void Awake()
    {
        // Reads the panel's activeSelf each time, so the expanded state lives in the panel object,
        // not in a field.
        expandButton.onClick.AddListener(() => SetExpanded(!expandedPanel.activeSelf));
    }

    public void SetExpanded(bool expanded)
    {
        expandedPanel.SetActive(expanded);
    }

    public void SetIntentIcon(Sprite sprite)
    {
        icon.sprite = sprite;
    }

    public virtual void SetAdditionalInfo(string text)
    {
        additionalInfo.text = text;
        // The info line stays hidden until text is first set, and setting text never hides it
        // again, even for an empty string.
        additionalInfo.gameObject.SetActive(true);
    }
}
