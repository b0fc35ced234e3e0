/// <summary>
/// The five currencies, in the same order as the names in CheckinTab.currencyString.
/// </summary>
public enum InGameCurrency { coin, credit, gem, tickC, tickG }
