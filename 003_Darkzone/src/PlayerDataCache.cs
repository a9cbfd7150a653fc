/*
 * Caches reward tables and VIP levels taken from the mold named "player", each as a read-only
 * list. Init fills only fields that are still null, so fields already set, including ones a
 * subclass sets, are kept. Every getter that finds its field null runs the full Init, which
 * reloads every field still missing, so any getter works without a prior Init and after Clear. The
 * six init steps each read only their own mold array and field, so their order does not matter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using BelsaNex.ClientUnity.Data;

using MeltaTro.Data;

public class PlayerDataCache : IDataCache {

    /// <summary>
    /// Protected, so subclasses can read these or fill them before Init; an already set field is
    /// never overwritten here.
    /// </summary>
    protected ReadOnlyCollection<Reward> dailyRewards;
    protected ReadOnlyCollection<RewardBracket> periodRewards;
    protected ReadOnlyCollection<RewardBracket> epicPeriodRewards;
    protected ReadOnlyCollection<RandomReward> spinRewards;
    protected ReadOnlyCollection<RandomReward> highSpinRewards;
    protected ReadOnlyCollection<VipLevel> vipLevels;

    public PlayerDataCache() {
    }

    /// <summary>
    /// Looks up the "player" mold and hands it to the overload below.
    /// </summary>
    public void Init() {
        MoldManager moldManager = MoldManager.Get();
        PlayerMold playerMold = moldManager.GetMold<PlayerMold>("player");
        Init(playerMold);
    }

    /// <summary>
    /// Can also be called with a mold supplied directly; fields that are already set are left
    /// untouched.
    /// </summary>
    public void Init(PlayerMold playerMold) {
        InitDailyRewards(playerMold);
        InitPeriodRewards(playerMold);
        InitEpicPeriodRewards(playerMold);
        InitSpinRewards(playerMold);
        InitHighSpinRewards(playerMold);
        InitVipLevels(playerMold);
    }

    /// <summary>
    /// Nulls every field so the next getter call reloads from the mold.
    /// </summary>
    public void Clear() {
        dailyRewards = null;
        periodRewards = null;
        epicPeriodRewards = null;
        spinRewards = null;
        highSpinRewards = null;
        vipLevels = null;
    }

    private void InitVipLevels(PlayerMold playerMold) {
        // An existing value wins, which makes repeated Init calls cheap and harmless.
        if (vipLevels != null) {
            return;
        }

        // The capacity comes from GetSafeArrayDimension on the mold array; the copy then fills the
        // list as VipLevel values.
        var values = new List<VipLevel>(playerMold.vip_levels.GetSafeArrayDimension(0));
        GameData.CopyArrayToList<VipLevelMold, VipLevel>(playerMold.vip_levels, values);
        // Stored read-only so callers cannot change the cached list.
        vipLevels = values.AsReadOnly();
    }

    private void InitDailyRewards(PlayerMold playerMold) {
        if (dailyRewards != null) {
            return;
        }

        var values = new List<Reward>(playerMold.daily_rewards.GetSafeArrayDimension(0));
        GameData.CopyArrayToList<RewardMold, Reward>(playerMold.daily_rewards, values);
        dailyRewards = values.AsReadOnly();
    }

    private void InitEpicPeriodRewards(PlayerMold playerMold) {
        if (epicPeriodRewards != null) {
            return;
        }

        var values = new List<RewardBracket>(playerMold.epic_period_rewards.GetSafeArrayDimension(0));
        GameData.CopyArrayToList<RewardBracketMold, RewardBracket>(playerMold.epic_period_rewards, values);
        epicPeriodRewards = values.AsReadOnly();
    }

    private void InitPeriodRewards(PlayerMold playerMold) {
        if (periodRewards != null) {
            return;
        }

        var values = new List<RewardBracket>(playerMold.period_rewards.GetSafeArrayDimension(0));
        GameData.CopyArrayToList<RewardBracketMold, RewardBracket>(playerMold.period_rewards, values);
        periodRewards = values.AsReadOnly();
    }

    private void InitHighSpinRewards(PlayerMold playerMold) {
        if (highSpinRewards != null) {
            return;
        }

        var values = new List<RandomReward>(playerMold.high_spin_rewards.GetSafeArrayDimension(0));
        GameData.CopyArrayToList<RandomRewardMold, RandomReward>(playerMold.high_spin_rewards, values);
        highSpinRewards = values.AsReadOnly();
    }

    private void InitSpinRewards(PlayerMold playerMold) {
        if (spinRewards != null) {
            return;
        }

        var values = new List<RandomReward>(playerMold.spin_rewards.GetSafeArrayDimension(0));
        GameData.CopyArrayToList<RandomRewardMold, RandomReward>(playerMold.spin_rewards, values);
        spinRewards = values.AsReadOnly();
    }

    /// <summary>
    /// Lazy: a null field triggers a full Init before returning.
    /// </summary>
    public ReadOnlyCollection<VipLevel> GetVipLevels() {
        if (vipLevels == null) {
            Init();
        }
        return vipLevels;
    }

    public ReadOnlyCollection<Reward> GetDailyRewards() {
        if (dailyRewards == null) {
            Init();
        }
        return dailyRewards;
    }

    public ReadOnlyCollection<RewardBracket> GetPeriodRewards() {
        if (periodRewards == null) {
            Init();
        }
        return periodRewards;
    }

    public ReadOnlyCollection<RewardBracket> GetEpicPeriodRewards() {
        if (epicPeriodRewards == null) {
            Init();
        }
        return epicPeriodRewards;
    }

    public ReadOnlyCollection<RandomReward> GetSpinRewards() {
        if (spinRewards == null) {
            Init();
        }
        return spinRewards;
    }

    public ReadOnlyCollection<RandomReward> GetHighSpinRewards() {
        if (highSpinRewards == null) {
            Init();
        }
        return highSpinRewards;
    }
}
