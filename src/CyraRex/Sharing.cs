/*
 * Share, invite and app-launch calls for email, social networks and messaging. Each method returns
 * at once off Android and has no further effect on Android, so none of them opens a share screen.
 * The two queries, IsAppInstalled and isMethodAvailable, return false on every platform, so a
 * caller that branches on them always takes the unavailable path.
 */
using UnityEngine;
using System.Collections.Generic;


namespace CyraRex
{
	public class Sharing
	{
		private static List<string> availableMethods;


		public static void EmailInvite( string subject, string text )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		/// <summary>
		/// The emails argument is one string; it is not split or parsed here.
		/// </summary>
		public static void EmailInviteEncryptedEmails( string subject, string text, string emails )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;

		}
		
		
		public static void FacebookInvite( string appLinkURL, string previewImageURL )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		public static void GoogleAppInvite( string title, string message, string deeplink )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		public static void GooglePlusShare( string text, string url )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		public static bool IsAppInstalled( string package )
		{
			if( Application.platform != RuntimePlatform.Android )
				return false;

			return false;
		}

			
	 	/// <summary>
	 	/// Returns false for any SharingMethod passed in, on any platform.
	 	/// </summary>
	 	public static bool isMethodAvailable( SharingMethod method )
	 	{
	 		if( Application.platform != RuntimePlatform.Android )
				return false;

			return false;
		}
		
		
		public static void LaunchApp( string package )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		

		public static void Others( string text )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		public static void PlusOne( string url )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		public static void TwitterShare( string text, string url )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		/// <summary>
		/// Overload that also takes an image path; like the two-argument version, it does nothing
		/// beyond the platform check.
		/// </summary>
		public static void TwitterShare( string text, string url, string imagePath )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
		
		public static void WhatsappShare( string text )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
	}
}
