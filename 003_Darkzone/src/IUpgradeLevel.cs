/*
 * Upgrade level: an ILevel plus upgrade costs, requirements, time cost and type.
 */
using System.Collections.Generic;
using MeltaTro.Data;

public interface IUpgradeLevel : ILevel
{
    List<Cost> GetUpgradeCosts();
    List<Requirement> GetUpgradeRequirements();
    int GetUpgradeTimeCost();
    UpgradeType GetUpgradeType();
}
