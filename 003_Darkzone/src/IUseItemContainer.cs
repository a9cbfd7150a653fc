/// <summary>
/// Provides an interface for un-hardcoding to use item panel
/// </summary>
public interface IUseItemContainer {
    /// <summary>
    /// Takes an item subtype string.
    /// </summary>
    void UpdateItemComponent(string itemSubtype);
}
