/*
 * Groups the scene objects and text labels for one coin pack on the shop screen, keyed by sku.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class CoinPack {

	public string sku;
	public GameObject container;
	public Text coinsLabel;
	public Text priceLabel;
	public GameObject extraGO;
	public Text extraLabel;
	public GameObject adFreeGO;
	public GameObject discountGO;
	public Text discountLabel;
}
