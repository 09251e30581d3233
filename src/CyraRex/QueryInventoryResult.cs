/*
 * Pairs the owned purchases with SKU details; each list stays null until assigned.
 */
using UnityEngine;
using System.Collections.Generic;


namespace CyraRex
{
	public class QueryInventoryResult
	{
		public List<Purchase> purchases;
		public List<SkuInfo> skus;
	}
}
