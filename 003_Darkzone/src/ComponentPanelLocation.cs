/*
 * One selectable city entry in a list of cities. Init fills in the icon, name, deployable unit
 * count and distance, hides both star badges and shows the deselected layout. Because of this,
 * MakeStrongest and MakeClosest must be called after Init to mark the entry with the most troops
 * and the closest one. SetSelected switches between two fixed layouts that resize the background
 * and the hero badge.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data;

public class ComponentPanelLocation : MonoBehaviour
{
    public Image locationBackground;
    public Image locationIcon;
    public Text locationName;
    public Text troopsHoused;
    public Text distanceFromTarget;
    public Image selectionIndicator;

    public Image heroPresentImage;
    public Image heroPresentIcon;

    public GameObject mostTroopsStar;
    public GameObject closestStar;

    public Sprite selectedSprite;
    public Sprite deselectedSprite;

    public Button button;

    public City city;
    public void Init(City city, float distance, bool heroPresent)
    {
        this.city = city;

        MarchResources marchResources = ResourceManager.GetMarchResources();
        locationIcon.sprite = marchResources.GetCityIcon(city);
        locationName.text = city.GetDisplayName();
        troopsHoused.text = TextUtils.DisplayShortenedValue(city.GetTotalDeployableUnitCount());
        // The distance keeps at most one decimal, so 12.345 shows as "12.3km".
        distanceFromTarget.text = string.Format("{0:0.#}km", distance);

        mostTroopsStar.SetActive(false);
        closestStar.SetActive(false);

        if (heroPresent)
        {
            heroPresentImage.gameObject.SetActive(true);
        }else
        {
            heroPresentImage.gameObject.SetActive(false);
        }

        // Calling SetSelected(false) means every Init ends with the deselected layout and sprite.
        SetSelected(false);
    }

    public void SetSelected(bool selected)
    {
        if(selected)
        {
            Selected();
        }else
        {
            Deselected();
        }
    }

    public void MakeStrongest()
    {
        troopsHoused.color = TextUtils.orangeColor;
        mostTroopsStar.SetActive(true);
    }

    public void MakeClosest()
    {
        distanceFromTarget.color = TextUtils.orangeColor;
        closestStar.SetActive(true);
    }

    /// <summary>
    /// The selected layout enlarges the background to 240 and moves and grows the hero badge.
    /// Deselected restores the 185 background and the smaller badge at the origin.
    /// </summary>
    public void Selected()
    {
        selectionIndicator.enabled = true;
        locationBackground.rectTransform.sizeDelta = new Vector2(240,240);
        heroPresentImage.rectTransform.anchoredPosition = new Vector2(10, 10);
        heroPresentImage.rectTransform.sizeDelta = new Vector2(65, 90);
        heroPresentIcon.rectTransform.sizeDelta = new Vector2(60, 66);
        locationBackground.sprite = selectedSprite;
    }

    public void Deselected()
    {
        selectionIndicator.enabled = false;
        heroPresentImage.rectTransform.anchoredPosition = new Vector2(0, 0);
        heroPresentImage.rectTransform.sizeDelta = new Vector2(60, 80);
        heroPresentIcon.rectTransform.sizeDelta = new Vector2(35,40);
        locationBackground.rectTransform.sizeDelta = new Vector2(185, 185);
        locationBackground.sprite = deselectedSprite;
    }
}
