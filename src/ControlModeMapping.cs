/*
 * Maps a control mode id to its root object, acceleration mode, pedal images, and the slow-motion
 * and nitro objects with their click areas.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ControlModeMapping {

	public string id;
	public ControlMode controlMode;
	public GameObject rootGO;
	public AccelerationMode accelerationMode;
	public Image gasSprite;
	public Image brakeSprite;
	
	public GameObject slowMotionBGGO;
	public GameObject slowMotionFGGO;
	/// <summary>
	/// NonSerialized stops Unity from saving this field, so it stays null until code assigns it.
	/// </summary>
	[NonSerialized] public Image slowMotionFGImage;
	public GameObject slowMotionClickArea;

	public GameObject nitroBGGO;
	public GameObject nitroFGGO;
	[NonSerialized] public Image nitroFGImage;
	public GameObject nitroClickArea;
}
