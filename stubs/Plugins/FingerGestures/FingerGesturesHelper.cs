// Stand-in for the FingerGestures plug-in's helper: only its static instance slot.
using UnityEngine;

public class FingerGesturesHelper : MonoBehaviour
{
	public static FingerGesturesHelper Instance;
}
