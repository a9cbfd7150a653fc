/*
 * Pairs an objective, its reward and an event kind, and all three can be set publicly.
 */
using MeltaTro.Data;
using System;

public class ObjectiveEventArgs : EventArgs
{
    public enum ObjectiveEventType
    {
        Complete,
        Collect,
        /// <summary>
        /// Update has the same value as Complete, so the two cannot be told apart at run time, and
        /// a switch cannot list both as cases.
        /// </summary>
        Update = Complete
    }

    public ObjectiveEventArgs(Objective objective, Reward reward, ObjectiveEventType eventType)
    {
        this.Objective = objective;
        this.EventType = eventType;
        this.Reward = reward;
    }

    public Objective Objective
    {
        get; set;
    }

    public Reward Reward
    {
        get; set;
    }

    public ObjectiveEventType EventType
    {
        get; set;
    }
}
