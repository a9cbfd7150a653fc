/// <summary>
/// One block of the territory grid, tracked so that only changed blocks are redrawn.
/// </summary>
public class TerritoryGrid
{
    /// <summary>
    ///     X position in the grid.
    /// </summary>
    public readonly int x;	

    /// <summary>
    ///     Y position in the grid.
    /// </summary>
    public readonly int y;	

    /// <summary>
    ///     Does the grid need redrawn due to a data update since last draw?
    /// </summary>
    private bool dirty;

    /// <summary>
    ///     Constructor.
    /// </summary>
    /// <param name="x">The grid's x position in the grid set.</param>
    /// <param name="y">The grid's y position in the grid set.</param>
    public TerritoryGrid(int x, int y)
    {
        this.x = x;
        this.y = y;
        // Starts dirty so every new block gets drawn once.
        dirty = true;
    }

    /// <summary>
    ///     Does the grid need updated?
    /// </summary>
    /// <returns>True if the grid needs updated.</returns>
    public bool IsDirty()
    {
        return dirty;
    }

    /// <summary>
    ///     Sets the dirty bit to mark the grid as needing update.
    /// </summary>
    /// <param name="dirty">True to mark the grid as dirty and needing updated.</param>
    public void SetDirty(bool dirty)
    {
        this.dirty = dirty;
    }
}
