/*
 * Fills a full-screen sale panel for a pack that pays a bonus of premium currency at purchase and
 * then a daily amount for a number of days. Init reads the bonus from the purchase reward's
 * premium currency. It reads the daily amount from a second Reward built from BonusDailyReward. It
 * then writes both into their labels and into a combined info text. The background is the same for
 * every style.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization.Translate;
using System.Collections.Generic;
using UnityEngine.UI;

public class FullScreenTrickleSale : FullScreenBaseSale
{
    public Text shardText;
    public Text bonusShardText;
    public Text info;
    public Text allianceText;

    /// <summary>
    /// These values persist between Init calls. The info text reads them even when the matching
    /// label is not assigned and so was not filled this time.
    /// </summary>
    private long dailyShards;
    private long bonusShards;
    private int days;

    [Translate("{0} <size=60>per day for</size> {1} DAYS")]
    private static readonly string tricklePackDailyShards = "full_screen_trickle_pack_daily_shards";
    [Translate("Plus {0} bonus Shards upon purchase!")]
    private static readonly string tricklePackBonusShards = "full_screen_trickle_pack_bonus_shards";
    [Translate("You'll receive {0} bonus Shards immediately upon purchase. Then every day for {2} days, claim {1} Shards on game start! Failing to log in by midnight (UTC) means you will forfeit your {1} Shards allotment for that day.")]
    public static readonly string tricklePackInfo = "full_screen_trickle_pack_info";

    public override void Init(FullScreenSalePanel fullScreenSalePanel, Sale sale, Purchase purchase)
    {
        base.Init(fullScreenSalePanel, sale, purchase);

        Reward reward = purchase.Reward;

        // Requires the reward to contain at least one alliance cache; only the first one is
        // labelled.
        allianceText.text = GetAllianceCacheLabel(reward.GetCaches()[0]);

        List<Currency> currencies = reward.GetCurrencies();

        // bonusShards is read only when bonusShardText is assigned. Otherwise it keeps its earlier
        // value (0 on a new instance), and that value appears in the info text.
        if (bonusShardText != null)
        {
            for (int i = 0; i < currencies.Count; i++)
            {
                if (currencies[i].Premium)
                {
                    bonusShards = currencies[i].Quantity;
                    bonusShardText.text = string.Format(BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(tricklePackBonusShards), CostUtils.LargeValueFormat(bonusShards));
                    break;
                }
            }
        }

        days = reward.BonusDailyDays;
        // The per-day payout is a separate reward. Its first premium currency is the daily amount,
        // and BonusDailyDays gives how many days it repeats.
        Reward dailyReward = Reward.Create(reward.BonusDailyReward);
        currencies = dailyReward.GetCurrencies();

        if (shardText != null)
        {
            for (int i = 0; i < currencies.Count; i++)
            {
                if (currencies[i].Premium)
                {
                    dailyShards = currencies[i].Quantity;
                    shardText.text = string.Format(BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(tricklePackDailyShards), CostUtils.LargeValueFormat(dailyShards), days);
                    break;
                }
            }
        }

        // The argument order matches the info template: the bonus fills {0}, the daily amount
        // fills {1} and the day count fills {2}. For example, a bonus of 500, a daily amount of
        // 100 and 30 days land in those three slots.
        info.text = string.Format(BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(tricklePackInfo), CostUtils.LargeValueFormat(bonusShards), CostUtils.LargeValueFormat(dailyShards), days);
    }

    /// <summary>
    /// The style is ignored; every trickle sale uses one background.
    /// </summary>
    protected override string GetSpriteBackground(int style)
    {
        return "sale_bg_tricklepack";
    }
}
