/*
 * Toast telling the player that a gathering deployment or a hero turned up a reward. Init wraps
 * the reward and its hero flag in a GatherToastEntry and queues it in the QueuedToastPanel base.
 * The base later hands each entry to SetDetails, which picks the title from the reward's contents.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine.UI;

/// <summary>
/// Immutable pair queued for each toast: the reward, and whether a hero rather than a deployment
/// found it.
/// </summary>
public class GatherToastEntry {

    public readonly MeltaTro.Data.Reward reward;
    public readonly bool isHeroReward;

    public GatherToastEntry(MeltaTro.Data.Reward reward, bool isHeroReward)
    {
        this.reward = reward;
        this.isHeroReward = isHeroReward;
    }
}

/**
 * Shows the found reward to the player
 */
public class GatherRewardFoundToastPanel : QueuedToastPanel<GatherToastEntry> {

    public Text titleText;

    [Translate("Deployment found an item while gathering", false)]
    public const string gatherFoundItemTitleRandom = "toast_gather_found_item_title_random";

    [Translate("Hero found an item while gathering", false)]
    public const string gatherFoundItemTitleHero = "toast_gather_found_item_title_hero";
    
    [Translate("Deployment found {0} while gathering", false)]
    public const string gatherFoundCurrencyTitleRandom = "toast_gather_found_currency_title_random";

    [Translate("Hero found {0} while gathering", false)]
    public const string gatherFoundCurrencyTitleHero = "toast_gather_found_currency_title_hero";

    public override bool IsActionResponse {
        get {
            return false;
        }
    }

    public void Init( Reward reward, bool isHeroReward )
    {
        GatherToastEntry gatherToastEntry = new GatherToastEntry(reward, isHeroReward);
        Enqueue(gatherToastEntry);
    }

    protected override void SetDetails( GatherToastEntry detailsData) {
        List<Item> items = detailsData.reward.GetItems();
        // Items take priority. If the reward has any, the title only says that an item was found,
        // naming neither the item nor any currency.
        if (items.Count > 0)
        {
            // show title that item was found
            titleText.text = detailsData.isHeroReward ? LanguageContext.GetScriptLanguageEntry(gatherFoundItemTitleHero) : LanguageContext.GetScriptLanguageEntry(gatherFoundItemTitleRandom);
        }
        else
        {
            // With no items, the reward is expected to hold at least one currency. Only the first
            // one is named, so a reward with two currencies mentions just one.
            List<Currency> currencies = detailsData.reward.GetCurrencies();
            string currencyName = LanguageContext.GetServerLanguageEntry(currencies[0].Name);
            titleText.text = string.Format(detailsData.isHeroReward ? LanguageContext.GetScriptLanguageEntry(gatherFoundCurrencyTitleHero) : LanguageContext.GetScriptLanguageEntry(gatherFoundCurrencyTitleRandom), currencyName);
        }
    }
}
