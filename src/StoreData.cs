/*
 * Serializable catalog of coin and ticket packs. Each lookup returns the matching pack with its
 * price replaced by the one DataController reports, or null when no pack matches.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StoreData
{
	public List<CoinPackData> coinPacks;
	public List<TicketPackData> ticketPacks;

	public StoreData(){ }

	public CoinPackData getCoinPackWithID(string id){
		CoinPackData returnPack = null;

		// Coin packs are matched on sku, while ticket packs are matched on id.
		if(coinPacks.Exists(i=>i.sku == id))
		{
			returnPack = coinPacks.Find(i=>i.sku == id);
			// The price is only overwritten when DataController has a non-null price, so otherwise
			// the catalog's own price stays.
			if(DataController.instance.getPriceOf (returnPack.sku) != null){
				returnPack.price = DataController.instance.getPriceOf (returnPack.sku);
			}
		}
		return returnPack;
	}

	public TicketPackData getTicketPackWithID(string id){
		TicketPackData returnPack = null;
		
		if(ticketPacks.Exists(i=>i.id == id))
		{
			returnPack = ticketPacks.Find(i=>i.id == id);
			if(DataController.instance.getPriceOf (returnPack.id) != null){
				returnPack.price = DataController.instance.getPriceOf (returnPack.id);
			}
		}
		return returnPack;
	}
}
