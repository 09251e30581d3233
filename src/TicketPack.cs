/*
 * Two serializable shapes for ticket packs: store data (id, ticket count, price text, ad-free
 * flag) and the matching UI objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TicketPackData
{
	public String id;
	public int ticket;
	public string price;
	public bool adFree;
}

[Serializable]
public class TicketPack
{
	public String id;
	public GameObject container;
	public Text countLabel;
	public Text priceLabel;
}
