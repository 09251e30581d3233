/*
 * Orbits a garage camera around a target transform. In LateUpdate, one-finger drags feed a
 * decaying angular velocity that yaws the camera and pitches it between 0 and 60 degrees, while a
 * two-finger pinch moves a clamped target distance that the real distance eases toward. The camera
 * is then placed behind its own rotation at that distance from the target. Menu and car-change
 * events from GarageController start half-second coroutines that swing rotation, distance or the
 * target's local position to preset poses. Most of these coroutines turn input off through canMove
 * while they run, then record the new cameraType.
 */
using UnityEngine;
using System.Collections;

public class GarageCameraController : MonoBehaviour {

	public Transform target;
	public float cameraMoveSpeed = 2f;
	public Vector3 cameraInRotaion = new Vector3(12,220,0);
	public Vector3 cameraOutRotation = new Vector3(2.33f,327,0);
	public Vector3 cameraOutPosition = new Vector3(2.6f,0.5f,0.5f);
	public Vector3 cursorVelocity;
	public Vector3 cursorSpeed;
	public bool isInverse = true;

	private Transform _transform;

	public float targetDistance;
	public float distance;
	public float minDistance;
	public float maxDistance;

	public float _pinchDist;

	public Vector2 dampening;
	private float targetHeight = 0.4f;

	public bool canMove;

	public float zoomSpeed = 10.0f;

	public bool displayPlate;
	public bool displayTire;

	CameraType cameraType;

