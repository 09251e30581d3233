/*
 * Ad mediation entry points for banners and interstitials. Every method, public or private,
 * returns at once off Android and does nothing more on Android. The queries give fixed values on
 * both: GetBannerHeight gives 0, IsInterstitialReady gives false and LoadedInterstitialNetwork
 * gives an empty string.
 */
using UnityEngine;


namespace CyraRex
{
	public class Mediation
	{
		
		static Mediation()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		public static void CreateBanner( AdPlacement placement )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		private static void CreateBanner( int placement )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		public static void DestroyBanner()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		public static void DisplayInterstitial()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		public static float GetBannerHeight()
		{
			if( Application.platform != RuntimePlatform.Android )
				return 0;

			return 0;
		}


		public static void Init()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}


		/// <summary>
		/// Always false here, so a caller that waits for readiness before calling
		/// DisplayInterstitial never gets past the wait.
		/// </summary>
		public static bool IsInterstitialReady ()
		{
			if( Application.platform != RuntimePlatform.Android )
				return false;

			return false;
		}


		public static string LoadedInterstitialNetwork()
		{
			if( Application.platform != RuntimePlatform.Android )
				return string.Empty;

			return string.Empty;
		}


		public static void RequestInterstitial()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
	}
}
