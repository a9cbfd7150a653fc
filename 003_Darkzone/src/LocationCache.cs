/*
 * Location cache that, besides the base game-instance caching, turns each location mold's hero,
 * random and annihilate reward arrays into read-only lists keyed by location subtype. Init must
 * run before the three getters, which only read the dictionaries filled there. A location with no
 * array of a kind still gets an empty list. An unknown subtype, or any lookup before Init, yields
 * null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using BelsaNex.ClientUnity.Data;

using MeltaTro.Data;

public class LocationCache : GameInstanceCache<Location, LocationMold> {

    /// <summary>
    /// The three maps share keys: Init writes all three for each location subtype it sees.
    /// </summary>
    private readonly Dictionary<string, ReadOnlyCollection<RandomReward>> heroRewardMap;
    private readonly Dictionary<string, ReadOnlyCollection<RandomReward>> randomRewardMap;
    private readonly Dictionary<string, ReadOnlyCollection<RandomReward>> annihilateRewardMap;

    public LocationCache() {
        heroRewardMap = new Dictionary<string, ReadOnlyCollection<RandomReward>>();
        randomRewardMap = new Dictionary<string, ReadOnlyCollection<RandomReward>>();
        annihilateRewardMap = new Dictionary<string, ReadOnlyCollection<RandomReward>>();
    }

    public override void Init() {
        base.Init();

        // A null mold list leaves all three maps empty after base initialisation.
        List<LocationMold> locationMolds = MoldManager.Get().GetMolds<LocationMold>();
        if (locationMolds == null) {
            return;
        }

        for (int i = 0; i < locationMolds.Count; i++) {
            LocationMold locationMold = locationMolds[i];
            List<RandomReward> heroRewards = ConvertRandomRewards(locationMold.hero_rewards);
            // Assignment by indexer means a later mold with the same subtype replaces the earlier
            // entry instead of throwing.
            heroRewardMap[locationMold.subtype] = heroRewards.AsReadOnly();
            List<RandomReward> randomRewards = ConvertRandomRewards(locationMold.random_rewards);
            randomRewardMap[locationMold.subtype] = randomRewards.AsReadOnly();
            List<RandomReward> annihilateRewards = ConvertRandomRewards(locationMold.annihilate_rewards);
            annihilateRewardMap[locationMold.subtype] = annihilateRewards.AsReadOnly();
        }
    }

    /// <summary>
    /// Null input gives an empty list rather than null, so every known subtype maps to a usable
    /// collection.
    /// </summary>
    private List<RandomReward> ConvertRandomRewards(RandomRewardMold[] rewardMolds) {
        if (rewardMolds == null) {
            return new List<RandomReward>();
        }

        List<RandomReward> results = new List<RandomReward>(rewardMolds.Length);
        for (int i = 0; i < rewardMolds.Length; i++) {
            // Each mold is turned into a RandomReward through an explicit cast.
            results.Add((RandomReward)rewardMolds[i]);
        }
        return results;
    }

    /// <summary>
    /// Null for an unknown subtype; an empty collection for a known one without rewards.
    /// </summary>
    public ReadOnlyCollection<RandomReward> GetHeroRewardList(string locationSubtype) {
        ReadOnlyCollection<RandomReward> result = null;
        heroRewardMap.TryGetValue(locationSubtype, out result);

        return result;
    }

    public ReadOnlyCollection<RandomReward> GetRandomRewardList(string locationSubtype) {
        ReadOnlyCollection<RandomReward> result = null;
        randomRewardMap.TryGetValue(locationSubtype, out result);

        return result;
    }

    public ReadOnlyCollection<RandomReward> GetAnnihilateRewardList(string locationSubtype) {
        ReadOnlyCollection<RandomReward> result = null;
        annihilateRewardMap.TryGetValue(locationSubtype, out result);

        return result;
    }
}
