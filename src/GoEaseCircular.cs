using System;

public static class GoEaseCircular
{
	public static float EaseIn( float t, float b, float c, float d )
	{
		float num1 = -c;
		double num2 = 1.0;
		t /= d;
		double num3 = (double)t;
		// Keep t within 0..d. Past d, 1 - t*t goes negative and Math.Sqrt returns NaN.
		return (float)( (double)num1 * ( Math.Sqrt( num2 - (double)t * num3 ) - 1.0 ) + (double)b );
	}

	public static float EaseInOut( float t, float b, float c, float d )
	{
		// t becomes progress over half the duration, 0..2. The second branch shifts it to -1..0 so
		// the sqrt argument stays non-negative.
		if( (double)( t = t / ( d / 2f ) ) < 1.0 )
			return (float)( (double)( -c / 2f ) * ( Math.Sqrt( 1.0 - (double)t * (double)t ) - 1.0 ) + (double)b );
		float num1 = c / 2f;
		double num2 = 1.0;
		float num3 = t - 2f;
		t = num3;
		double num4 = (double)t;
		return (float)( (double)num1 * ( Math.Sqrt( num2 - (double)t * num4 ) + 1.0 ) + (double)b );
	}

	public static float EaseOut( float t, float b, float c, float d )
	{
		float num1 = c;
		double num2 = 1.0;
		t = t / d - 1f;
		double num3 = (double)t;
		return (float)( (double)num1 * Math.Sqrt( num2 - (double)t * num3 ) + (double)b );
	}
}
