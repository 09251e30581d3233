public static class GoEaseBounce
{
	public static float EaseIn( float t, float b, float c, float d ) 
	{
		// Mirror of EaseOut: it plays the bounce backwards in time and flips it, so bounces grow
		// towards the end.
		return (float)((double)c - (double)GoEaseBounce.EaseOut( d - t, 0.0f, c, d) + (double)b);
	}

	public static float EaseInOut( float t, float b, float c, float d )
	{
		// Each half spans d/2, so time is doubled and the output halved. The second half adds c/2
		// so it starts where the first ended.
		if( (double)t < (double)d / 2.0)
			return (float)((double)GoEaseBounce.EaseIn( t * 2f, 0.0f, c, d )*0.5 +(double)b );
		return (float)((double)GoEaseBounce.EaseOut( t * 2f - d, 0.0f, c, d)*0.5 + (double)c*0.5 + (double)b);
	}

	public static float EaseOut( float t, float b, float c, float d )
	{
		float num1;
		// The breakpoints are 1/2.75, 2/2.75 and 2.5/2.75, and 7.5625 is 2.75 squared. The first
		// arc reaches exactly c at t = 0.3636d.
		if( (double)( t = t / d ) < 0.36363636363636365 )
			return (float)( (double)c * ( 7.5625 * (double)t * (double)t ) + (double)b );
		if( (double)t < 0.7272727272727273 )
		{
			float num2 = c;
			double num3 = 7.5625;
			num1 = t - 0.5454546f;
			t = num1;
			double num4 = (double)t;
			double num5 = (double)t;
			return (float)((double)num2 * (num3 * num4 * num5 + 0.75) + (double)b);
		}
		if( (double)t < 0.9090909090909091 )
		{
			float num2 = c;
			double num3 = 7.5625;
			num1 = t - 0.8181818f;
			t = num1;
			double num4 = (double)t;
			double num5 = (double)t;
			return (float)( (double)num2 * ( num3 * num4 * num5 + 0.9375 ) + (double)b );
		}
		float num6 = c;
		double num7 = 7.5625;
		// 0.9545 is 2.625/2.75. At t = d this gives 7.5625 * 0.0455^2 + 0.984375 = 1.0, so the
		// result ends at b + c.
		num1 = t - 0.9545454f;
		t = num1;
		double num8 = (double)t;
		double num9 = (double)t;
		return (float)( (double)num6 * ( num7 * num8 * num9 + 0.984375 ) + (double)b );
	}
}
