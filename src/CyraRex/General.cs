using UnityEngine;


namespace CyraRex
{
	public class General
	{
		/// <summary>
		/// Puts the text on the device's clipboard.
		/// </summary>
		public static void setClipboard( string text )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
	}
}
