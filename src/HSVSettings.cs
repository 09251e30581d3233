using System;

/// <summary>
/// A level's colour grading: brightness and saturation factors applied to car colours.
/// </summary>
[Serializable]
public class HSVSettings
{
	public float bFactor = 1f;
	public float sFactor = 1f;
}
