/*
 * Two-state switch that flips on pointer click, slides its knob left or right and raises a bool
 * event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[ExecuteInEditMode]
public class Checkbox : MonoBehaviour, IPointerClickHandler {

	[System.Serializable]
	public class CheckBoxEvent: UnityEvent<bool> {
	}

	[SerializeField]private bool _isChecked;
	public bool isChecked {
		get{return _isChecked;}
		// Only a real change moves the knob and invokes listeners, so setting the same value
		// raises no event.
		set{ if (_isChecked != value) {
				_isChecked = value;
				updateTogglePosition ();
				eventListener.Invoke (value);
			}
		}
	}			

	public CheckBoxEvent eventListener;

	public RectTransform toggleTransform;

	public void OnPointerClick (PointerEventData eventData)
	{
		isChecked = !isChecked;
	}			

	/// <summary>
	/// Runs in the editor as well, because of ExecuteInEditMode. It keeps the knob in place when
	/// the field is edited in the inspector, without invoking the event.
	/// </summary>
	void OnValidate () {
		updateTogglePosition ();
	}

	void Update(){
	}

	void updateTogglePosition () {
		if (toggleTransform != null) {
			// Checked puts the knob at x = 18, unchecked at x = -18, in local space.
			if (isChecked)
				toggleTransform.localPosition = new Vector2 (18f, 0f);
			else
				toggleTransform.localPosition = new Vector2 (-18f, 0f);	
		}
	}
}
