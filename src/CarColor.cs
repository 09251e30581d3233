/*
 * A serializable garage item holding one color, whose type string is "color".
 */
using System;
using UnityEngine;

[Serializable]
public class CarColor : GarageItem
{
	public Color color;

	public override string type
	{
		get
		{
			return "color";
		}
	}
}
