/*
 * One level's power gain, reward and stat list.
 */
using System.Collections.Generic;
using MeltaTro.Data;

public interface ILevel
{
    long GetPowerGain();
    Reward GetLevelReward();
	List<Stat> GetStats();
}
