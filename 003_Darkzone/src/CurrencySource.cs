/// <summary>
/// Currency sources: Default is 0, then Collect, Reward and Item.
/// </summary>
public enum CurrencySource {
    Default,
    Collect,
    Reward,
    Item
}
