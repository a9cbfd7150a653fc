using System.Collections.Generic;
using System.Linq;

using MeltaTro.Data;

/// <summary>
/// Used to manage short term local changes from player actions in the world map
/// This mean't to be backup when the client refreshes the map after an action, and the data received does not contain the new changes.
/// 
/// The transaction handler should take priority of the received data and apply the temporary change, it should then be dismissed once
/// the received grid does contain the change (we can read this from the realm data to see if we are waiting for any action."
/// </summary>
public class WorldMapTransactionHandler {

	private List<WorldMapTransaction> transactions;

	public WorldMapTransactionHandler() {
		transactions = new List<WorldMapTransaction>();
	}

	/// <summary>
	/// Every stored transaction is reapplied to each received grid. Transactions stay in the list
	/// until RemoveTransaction or ClearTransactions removes them.
	/// </summary>
	public void HandleGridDataReceived(RealmGridData gridData) {

		foreach (WorldMapTransaction transaction in transactions) {

			// Check if the grid has been specified
			if (transaction.gridX != -1 && transaction.gridY != -1) {
				// Check if request grid = received data grid
				// Early out, we do not have data to delete from
				if (transaction.gridX != gridData.x && transaction.gridY != gridData.y) {
					continue;
				}
			}

			if (transaction.transactionType == WorldMapTransactionType.DeleteCity) {
				// A null result means the city was not in this grid. The transaction is kept
				// either way.
				City data = gridData.RemoveCityById(transaction.uniqueId);

				// If the data was removed, we know the transaction has taken place
				// And we no longer have the data, so we should assume the data has been removed in the update game data request from the server.
				if (data != null) {
					LogUtils.LogWarning("Transaction deleted city: " + transaction.uniqueId);
				}
			} else if (transaction.transactionType == WorldMapTransactionType.DeleteLocation) {
				// Same rule as for cities: a null result leaves the transaction in place.
				Location data = gridData.RemoveLocationById(transaction.uniqueId);

				if (data != null) {
					LogUtils.LogWarning("Transaction deleted location: " + transaction.uniqueId);
				}
			}
		}
	}

	public void AddTransaction(WorldMapTransaction transaction) {
		transactions.Add(transaction);
	}

	public void RemoveTransaction(WorldMapTransaction transaction) {
		transactions.Remove(transaction);
	}

	public void ClearTransactions() {
		transactions.Clear();
	}
}
