/*
 * Serializable record of one coin pack's sku, coins, discount, price and display flags.
 */
using System;

[Serializable]
public class CoinPackData  {

	public string sku;
	public int coins;
	public int discount;
	public string price;
	public bool adFree;
	public bool advantage;
	public bool popular;
}
