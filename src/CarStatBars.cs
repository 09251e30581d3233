/*
 * Serializable group of paired images for each stat bar, assigned through the inspector.
 */
using UnityEngine.UI;
using System;

[Serializable]
public class CarStatBars{
	public Image maxSpeedFG;
	public Image maxSpeedUG;
	public Image accelerationFG;
	public Image accelerationUG;
	public Image handlingFG;
	public Image handlingUG;
	public Image brakingFG;
	public Image brakingUG;
	public Image nitroFG;
	public Image nitroUG;
}
