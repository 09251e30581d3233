using UnityEngine;

/// <summary>
/// Rotates about all three axes by speed degrees per second.
/// </summary>
public class ActRotatorExample : MonoBehaviour {

    [Range(1f, 100f)]
    public float speed = 5f;

	// Update is called once per frame
	void Update () {
        transform.Rotate(speed * Time.deltaTime, speed * Time.deltaTime, speed * Time.deltaTime);
	}
}
