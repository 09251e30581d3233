/*
 * Data for one purchase. IAB's success handler reads developerPayload to choose between completing
 * the purchase and consuming it by productId.
 */
using UnityEngine;


namespace CyraRex
{
	public class Purchase
	{
		public string packageName;
		public string orderId;
		public string productId;
		public string developerPayload;
		public string type;
		public long purchaseTime;
		public PurchaseState purchaseState;
		public string purchaseToken;
		public string signature;
		public string originalJson;
	}
}
