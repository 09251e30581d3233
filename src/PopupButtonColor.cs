/// <summary>
/// Each value indexes PopupController.buttonColors, so GRAY is 0, GREEN 1 and YELLOW 2.
/// </summary>
public enum PopupButtonColor
{
	GRAY,
	GREEN,
	YELLOW
}
