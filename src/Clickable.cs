/*
 * Adds no vertices, so it draws nothing, yet as a Graphic it can still receive pointer raycasts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Clickable : Graphic {

	protected override void OnFillVBO(List<UIVertex> vbo) {}
}
