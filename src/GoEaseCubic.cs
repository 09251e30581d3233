/// <summary>
/// Cubic easing from b by c over d. EaseInOut doubles normalized time: the first half gives c/2·t³,
/// and the second shifts t by 2, so at t = d it returns c/2·(0 + 2) + b = b + c.
/// </summary>
public static class GoEaseCubic
{
	public static float EaseIn( float t, float b, float c, float d )
	{
		t /= d;
		return (float)((double)c * t * t * t + b);
	}

	public static float EaseInOut( float t, float b, float c, float d )
	{
		if( ( t /= d / 2f ) < 1.0 )
			return (float)( c / 2.0 * t * t * t + b );
		t -= 2f;
		return (float)( c / 2f * ( (double)t * t * t + 2.0 ) + b );
	}

	public static float EaseOut( float t, float b, float c, float d )
	{
		t = t / d - 1f;
		return (float)( c * ( (double)t * t * t + 1.0 ) + b );
	}
}
