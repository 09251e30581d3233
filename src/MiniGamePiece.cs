using UnityEngine;

/// <summary>
/// One prize on the daily wheel's strip. The won piece is shown large with the buttons that go
/// on: collect, or for a car or tires, a look at them in the garage.
/// </summary>
public class MiniGamePiece : MonoBehaviour
{
	public MiniGamePieceData data;

	public float displayScale = 2f;
	public GameObject collectButton;
	public GameObject viewCarButton;
	public GameObject viewTireButton;

	public void scaleAndDisplay()
	{
		transform.localScale = Vector3.one * displayScale;
		collectButton.SetActive(true);
		viewCarButton.SetActive(data.type == MiniGamePieceType.CAR);
		viewTireButton.SetActive(data.type == MiniGamePieceType.TIRE);
	}

	void restore()
	{
		transform.localScale = Vector3.one;
		collectButton.SetActive(false);
		viewCarButton.SetActive(false);
		viewTireButton.SetActive(false);
	}

	public void buttonCollectClicked()
	{
		restore();
		MiniGameController.fadeOutBG(true);
	}

	public void buttonViewCarClicked()
	{
		restore();
		MiniGameController.fadeOutBG(false);
		MiniGameController.buttonViewCarClicked();
	}

	public void buttonViewTireClicked()
	{
		restore();
		MiniGameController.fadeOutBG(false);
		MiniGameController.buttonViewTireClicked();
	}
}
