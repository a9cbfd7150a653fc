/// <summary>
/// A transaction used by the client to temporarily remove a deleted object from a map
/// </summary>
public class WorldMapTransaction {
	public readonly WorldMapTransactionType transactionType;
	public readonly long uniqueId; // Created by request data

	/// <summary>
	/// Grid -1,-1 means the transaction is checked against every received grid.
	/// </summary>
	public WorldMapTransaction(WorldMapTransactionType transactionType, long uniqueId) : this(transactionType, uniqueId, -1, -1) {
		// NOP
	}

	/// <summary>
	/// Specifies the space to look for the data to delete in, helps over iterating a space that is not relevant.
	/// Order of seek should help keep the order legacy alpha 1 client transactions are performed in
	/// </summary>
	public readonly int gridX = -1, gridY = -1;

	public WorldMapTransaction(WorldMapTransactionType transactionType, long uniqueId, int gridX, int gridY) {
		this.transactionType = transactionType;
		this.uniqueId = uniqueId;
		this.gridX = gridX;
		this.gridY = gridY;
	}
}
