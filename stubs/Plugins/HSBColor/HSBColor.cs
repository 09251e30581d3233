// Stand-in for the HSBColor utility: hue, saturation, brightness and alpha, each 0..1, converted
// to and from RGB colours.
using UnityEngine;

public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b, float a)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public static HSBColor FromColor(Color color)
	{
		float max = Mathf.Max(color.r, color.g, color.b);
		float min = Mathf.Min(color.r, color.g, color.b);
		float delta = max - min;
		float hue = 0f;
		if (delta > 0f)
		{
			if (max == color.r)
				hue = (color.g - color.b) / delta;
			else if (max == color.g)
				hue = 2f + (color.b - color.r) / delta;
			else
				hue = 4f + (color.r - color.g) / delta;
			hue = Mathf.Repeat(hue / 6f, 1f);
		}
		return new HSBColor(hue, max > 0f ? delta / max : 0f, max, color.a);
	}

	public Color ToColor()
	{
		float hue = Mathf.Repeat(h, 1f) * 6f;
		int sector = Mathf.FloorToInt(hue);
		float f = hue - sector;
		float p = b * (1f - s);
		float q = b * (1f - s * f);
		float t = b * (1f - s * (1f - f));
		switch (sector)
		{
			case 0: return new Color(b, t, p, a);
			case 1: return new Color(q, b, p, a);
			case 2: return new Color(p, b, t, a);
			case 3: return new Color(p, q, b, a);
			case 4: return new Color(t, p, b, a);
			default: return new Color(b, p, q, a);
		}
	}
}
