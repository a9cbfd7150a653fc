/// <summary>
/// Pairs a reward quantity with its subtype string.
/// </summary>
public class HeroExecuteReward
{
    public long quantity;
    public string subtype;

    public HeroExecuteReward(long quantity, string subtype)
    {
        this.quantity = quantity;
        this.subtype = subtype;
    }
}
