/*
 * Keeps the static rotation field up to date from gyro readings sent by GarnodorManager, corrected
 * for a fixed -90° X tilt and for screen orientation. On Android the static constructor subscribes
 * to both events, then sets orientationMultiplier from Orientation value 0, so readings that
 * arrive before any orientation event still get a correction. On other platforms nothing
 * subscribes, and isSuppported reports false everywhere.
 */
using UnityEngine;

namespace CyraRex
{
	public static class Gyro
	{
		public static Quaternion rotation; // updated from the gyroChangedEvent
		public static Quaternion orientationMultiplier;
		private static Quaternion initialRotation = Quaternion.Euler( new Vector3( -90, 0, 0 ) );


		static Gyro()
		{
			if( Application.platform != RuntimePlatform.Android )
				return;

			GarnodorManager.gyroChangedEvent += new GarnodorManager.gyroChangedEventDelegate( gyroChanged );
			GarnodorManager.gyroOrientationChangedEvent += new GarnodorManager.gyroOrientationChangedEventDelegate( gyroOrientationChanged );
			
			var currentOrientation = 0;

			if( currentOrientation != -1 )
				gyroOrientationChanged( (Orientation)currentOrientation );
		}


		private static void gyroChanged( Quaternion rot )
		{
			// Quaternion products don't commute: the inverse on the left undoes the fixed tilt,
			// and the multiplier on the right turns within the device's own frame.
			rotation = Quaternion.Inverse( initialRotation ) * rot * orientationMultiplier;
		}


		private static void gyroOrientationChanged( Orientation newOrientation )
		{
			switch( newOrientation )
			{
				case Orientation.Rotation90:
					orientationMultiplier = Quaternion.Euler( 0, 0, 0 );
					break;
					
				case Orientation.Rotation180:
					orientationMultiplier = Quaternion.Euler( 0, 0, -90 );
					break;
					
				case Orientation.Rotation270:
					orientationMultiplier = Quaternion.Euler( 0, 0, 180 );
					break;
					
				default:
					orientationMultiplier = Quaternion.Euler( 0, 0, 90 );
					break;
			}
		}
		
		
		#region Public

		public static bool isSuppported
		{
			get
			{
				if( Application.platform != RuntimePlatform.Android )
					return false;

				return false;
			}
		}

		#endregion

	}
}