	/// <summary>
	/// Finds the first GarageCameraController in the scene on first access and caches it for later
	/// calls.
	/// </summary>
	public static GarageCameraController instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = GameObject.FindObjectOfType<GarageCameraController>();
			}
			return _instance;
		}
	}

	static GarageCameraController _instance;

	public static void displayFlag()
	{
		// Replaces the whole culling mask with the FLAG layer bit alone, so no other layer renders
		// until hideFlag sets the Garage and Default bits again.
		instance.camera.cullingMask = 1<<LayerMask.NameToLayer("FLAG");
	}

	public static void hideFlag()
	{
		instance.camera.cullingMask = 1<<LayerMask.NameToLayer("Garage")|1<<LayerMask.NameToLayer("Default");
	}

	void Start()
	{
		_transform = transform;
		FingerGesturesHelper.Instance=null;
	}

	void LateUpdate()
	{
		if(canMove == true)
		{
			if(GarageController.isScrollerDragging == false)
			{
				if(Input.touchCount == 1)
				{
					cursorVelocity.x += Input.GetTouch(0).deltaPosition.x *cursorSpeed.x*0.2f;
					cursorVelocity.y -= Input.GetTouch(0).deltaPosition.y *cursorSpeed.y*0.2f;
				}
				if(Input.touchCount == 2)
				{
					// A zero spacing means no pinch is under way, so the first two-finger frame
					// only records the spacing. Later frames add the change: fingers closing from
					// 300 to 250 px with cursorSpeed.z of 1 raise targetDistance by 0.5, which
					// moves the camera farther out.
					if(_pinchDist == 0)
					{
						_pinchDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
					}
					else
					{
						targetDistance += (_pinchDist-Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position))*0.01f *cursorSpeed.z;
						_pinchDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
					}
					if(targetDistance < minDistance)
					{
						targetDistance = minDistance;
					}
					else if(targetDistance > maxDistance)
					{
						targetDistance = maxDistance;
					}
				}
				else
				{
					// Clearing the spacing makes the next pinch start fresh instead of jumping
					// from a stale value.
					_pinchDist = 0;
				}
			}

			// Yaw turns about world up, so the horizon stays level whatever the pitch.
			_transform.Rotate(new Vector3(0,cursorVelocity.x*Time.deltaTime,0),Space.World);

			// The pitch step applies only if the resulting euler x stays strictly between 0 and
			// 60; otherwise that frame's pitch is dropped, not clamped. Unity reports x in 0..360,
			// so a slight downward tilt reads near 359 and fails the first test.
			if(_transform.eulerAngles.x + cursorVelocity.y*Time.deltaTime <60)
			{
				if(_transform.eulerAngles.x + cursorVelocity.y*Time.deltaTime > 0)
				{
					_transform.Rotate(new Vector3(cursorVelocity.y*Time.deltaTime,0,0),Space.Self);
				}
			}

			// cursorVelocity.z acts as a one-frame zoom offset, since it is zeroed at the end of
			// each LateUpdate.
			targetDistance = Mathf.Clamp(targetDistance + cursorVelocity.z, minDistance, maxDistance);

			distance = Mathf.Lerp(distance, targetDistance, Time.deltaTime * zoomSpeed);
		}

		// Damping runs even while canMove is false. setCameraType also clears the velocity before
		// it starts a camera coroutine.
		cursorVelocity.x = Mathf.Lerp(cursorVelocity.x, 0, Time.deltaTime * dampening.x);
		cursorVelocity.y = Mathf.Lerp(cursorVelocity.y, 0, Time.deltaTime * dampening.y);

		// The extra pull-back is 0.5*(1-cos(pi*|dot|)). It is 0 when the view is perpendicular to
		// world right and 1 when it is parallel. For example, |dot| of 0.5 gives 0.5.
		var reverseDist = -0.5f * (Mathf.Cos(Mathf.PI * Mathf.Abs(Vector3.Dot(camera.transform.forward, Vector3.right))) - 1);

		_transform.position = _transform.rotation * new Vector3(0, 0, -(distance + reverseDist)) + target.position;

		cursorVelocity.z = 0;
	}

	public void setCameraType(CameraType newType)
	{
		// Clearing velocity stops leftover drag momentum from fighting the animation.
		cursorVelocity = Vector3.zero;
		switch(newType)
		{
		case CameraType.PLAYNOW:
			StartCoroutine(cameraAnimationForPlayNow());
			break;
		case CameraType.GARAGE:
			StartCoroutine(cameraAnimationForGarage());
			break;
		case CameraType.TIRE:
			StartCoroutine(cameraAnimationForTire());
			break;
		case CameraType.PICKER:
			StartCoroutine(cameraAnimationForPicker());
			break;
		}
	}

	IEnumerator cameraAnimationForPlayNow()
	{
		canMove = false;
		var startDistance = distance;
		var endDistance = targetDistance = 2.48f;
		var targetRotation = Quaternion.Euler(GarageCameraController.instance.cameraOutRotation);
		var startRotation = _transform.rotation;
		var startPosition = target.localPosition;
		var endPosition = GarageCameraController.instance.cameraOutPosition;
		var start = Time.time;
		while (Time.time < start + 0.5f){
			// Progress is elapsed time times cameraMoveSpeed, and Lerp clamps it at 1. With the
			// default of 2 it arrives at 0.5 s; with a lower speed the loop ends before the
			// rotation does. canMove stays false afterward until another animation sets it.
			var rotation = Quaternion.Lerp(startRotation, targetRotation, (Time.time - start) * GarageCameraController.instance.cameraMoveSpeed);
			if(GarageCameraController.instance.isInverse)
				_transform.rotation = rotation;
			else
				_transform.rotation = Quaternion.Inverse(rotation);

			target.localPosition = Vector3.Lerp(startPosition, endPosition, (Time.time - start) * GarageCameraController.instance.cameraMoveSpeed);
			distance = Mathf.Lerp(startDistance, endDistance, (Time.time - start)/0.5f);
			yield return new WaitForEndOfFrame();
		}


		cameraType = CameraType.PLAYNOW;
	}

	IEnumerator cameraAnimationForGarage()
	{
		if(_transform == null)
		{
			_transform = transform;
		}
		canMove = false;
		float startDistance = distance;
		float endDistance = 5;

		var targetRotation = Quaternion.Euler(GarageCameraController.instance.cameraInRotaion);
		var startRotation = _transform.rotation;
		var startPosition = target.localPosition;
		var endPosition = new Vector3(0, targetHeight, 0);
		var start = Time.time;
		while (Time.time < start + 0.5f)
		{
			// Rotation and distance animate only when leaving PLAYNOW or PLATE; from any other
			// pose only the target height moves.
			if (cameraType == CameraType.PLAYNOW || cameraType == CameraType.PLATE)
			{
				targetDistance = endDistance;
				_transform.rotation = Quaternion.Lerp(startRotation, targetRotation, (Time.time - start) * GarageCameraController.instance.cameraMoveSpeed);
				distance = Mathf.Lerp(startDistance, endDistance, (Time.time - start)/0.5f);
			}
			target.localPosition = Vector3.Lerp(startPosition, endPosition, (Time.time - start)/0.5f);

			yield return new WaitForEndOfFrame();
		}
		cameraType = CameraType.GARAGE;
		canMove = true;
	}

	IEnumerator cameraAnimationForTire()
	{
		canMove = false;
		// Only rotation changes here; distance and target position keep their values.
		var targetRotation = Quaternion.Euler(new Vector3(3, 180, 0));
		var startRotation = _transform.rotation;
		var start = Time.time;
		while (Time.time < start + 0.5f)
		{
			_transform.rotation = Quaternion.Lerp(startRotation, targetRotation, (Time.time - start)/0.5f);

			yield return new WaitForEndOfFrame();
		}
		canMove = true;
		cameraType = CameraType.TIRE;
	}

	IEnumerator cameraAnimationForPicker()
	{
		canMove = false;

		var startPosition = target.localPosition;
		var endPosition = new Vector3(0, 0.3f, 0);
		var start = Time.time;
		while (Time.time < start + 0.5f)
		{
			target.localPosition = Vector3.Lerp(startPosition, endPosition, (Time.time - start)/0.5f);
			yield return new WaitForEndOfFrame();
		}

		canMove = true;
		cameraType = CameraType.PICKER;
	}

	
	void OnEnable()
	{
		// Each subscription is removed in OnDisable, so a disabled camera ignores menu and car
		// events.
		GarageController.bottomMenuExpanded += bottomMenuExpanded;
		GarageController.carChanged += carChanged;
	}
	
	void OnDisable()
	{
		GarageController.bottomMenuExpanded -= bottomMenuExpanded;
		GarageController.carChanged -= carChanged;
	}

	void bottomMenuExpanded(bool isExpanded)
	{
		if(isExpanded)
		{
			setCameraType(CameraType.PICKER);
		}
		else
		{
			setCameraType(CameraType.GARAGE);
		}
	}
	
	void carChanged(string carModel)
	{
		// The zoom limits are reset for every car, and LateUpdate re-clamps targetDistance on its
		// next frame while canMove is true.
		minDistance = 3.6f;
		maxDistance = 6f;
		targetHeight = 0.4f;
		// Outside the GARAGE pose, the new height takes effect when cameraAnimationForGarage next
		// reads targetHeight.
		if (cameraType == CameraType.GARAGE)
		{
			StartCoroutine(cameraAnimationForCarChange());
		}
	}
	
	IEnumerator cameraAnimationForCarChange()
	{
		var endPosition = new Vector3(0, targetHeight, 0);
		var startPosition = target.localPosition;
		var start = Time.time;
		while (Time.time < start + 0.5f){
			// The loop leaves the last value computed before 0.5 s elapsed, so the end position is
			// not snapped exactly.
			target.localPosition = Vector3.Lerp(startPosition, endPosition, (Time.time - start)/0.5f);
			yield return new WaitForEndOfFrame();
		}
	}
}
