/*
 * Fills the operation summary of the march confirmation window from one March: which
 * sub-components are visible, the dropship and hero images, carried resources, load, power and
 * troop counts. Populate sets visibility first and then writes every text field, including fields
 * inside hidden components, using SetCurrencyText and GetLoadText for the resource and load
 * figures.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

public class MarchConfirmOperationPanel : MonoBehaviour
{
    public GameObject dropShipComponent;
    public GameObject heroComponent;
    public GameObject resourcesComponent;
    public GameObject loadComponent;
    public GameObject powerComponent;
    public GameObject troopsComponent;

    public Image dropShipIcon;

    public Image heroPortrait;
    public Image heroCheckmark;

    public Text oilText;
    public Text foodText;
    public Text alloyText;
    public Text techText;
    public Text neutroniumText;

    public Text loadText;
    public Image loadBuffIcon;

    public Text powerText;
    public Text troopsText;

    public MarchConfirmOperationPanel()
    {
    }

    public void Populate(March march)
    {
        // Visibility follows what the march carries. Power appears only for combat intents, and
        // load only for the three intents listed, whatever the load figure turns out to be.
        heroComponent.SetActive(march.HasHero());
        resourcesComponent.SetActive(march.HasCurrency());
        troopsComponent.SetActive(march.HasUnits());
        powerComponent.SetActive(MarchUtils.IsCombatIntent(march.Intent));
        loadComponent.SetActive(
            march.Intent == MarchIntent.Delivery ||
            march.Intent == MarchIntent.AttackPlayerRaid ||
            march.Intent == MarchIntent.Gather
        );

        // The hero checkmark is enabled unconditionally; heroComponent's visibility decides
        // whether it is seen.
        heroCheckmark.enabled = true;

        loadBuffIcon.enabled = march.IsCapacityBoostedByItem();

        if (march.HasCarrier())
        {
            // The carrier is found on the march owner by the unique id of CarrierId, and its
            // sprite name selects the dropship image.
            Carrier marchCarrier = march.GetOwner().GetCarrier(march.CarrierId.GetUniqueId());
            dropShipIcon.sprite = ResourceManager.GetDropshipSpriteResource(EnumUtils.GetCarrierSpriteName(marchCarrier));
            dropShipComponent.SetActive(true);
        }
        else
        {
            dropShipComponent.SetActive(false);
        }

        // Without a hero the portrait keeps its previous sprite, but heroComponent is already
        // hidden above.
        if (march.HasHero())
        {
            string avatarSpriteName = EnumUtils.GetHeroThumbnailAvatarSpriteName(march.Hero.GetAvatar());
            heroPortrait.sprite = ResourceManager.GetHeroThumbnailSpriteResource(avatarSpriteName);
        }

        // These texts are written even when their components were hidden above.
        loadText.text = GetLoadText(march);
        powerText.text = TextUtils.DisplayShortenedValue(march.GetTotalPower());
        troopsText.text = TextUtils.DisplayShortenedValue(march.GetTotalUnitCount());

        SetCurrencyText(march, oilText, CurrencyType.Oil);
        SetCurrencyText(march, foodText, CurrencyType.Food);
        SetCurrencyText(march, alloyText, CurrencyType.Alloy);
        SetCurrencyText(march, techText, CurrencyType.Tech);
        SetCurrencyText(march, neutroniumText, CurrencyType.Neutronium);
    }

    private void SetCurrencyText(March march, Text textComponent, CurrencyType currencyType)
    {
        // A currency the march does not carry shows as "0"; a carried one is passed through
        // DisplayShortenedValue.
        Currency currency = march.currencies.Get(EnumUtils.GetCurrencyKey(currencyType));
        if (currency != null)
        {
            textComponent.text = TextUtils.DisplayShortenedValue(currency.Quantity);
        }
        else
        {
            textComponent.text = "0";
        }
    }

    /// <summary>
    /// Uses the shard load only when the destination is a resource tile whose first currency maps
    /// to Currency.PremiumCurrency. Every other case, including no location at the destination,
    /// uses CalculateLoad.
    /// </summary>
    private string GetLoadText(March march)
    {
        Location destinationLocation = MarchValidationUtils.GetDestinationLocation(march);
        long load = 0;

        if (destinationLocation != null && destinationLocation.IsResourceTile())
        {
            Currency currency = destinationLocation.CurrencySet.First();
            if(EnumUtils.GetCurrencyType(currency.Subtype) == Currency.PremiumCurrency)
            {
                load = march.CalculateShardLoad();
            }
            else
            {
                load = march.CalculateLoad();
            }
        }
        else
        {
            load = march.CalculateLoad();
        }

        return TextUtils.DisplayShortenedValue(load);
    }
}
