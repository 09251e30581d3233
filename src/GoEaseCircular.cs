/*
 * Circular easing: each curve is an arc of the unit circle, scaled by change c over duration d and
 * offset by start b.
 */
using System;

public static class GoEaseCircular
{
	public static float EaseIn( float t, float b, float c, float d )
	{
		t /= d;
		// Math.Sqrt gets a negative operand once t leaves [0, d] and returns NaN, so time must
		// stay within the duration.
		return (float)( -c * ( Math.Sqrt( 1.0 - (double)t * t ) - 1.0 ) + b );
	}

	public static float EaseInOut( float t, float b, float c, float d )
	{
		if( ( t /= d / 2f ) < 1.0 )
			return (float)( -c / 2f * ( Math.Sqrt( 1.0 - (double)t * t ) - 1.0 ) + b );
		t -= 2f;
		return (float)( c / 2f * ( Math.Sqrt( 1.0 - (double)t * t ) + 1.0 ) + b );
	}

	public static float EaseOut( float t, float b, float c, float d )
	{
		t = t / d - 1f;
		return (float)( c * Math.Sqrt( 1.0 - (double)t * t ) + b );
	}
}
