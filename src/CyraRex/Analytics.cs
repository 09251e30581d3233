using UnityEngine;


namespace CyraRex
{
	public class Analytics
	{
		/// <summary>
		/// Logs an event with its category, action and label.
		/// </summary>
		public static void LogEvent( string category, string action, string label )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		/// <summary>
		/// Logs that a screen was shown.
		/// </summary>
		public static void LogScreen( string screenName )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
	}
}
