using UnityEngine;


namespace CyraRex
{
	public class Tools
	{

		/// <summary>
		/// Gets a value indicating whether the phone has an active internet connection
		/// </summary>
		/// <value><c>true</c> if is connected; otherwise, <c>false</c>.</value>
		public static bool isConnected
		{
			get
			{
				return false;
			}
		}
		
		
		/// <summary>
		/// Gets the referrer string from the previous app launch.
		/// </summary>
		/// <value>The referrer.</value>
		public static string referrer
		{
			get
			{
				return string.Empty;
			}
		}
		
		
		/// <summary>
		/// Disables the connection monitor.
		/// </summary>
		public static void disableConnectionMonitor()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}

		
		/// <summary>
		/// Enables the connection monitor.
		/// </summary>
		public static void enableConnectionMonitor()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
	}
}
