using UnityEngine;
using CyraRex;

/// <summary>
/// The ticket store for the daily wheel: shows the ticket packs and sells them through the
/// device's store.
/// </summary>
public class TicketStoreController : MonoBehaviour
{
	// Access to singleton instance.
	// ==========================================================================================
	private static TicketStoreController _instance;
	public static TicketStoreController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<TicketStoreController>();
			return _instance;
		}
	}

	public GameObject container;
	public TicketPack[] ticketPacks;

	public static void display()
	{
		foreach (TicketPack pack in instance.ticketPacks)
		{
			TicketPackData data = ApplicationController.instance.storeData.getTicketPackWithID(pack.id);
			pack.countLabel.text = data.ticket.ToString();
			pack.priceLabel.text = data.price;
		}
		instance.container.SetActive(true);
	}

	public void buttonCloseClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		container.SetActive(false);
	}

	/// <summary>
	/// The tickets are added only when the store reports the purchase complete.
	/// </summary>
	public void buttonBuyClicked(string id)
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		TicketPackData data = ApplicationController.instance.storeData.getTicketPackWithID(id);
		IAB.purchaseProduct(id, IAB.CONSUMABLE_PAYLOAD, delegate(bool success, string message)
		{
			if (success)
			{
				DataController.instance.tickets += data.ticket;
				MenuSoundController.instance.playFromPool(AudioType.UI_PURCHASE);
			}
		});
	}
}
