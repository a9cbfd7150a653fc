/*
 * Event arguments carrying one HeroExecuteReward, set in the constructor and read back through
 * GetReward.
 */
using System;

public class ExecuteEventArgs : EventArgs
{
    HeroExecuteReward reward;

    public ExecuteEventArgs(HeroExecuteReward reward)
    {
        this.reward = reward;
    }

    public HeroExecuteReward GetReward()
    {
        return reward;
    }
}
