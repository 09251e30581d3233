public static class GoEaseCubic
{
	public static float EaseIn( float t, float b, float c, float d )
	{
		float num = c;
		t /= d;
		double num1 = (double)t;
		double num2 = (double)t;
		// Plain t cubed on the 0..1 fraction. At t = d/2 the value is b + 0.125c.
		return (float)((double)num * num1 * num2 * (double)t + (double)b);
	}

	public static float EaseInOut( float t, float b, float c, float d )
	{
		if(  (double)( t = t / ( d / 2f ) ) < 1.0 )
			return (float)( (double)c / 2.0 * (double)t * (double)t * (double)t + (double)b );
		float num1 = c / 2f;
		float num2 = t - 2f;
		t = num2;
		double num3 = (double)t;
		double num4 = (double)t;
		return (float)( (double)num1 * ( num3 * num4 * num4 + 2.0 ) + (double)b );
	}

	public static float EaseOut( float t, float b, float c, float d )
	{
		float num1 = c;
		// Shifts progress to -1..0, so t^3 + 1 runs from 0 to 1. At t = d/2 the value is b +
		// 0.875c.
		t = t / d - 1f;
		double num2 = (double)t;
		double num3 = (double)t;
		return (float)( (double)num1 * ( num2 * num3 * num3 + 1.0 ) + (double)b );
	}
}
