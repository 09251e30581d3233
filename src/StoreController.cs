using UnityEngine;
using CyraRex;

/// <summary>
/// The coin store: shows the coin packs with their live prices, and sells them through the
/// device's store.
/// </summary>
public class StoreController : MonoBehaviour
{
	// Access to singleton instance.
	// ==========================================================================================
	private static StoreController _instance;
	public static StoreController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<StoreController>();
			return _instance;
		}
	}

	public GameObject container;
	public CoinPack[] coinPacks;

	public void display()
	{
		foreach (CoinPack pack in coinPacks)
		{
			CoinPackData data = ApplicationController.instance.storeData.getCoinPackWithID(pack.sku);
			pack.coinsLabel.text = data.coins.ToString("N0");
			pack.priceLabel.text = data.price;
			pack.adFreeGO.SetActive(data.adFree);
			pack.discountGO.SetActive(data.discount > 0);
			pack.discountLabel.text = "%" + data.discount;
		}
		container.SetActive(true);
		CyraRex.Analytics.LogScreen("Store");
	}

	public void hide()
	{
		container.SetActive(false);
	}

	public void buttonCloseClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		hide();
	}

	/// <summary>
	/// The coins are added only when the store reports the purchase complete.
	/// </summary>
	public void buttonBuyClicked(string sku)
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		CoinPackData data = ApplicationController.instance.storeData.getCoinPackWithID(sku);
		IAB.purchaseProduct(sku, IAB.CONSUMABLE_PAYLOAD, delegate(bool success, string message)
		{
			if (success)
			{
				DataController.instance.addCoins(data.coins, DataController.CoinTransactionType.STOREPURCHASE);
				MenuSoundController.instance.playFromPool(AudioType.UI_PURCHASE);
			}
		});
	}
}
