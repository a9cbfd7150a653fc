/*
 * Builds a reward summary screen for one finished challenge and grants that reward when the screen
 * closes. InitChallengeRewardPanel fills in the header, leaderboard position and tier badge. It
 * shows the optional leaderboard currency and unit bonuses, spawns one entry per reward currency,
 * item and cache, and gathers everything shown into challengeFullReward. OnDisable hands that
 * reward to the current player's controller, removes the spawned entries and re-shows any sections
 * Init hid, so Init has to run before the panel is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeRewardPanel : WindowPanel
{
    public Text eventRewardHeaderText;
    public Text positionText;
    public Text positionValue;

    public GameObject PositionContainer;

    public Image positionSprite;
    public Image rankSprite;

    public GameObject leaderboardRankBonusComponent;
    public Image leaderboardRankCurrencyImage;
    public Text leaderboardRankCurrencyValue;

    public GameObject leaderboardUnitRankBonusComponent;
    public Image leaderboardUnitRankCurrencyImage;
    public Text leaderboardUnitRankCurrencyValue;

    public RectTransform rewardPanel;
    public GameObject rewardItemComponent;

    /// <summary>
    /// Rebuilt on each InitChallengeRewardPanel call from the same data the panel displays, then
    /// granted in OnDisable.
    /// </summary>
    private RewardMold challengeFullReward;
    public GameObject scrollingPanel;
    /// <summary>
    /// Entries spawned under rewardPanel by Init; OnDisable passes this list to
    /// UnityUtils.ClearGameObjectList when the panel closes.
    /// </summary>
    private List<GameObject> spawnedRewardPrefabs = new List<GameObject>();

    /// <summary>
    /// Localization key for the rank label when the tier index is beyond the five named tiers.
    /// </summary>
    [BelsaNex.ClientUnity.Localization.Translate.Translate("No", false)]
    private static readonly string noText = "no_text";

    /// <summary>
    /// Only unitList is optional; challenge, challengeContrib and every display field are used
    /// without checks, while a null reward list or null leaderboardCurrency just skips its section.
    /// </summary>
    public void InitChallengeRewardPanel(Challenge challenge, ChallengeContrib challengeContrib, List<Currency> rewardCurrencies,
        List<Item> rewardItems, List<Cache> rewardCaches, Currency leaderboardCurrency, List<Unit> unitList = null)
    {
        challengeFullReward = new RewardMold();
        List<CurrencyMold>  challengeCurrencyList = new List<CurrencyMold>();
        List<ItemMold>      challengeItemList     = new List<ItemMold>();
        List<CacheMold>     challengeCacheList    = new List<CacheMold>();
        List<UnitMold>      challengeUnitList     = new List<UnitMold>();

        eventRewardHeaderText.text = LanguageContext.GetServerLanguageEntry(challenge.Name);

        // The number is written even when the position is outside the top 100 and its container is
        // hidden below.
        positionValue.text = CostUtils.LargeValueFormat(challengeContrib.Position);

        // The position picks the badge colour by band: 1, 2–10, 11–25, 26–50 and 51–100. Anything
        // else, including 0 or a negative value, hides the whole position container, and OnDisable
        // turns it back on.
        if (challengeContrib.Position == 1)
        {
            positionSprite.color = TextUtils.Rank1Color;
        }
        else if (challengeContrib.Position >= 2 && challengeContrib.Position <= 10)
        {
            positionSprite.color = TextUtils.Rank210Color;
        }
        else if (challengeContrib.Position >= 11 && challengeContrib.Position <= 25)
        {
            positionSprite.color = TextUtils.Rank1125Color;
        }
        else if (challengeContrib.Position >= 26 && challengeContrib.Position <= 50)
        {
            positionSprite.color = TextUtils.Rank2650Color;
        }
        else if (challengeContrib.Position >= 51 && challengeContrib.Position <= 100)
        {
            positionSprite.color = TextUtils.Rank51100Color;
        }
        else
        {
            PositionContainer.SetActive(false);
        }

        // The bracket, and so its tier thresholds, depends on the core level recorded in the
        // contribution.
        ChallengeBracket bracket = challenge.GetChallengeBracket(challengeContrib.CoreLevel);

        int totalAwards = bracket.tiers.Count;
        int awardIndex  = 0;

        // Keeps the last tier in list order whose PointsRequired the player's points reach, and
        // stays 0 if none is reached. For example, with thresholds 0, 100 and 500 and 250 points,
        // i = 1 wins.
        for (int i = 0; i < totalAwards; ++i)
        {
            if (challengeContrib.PositionPoints >= bracket.tiers[i].PointsRequired)
            {
                awardIndex = i;
            }
        }

        // A three-tier bracket is shifted up one so that its tiers map onto Bronze, Silver and
        // Gold. In the example, 1 becomes 2 and the label reads Silver. Brackets of other sizes
        // keep index 0 as Recruit.
        if (totalAwards == 3)
        {
            awardIndex++;
        }

        rankSprite.sprite = ResourceManager.GetEventSpriteResource(awardIndex);

        string challengeRankValue = null;

        // Indexes 0 to 4 name Recruit through Platinum. A higher index, which is possible with
        // brackets of six or more tiers, falls back to the localized noText entry.
        if (awardIndex == 0)
        {
            challengeRankValue = ChallengeDescriptions.Instance.GetRewardType(ChallengeDescriptions.RewardTiers.RecruitAchieved);
        }
        else if (awardIndex == 1)
        {
            challengeRankValue = ChallengeDescriptions.Instance.GetRewardType(ChallengeDescriptions.RewardTiers.BronzeAchieved);
        }
        else if (awardIndex == 2)
        {
            challengeRankValue = ChallengeDescriptions.Instance.GetRewardType(ChallengeDescriptions.RewardTiers.SilverAchieved);
        }
        else if (awardIndex == 3)
        {
            challengeRankValue = ChallengeDescriptions.Instance.GetRewardType(ChallengeDescriptions.RewardTiers.GoldAchieved);
        }
        else if (awardIndex == 4)
        {
            challengeRankValue = ChallengeDescriptions.Instance.GetRewardType(ChallengeDescriptions.RewardTiers.PlatinumAchieved);
        }
        else
        {
            challengeRankValue = LanguageContext.GetScriptLanguageEntry(noText);
        }

        positionText.text = challengeRankValue;

        // A null leaderboardCurrency hides its bonus row. Otherwise the currency is shown and
        // becomes the first granted currency, ahead of rewardCurrencies.
        if (leaderboardCurrency == null)
        {
            leaderboardRankBonusComponent.SetActive(false);
        }
        else
        {
            string spriteName = EnumUtils.GetCurrencySpriteName(leaderboardCurrency.Subtype);
            leaderboardRankCurrencyImage.sprite = ResourceManager.GetCurrencySpriteResource(spriteName);
            leaderboardRankCurrencyValue.text   = CostUtils.LargeValueFormat(leaderboardCurrency.Quantity);

            CurrencyMold leaderboardCurrencyMold = MakeCurrencyMold(leaderboardCurrency.Subtype, leaderboardCurrency.Name, leaderboardCurrency.Quantity);
            challengeCurrencyList.Add(leaderboardCurrencyMold);
        }

        // Only the first unit is shown and granted, and any later entries are ignored.
        if (unitList == null || unitList.Count == 0)
        {
            leaderboardUnitRankBonusComponent.SetActive(false);
        }
        else
        {
            leaderboardUnitRankCurrencyImage.sprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unitList[0].Subtype));
            leaderboardUnitRankCurrencyValue.text = CostUtils.LargeValueFormat(unitList[0].Quantity);

            UnitMold unit = MakeUnitMold(unitList[0].Subtype, unitList[0].Quantity);
            challengeUnitList.Add(unit);
        }

        // Each currency, item and cache gets its own entry built from rewardItemComponent and a
        // matching mold, so the screen and the grant list the same rewards in the same order.
        if (rewardCurrencies != null)
        {
            for (int i = 0; i < rewardCurrencies.Count; i++)
            {
                GameObject rewardPrefab    = UnityUtils.InstantiateFromPrefab(rewardItemComponent, rewardPanel);
                ComponentPanelEventReward  rewardedPrefabComponent = rewardPrefab.GetComponent<ComponentPanelEventReward>();
                rewardedPrefabComponent.SetChallengeRewardComponentPanel(rewardCurrencies[i]);

                spawnedRewardPrefabs.Add(rewardPrefab);

                CurrencyMold rewardedCurrency = MakeCurrencyMold(rewardCurrencies[i].Subtype, rewardCurrencies[i].Name, rewardCurrencies[i].Quantity);

                challengeCurrencyList.Add(rewardedCurrency);
            }
        }

        if (rewardItems != null)
        {

            for (int i = 0; i < rewardItems.Count; i++)
            {
                GameObject rewardPrefab = UnityUtils.InstantiateFromPrefab(rewardItemComponent, rewardPanel);
                ComponentPanelEventReward rewardedPrefabComponent = rewardPrefab.GetComponent<ComponentPanelEventReward>();
                rewardedPrefabComponent.SetChallengeRewardComponentPanel(rewardItems[i]);
                spawnedRewardPrefabs.Add(rewardPrefab);

                ItemMold rewardedItem = MakeItemMold(rewardItems[i].Subtype, rewardItems[i].Quantity);

                challengeItemList.Add(rewardedItem);
            }
        }

        if (rewardCaches != null)
        {

            for (int i = 0; i < rewardCaches.Count; i++)
            {
                GameObject rewardPrefab = UnityUtils.InstantiateFromPrefab(rewardItemComponent, rewardPanel);
                ComponentPanelEventReward rewardedPrefabComponent = rewardPrefab.GetComponent<ComponentPanelEventReward>();
                rewardedPrefabComponent.SetChallengeRewardComponentPanel(rewardCaches[i]);
                spawnedRewardPrefabs.Add(rewardPrefab);

                CacheMold rewardedCahce = MakeCacheMold(rewardCaches[i].Subtype, rewardCaches[i].Quantity);

                challengeCacheList.Add(rewardedCahce);
            }
        }

        if (challengeCurrencyList != null)
        {
            challengeFullReward.currencies = challengeCurrencyList.ToArray(); 
        }

        if (challengeItemList != null)
        {
            challengeFullReward.items = challengeItemList.ToArray(); 
        }

        if (challengeCacheList != null)
        {
            challengeFullReward.caches = challengeCacheList.ToArray();
        }

        if (challengeUnitList != null)
        {
            challengeFullReward.units = challengeUnitList.ToArray();
        }
    }

    /// <summary>
    /// Waits for the end of the frame, then sets normalizedPosition to (1, 1), which is the
    /// top-right end of a Unity ScrollRect, so the view starts at that end every time the panel is
    /// enabled.
    /// </summary>
    IEnumerator SnapScrollRect()
    {
        yield return UnityUtils.WaitEndOfFrame;

        if (scrollingPanel != null)
        {
            scrollingPanel.gameObject.GetComponent<ScrollRect>().normalizedPosition = Vector2.one;
        }
    }

    public void OnEnable()
    {
        StartCoroutine(SnapScrollRect());
    }

    /// <summary>
    /// Resets the three sections Init may hide so that the next Init starts from a fully visible
    /// layout. It then grants the gathered reward and removes the spawned entries.
    /// </summary>
    public void OnDisable()
    {
        PositionContainer.gameObject.SetActive(true);
        leaderboardRankBonusComponent.SetActive(true);
        leaderboardUnitRankBonusComponent.SetActive(true);

        Player player = Player.GetCurrentPlayer();

        if (player != null)
        {
            // With no current player the grant is skipped, and the next Init replaces
            // challengeFullReward.
            player.Controller.GrantReward((Reward)challengeFullReward, RewardSource.ChallengePosition);
        }

        UnityUtils.ClearGameObjectList(spawnedRewardPrefabs);

        UIController.GetUIController();
    }

    /// <summary>
    /// Only navigates back; the reward itself is granted in OnDisable.
    /// </summary>
    public void CollectRewardsButton()
    {
        ActivityManager.Back();
    }

    /// <summary>
    /// These helpers copy plain fields into new molds. Only currency molds carry a name, item and
    /// cache quantities are ints, and currency and unit quantities are longs.
    /// </summary>
    private CurrencyMold MakeCurrencyMold(string currencySubtype, string name, long quantity)
    {
        CurrencyMold rewardedCurrency = new CurrencyMold();
        rewardedCurrency.subtype      = currencySubtype;
        rewardedCurrency.quantity     = quantity;
        rewardedCurrency.name         = name;
        return rewardedCurrency;
    }

    private UnitMold MakeUnitMold(string subtype, long quantity)
    {
        UnitMold rewardedUnit = new UnitMold();
        rewardedUnit.subtype  = subtype;
        rewardedUnit.quantity = quantity;
        return rewardedUnit;
    }

    private ItemMold MakeItemMold(string subtype, int quantity)
    {
        ItemMold rewardedItem = new ItemMold();
        rewardedItem.subtype  = subtype;
        rewardedItem.quantity = quantity;
        return rewardedItem;
    }

    private CacheMold MakeCacheMold(string subtype, int quantity)
    {
        CacheMold rewardedCache = new CacheMold();
        rewardedCache.subtype = subtype;
        rewardedCache.quantity = quantity;
        return rewardedCache;
    }

    public override bool BlockInput()
    {
        return true;
    }
}
