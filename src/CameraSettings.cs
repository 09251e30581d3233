/*
 * Serializable plain data describing one camera setup: mode, placement, angle, field of view and
 * fog.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraSettings
{
	public string name;

	public CameraMode mode;

	public float height;

	public float offsetZ;

	public float angle;

	public bool fixedX;

	public bool carDependentPosition;

	public bool fixedAngle;

	public float fov;

	public bool fog;

	/// <summary>
	/// Starts at 1 unless serialized data supplies another value.
	/// </summary>
	public float carRotationMultiplier = 1f;
}
