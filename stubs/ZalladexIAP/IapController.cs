// Stand-in for the maker's billing SDK (ZalladexIAP): no store here, so no price is known and no purchase ever completes.
namespace ZalladexIAP
{
	public class IapController
	{
		public static IapController instance { get; } = new IapController();

		public string getPriceString(string sku) { return string.Empty; }

		public void buy(string sku) { }
	}
}
