using UnityEngine;


namespace CyraRex
{
	public class Notification
	{
		/// <summary>
		/// Cancels a delayed notification given its id.
		/// </summary>
		public static void cancelNotification( int notificationId )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}



		/// <summary>
		/// Schedules a notification with the sent in data and time. Default values will be used for the small and large icon resources.
		/// </summary>
		/// <param name="secondsFromNow">Seconds from now.</param>
		/// <param name="title">Title.</param>
		/// <param name="subtitle">Subtitle.</param>
		/// <param name="tickerText">Ticker text.</param>
		/// <param name="extraData">Extra data.</param>
		public static int scheduleNotification( long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode = -1 )
		{
			return scheduleNotification( secondsFromNow, title, subtitle, tickerText, extraData, null, null, requestCode );
		}


		public static int scheduleNotification( long secondsFromNow, string title, string subtitle, string tickerText, string extraData, string smallIcon, string largeIcon, int requestCode = -1 )
		{
			// Returns 0 off Android. cancelNotification also returns early there, so cancelling
			// that value does nothing.
			if( Application.platform != RuntimePlatform.Android )
				return 0;

			return 0;
		}
	}
}
