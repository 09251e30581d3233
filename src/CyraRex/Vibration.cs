using UnityEngine;


namespace CyraRex
{
	public class Vibration
	{
		
		/// <summary>
		/// The output of the motor of the device is turned on for the specified amount of time.
		/// </summary>
		/// <param name="pulses">The amount of time(in milliseconds) to turn it on.</param>
		public static void Vibrate( long pulses )
		{
			if( Application.platform != RuntimePlatform.Android )
				return;
		}
		
	}
}
