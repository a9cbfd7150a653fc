using MeltaTro.Data;

/// <summary>
/// Pairs a sale with its purchase so both can be sorted together.
/// </summary>
public class SaleSortContainer {
	public Sale sale;
	public Purchase purchase;

	public SaleSortContainer(Sale sale, Purchase purchase) {
		this.sale = sale;
		this.purchase = purchase;
	}
}
