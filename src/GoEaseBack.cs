/// <summary>
/// Back easing over time t, with start b, change c and duration d. The curves overshoot past their
/// ends using s = 1.70158, and EaseInOut scales s by 1.525. For EaseIn at t/d = 0.5, the result is
/// 0.25 × (1.35079 − 1.70158)c + b, about b − 0.088c. The curve dips below the start before
/// reaching b + c at t = d.
/// </summary>
public static class GoEaseBack
{
	public static float EaseIn( float t, float b, float c, float d )
	{
		t /= d;
		return (float)((double)c * t * t * (2.70158004760742 * t - 1.70158004760742) + b);
	}

	public static float EaseInOut( float t, float b, float c, float d )
	{
		float s = 1.70158f;
		if( ( t /= d / 2f ) < 1f )
		{
			s *= 1.525f;
			return (float)( c / 2f * ( t * t * ( ( s + 1.0 ) * t - s ) ) + b );
		}
		t -= 2f;
		s *= 1.525f;
		return (float)( c / 2f * ( t * t * ( ( s + 1.0 ) * t + s ) + 2.0 ) + b );
	}
	
	public static float EaseOut( float t, float b, float c, float d )
	{
		t = t / d - 1f;
		return (float)(c * ((double)t * t * (2.70158004760742 * t + 1.70158004760742) + 1.0) + b);
	}
}
