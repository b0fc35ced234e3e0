/// <summary>
/// A price: an amount counted in one in-game currency.
/// </summary>
public class ItemCost {

	public InGameCurrency currency;
	public long amount;

	public ItemCost(InGameCurrency currency, long amount){
		this.currency = currency;
		this.amount = amount;
	}
}
