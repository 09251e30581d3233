using UnityEngine;


namespace CyraRex
{
	public class IAB
	{
		public const string CONSUMABLE_PAYLOAD = "consume";
		public const string NON_CONSUMABLE_PAYLOAD = "nonconsume";

		/// <summary>
		/// Holds one handler, not a list. It is replaced by each purchaseProduct call that passes a
		/// handler, and it is not cleared after firing, so it also receives later purchases.
		/// </summary>
		private static event purchaseCompletionEventDelegate _purchaseCompletionEvent;


		static IAB()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;

			// Handlers are attached only on Android, so the completion callback never fires on
			// other platforms.
			GarnodorManager.purchaseSucceededEvent += ( Purchase purchase ) =>
			{
				// non-consumables are considered completed after the purchase is successful
				if( purchase.developerPayload == NON_CONSUMABLE_PAYLOAD )
				{
					if( _purchaseCompletionEvent != null )
						_purchaseCompletionEvent( true, null );
				}
				else
				{
					// if the product is consumable, we need to consume it to make it available for purchase again
					consumeProduct( purchase.productId );
				}
			};
			
			
			GarnodorManager.purchaseFailedEvent += ( string error, int response ) =>
			{
				if( _purchaseCompletionEvent != null )
					_purchaseCompletionEvent( false, error );
			};


			// only consumables need to listen for this as non-consumables are considered done after a successful purchase above
			GarnodorManager.consumePurchaseSucceededEvent += ( Purchase purchase ) =>
			{
				// purchase is now available to be used again
				if( _purchaseCompletionEvent != null )
					_purchaseCompletionEvent( true, null );
			};
			
			
			GarnodorManager.consumePurchaseFailedEvent += ( string error ) =>
			{
				// Unlike purchaseFailedEvent, a consume failure passes a null message, so handlers
				// must allow message to be null when success is false.
				if( _purchaseCompletionEvent != null )
					_purchaseCompletionEvent( false, null );
			};
		}


		public delegate void purchaseCompletionEventDelegate( bool success, string message );


		#region Public

		/// <summary>
		/// Consumes a product given its SKU. The sku param can be either the productId or purchaseToken.
		/// </summary>
		public static void consumeProduct( string sku )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		/// <summary>
		/// Batch consumes a list of product given its SKUs. The skus param can be either the productIds or purchaseTokens.
		/// </summary>
		public static void consumeProducts( string[] skus )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		/// <summary>
		/// This method initiates a purchase. If completionHandler is sent it replaces the previous one and is called when the
		/// purchase (see constants at the top of this class for consumable/non-consumable) completes or fails. If you do not send
		/// a completionHandler consumable purchases will automatically be consumed and non-consumables are assumed to be successful.
		/// </summary>
		public static void purchaseProduct( string productId, string developerPayload = NON_CONSUMABLE_PAYLOAD, purchaseCompletionEventDelegate completionHandler = null )
		{
			// A null handler keeps the previous one. The handler is stored before the platform
			// check, so this happens on every platform.
			if( completionHandler != null )
				_purchaseCompletionEvent = completionHandler;

			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		/// <summary>
		/// Queries the inventory for the given SKUs.
		/// </summary>
		public static void queryInventory( string[] skus )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		#endregion

	}
}
