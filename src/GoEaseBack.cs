/// <summary>
/// All eases take elapsed t, start b, change c and duration d. The result is b at t = 0 and b + c
/// at t = d, and d must be non-zero.
/// </summary>
public static class GoEaseBack
{
	public static float EaseIn( float t, float b, float c, float d )
	{
		float num = c;
		t /= d;
		// 2.70158 is 1.70158 + 1. The curve first dips to about -0.1c near t = 0.42d, then rises
		// to b + c.
		return (float)((double)num * (double)t * (double)t * (2.70158004760742 * (double)t - 1.70158004760742) + (double)b);
	}

	public static float EaseInOut( float t, float b, float c, float d )
	{
		float s = 1.70158f;
		if( (double)( t /= d / 2f ) < 1f )
		{
			float num1 = c / 2f;
			float num2 = t * t;
			// The overshoot constant is scaled by 1.525 to about 2.59, giving a similar dip at
			// each end of the in-out curve.
			float num3 = s * 1.525f;
			s = num3;
			return (float)( (double)num1 * ( (double)num2 * ( ( (double)num3 + 1.0 ) * (double)t - (double)s ) ) + (double)b );
		}
		float num4 = c / 2f;
		float num5 = t - 2f;
		t = num5;
		float num6 = num5 * t;
		float num7 = s * 1.525f;
		s = num7;
		return (float)( (double)num4 * ( (double)num6 * ( ( (double)num7 + 1.0 ) * (double)t + (double)s ) + 2.0 ) + (double)b );
	}
	
	public static float EaseOut( float t, float b, float c, float d )
	{
		float num = c;
		t = t / d - 1f;
		return (float)((double)num * ((double)t * (double)t * (2.70158004760742 * (double)t + 1.70158004760742) + 1.0) + (double)b);
	}
}
