using UnityEngine;

/// <summary>
/// The countdown to the next free ticket on the daily wheel.
/// </summary>
public class TimeCountDownController : MonoBehaviour
{
}
