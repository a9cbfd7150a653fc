/*
 * Upgradeable object: a nameable ILevelable with an upgrade timer, remaining time and type, and
 * reward granting per IUpgradeLevel.
 */
using BelsaNex.ClientUnity.Data.Interfaces;

public interface IUpgradeable : ILevelable, INameable
{
    bool IsUpgrading();
    long GetUpgradeTimeRemaining();
    UpgradeTimer GetUpgradeTimer();
    void SetUpgradeTimer(UpgradeTimer timer);
    UpgradeType GetUpgradeType();
    void GrantReward(IUpgradeLevel upgradeLevel);
}
