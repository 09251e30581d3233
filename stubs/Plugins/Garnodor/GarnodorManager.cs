// Stand-in for the Android plug-in's event hub: the events the CyraRex wrappers and DataController
// subscribe to. On a device the plug-in raises them; here nothing does, except a test that calls
// one of the raise methods itself.
using System;
using CyraRex;
using UnityEngine;

public class GarnodorManager
{
	public delegate void gyroChangedEventDelegate(Quaternion rotation);
	public delegate void gyroOrientationChangedEventDelegate(Orientation orientation);

	public static event gyroChangedEventDelegate gyroChangedEvent;
	public static event gyroOrientationChangedEventDelegate gyroOrientationChangedEvent;
	public static event Action<Purchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<Purchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;
	public static event Action<QueryInventoryResult> queryInventorySucceededEvent;

	public static void raiseQueryInventorySucceeded(QueryInventoryResult result)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(result);
	}
}
