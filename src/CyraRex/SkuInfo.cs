/*
 * Store details for one product: display text, formatted price, currency code and a long price
 * amount.
 */
using UnityEngine;


namespace CyraRex
{
	public class SkuInfo
	{
		public string title;
		public string price;
		public string type;
		public string description;
		public string productId;
		public string priceCurrencyCode;
		public long priceAmountMicros;

	}
}
