/*
 * Holds one store product's details: sku, title, description, price text, currency symbol and
 * code, and numeric price. Setters are private, so values change only through the constructor or
 * SetData; the parameterless constructor leaves them null and zero until SetData runs.
 */
namespace zaltanix.inapp
{
	public class NativeInApp
	{
		public string sku { get; private set; }
		public string title { get; private set; }
		public string description { get; private set; }
		public string price { get; private set; }
		public string currencySymbol { get; private set; }
		public string currencyCode { get; private set; }
		public float priceValue { get; private set; }

		public NativeInApp() {}

		public NativeInApp( string newId, string newTitle, string newDescription, string newPrice, string newCurrencySimbol, 
			string newCurrencyCode, float newPriceValue )
		{
			SetData( newId, newTitle, newDescription, newPrice,
				newCurrencySimbol, newCurrencyCode, newPriceValue );
		}
		
		public void SetData( string newId, string newTitle, string newDescription, string newPrice, string newCurrencySimbol, 
			string newCurrencyCode, float newPriceValue )
		{
			sku = newId;
			title = newTitle;
			description = newDescription;
			price = newPrice;
			currencySymbol = newCurrencySimbol;
			currencyCode = newCurrencyCode;
			priceValue = newPriceValue;
		}
	}
}
