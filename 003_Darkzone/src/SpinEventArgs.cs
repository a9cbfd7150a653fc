/*
 * Immutable payload for a spin result: whether it was a high-roller spin, the Reward and its
 * quantity, all set once by the constructor.
 */
using System;
using MeltaTro.Data;

public class SpinEventArgs : EventArgs
{
    private readonly bool isHighRoller;
    private readonly Reward reward;
    private readonly int quantity;

    public SpinEventArgs(bool isHighRoller, Reward reward, int quantity) : base () {
        this.isHighRoller = isHighRoller;
        this.reward = reward;
        this.quantity = quantity;
    }
    public bool IsHighRoller { get { return isHighRoller; } }
    public Reward Reward { get { return reward; } }
    public int Quantity { get { return quantity; } }
    
}
