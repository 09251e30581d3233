/*
 * Push setup hook; init returns at once off Android and does nothing more.
 */
using UnityEngine;


namespace CyraRex
{
	public class Push
	{
		public static void init()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
	}
}
