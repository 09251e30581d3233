/// <summary>
/// Bounce easing built on EaseOut, which splits normalized time at 4/11, 8/11 and 10/11 into
/// parabolas scaled by 7.5625. The first parabola reaches exactly b + c at t/d = 4/11, since 7.5625
/// × 16/121 = 1. EaseIn mirrors EaseOut in both time and value. EaseInOut runs each of them at
/// double speed and applies half the change to each half.
/// </summary>
public static class GoEaseBounce
{
	public static float EaseIn( float t, float b, float c, float d ) 
	{
		return (float)((double)c - GoEaseBounce.EaseOut( d - t, 0.0f, c, d) + b);
	}

	public static float EaseInOut( float t, float b, float c, float d )
	{
		if( t < d / 2.0)
			return (float)(GoEaseBounce.EaseIn( t * 2f, 0.0f, c, d )*0.5 + b );
		return (float)(GoEaseBounce.EaseOut( t * 2f - d, 0.0f, c, d)*0.5 + c*0.5 + b);
	}

	public static float EaseOut( float t, float b, float c, float d )
	{
		if( ( t /= d ) < 0.36363636363636365 )
			return (float)( c * ( 7.5625 * t * t ) + b );
		if( t < 0.7272727272727273 )
		{
			t -= 0.5454546f;
			return (float)( c * ( 7.5625 * t * t + 0.75 ) + b );
		}
		if( t < 0.9090909090909091 )
		{
			t -= 0.8181818f;
			return (float)( c * ( 7.5625 * t * t + 0.9375 ) + b );
		}
		t -= 0.9545454f;
		return (float)( c * ( 7.5625 * t * t + 0.984375 ) + b );
	}
}
