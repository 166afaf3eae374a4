using System.Collections.Generic;

public static class CurrencyTable
{
	private static readonly Dictionary<string, string> symbols = new Dictionary<string, string>
	{
		{ "USD", "$" },
		{ "EUR", "€" },
		{ "GBP", "£" },
		{ "CNY", "¥" },
		{ "JPY", "¥" },
		{ "KRW", "₩" }
	};

	/// <summary>
	/// The symbol of an ISO currency code, e.g. "$" for "USD"; an unknown code is returned as it is.
	/// </summary>
	public static string GetSymbolStringforCurrency(string currency)
	{
		string symbol;
		if (symbols.TryGetValue(currency, out symbol))
		{
			return symbol;
		}
		return currency;
	}
}
