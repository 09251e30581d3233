/*
 * Plain holder for a store product's name, sku, price and currency code.
 */
using UnityEngine;

public class StoreItem
{
	public string name;
	public string sku;
	public double price;
	public string currencyCode;
}
