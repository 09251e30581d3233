/*
 * Spawns and recycles AI traffic around the player's car. Start takes the AI children as a pool in
 * usableAI and derives a speed range from the player car. Update then places one pooled car at a
 * time ahead of the player when there is room. placeCar moves a car into activeAI and makeReusable
 * moves it back, so every car sits in exactly one of the two lists. The getAICarInArea and
 * getNextCar queries search only activeAI, lane by lane.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TrafficController : MonoBehaviour
{
	public List<AIController> activeAI;
	public List<AIController> usableAI;
	public int maxAICount = 5;
	public float[] lanePositions;
	public float AISpawnInterval = 0.4f;
	private float nextAISpawnTime;
	private CarController carController;
	private float minSpeed;
	private float maxSpeed;
	private float minSpawnDistance = 145f;
	private float maxSpawnDistance = 160f;
	
	private static TrafficController _instance;
	
	/// <summary>
	/// Returns the rearmost car in the lane that overlaps the window from the given car's front or
	/// rear (per the sign of begin) to its front plus end, or null.
	/// </summary>
	public AIController getAICarInArea(int laneIndex, float firstCarZ, float frontLength, float halfLength, float begin, float end)
	{
		// Example: firstCarZ 100, frontLength 2, halfLength 2, begin -5, end 20 gives a window
		// from 93 to 122. A car at z 110 with halfLength 2 spans 108 to 112 and overlaps it.
		float carFrontZ = firstCarZ + frontLength;
		float carRearZ = firstCarZ - halfLength;
		float windowStartZ;
		if (begin < 0)
			windowStartZ = carRearZ + begin;
		else
			windowStartZ = carFrontZ + begin;
		float windowEndZ = carFrontZ + end;
		int rearmostIndex = 0;
		float smallestZ = float.MaxValue;
		float aiZ = 0;
		float aiFrontZ = 0;
		float aiRearZ = 0;
		for (int i = 0; i < activeAI.Count; i++)
		{
			if (activeAI[i].currentLaneIndex == laneIndex)
			{
				aiZ = activeAI[i].transform.position.z;
				aiFrontZ = aiZ + activeAI[i].halfLength;
				aiRearZ = aiZ - activeAI[i].halfLength;

				if (windowStartZ <= aiFrontZ && windowEndZ >= aiRearZ)
				{
					// float.MaxValue marks "nothing found yet", so a rear edge below zero still
					// counts as a match.
					if (aiRearZ < smallestZ)
					{
						smallestZ = aiRearZ;
						rearmostIndex = i;
					}
				}
			}
		}
		if (smallestZ < float.MaxValue)
			return activeAI[rearmostIndex];
		else
			return null;
	}

	/// <summary>
	/// Finds the nearest car in the same lane ahead in this car's direction of travel: larger z for
	/// same-direction cars, smaller z for oncoming ones. The comparisons are strict, so a car never
	/// returns itself. Cars 10000 or more away are ignored, and null means nothing was found.
	/// </summary>
	public AIController getNextCar(AIController thisCar)
	{
		int thisLane = thisCar.currentLaneIndex;
		float thisZ = thisCar.aiTransform.position.z;
		float smallestDistance = 10000f;

		AIController closest = null;

		float otherZ = 0;
		for (int i = 0; i < activeAI.Count; i++)
		{
			if (activeAI[i].currentLaneIndex == thisLane)
			{
				otherZ = activeAI[i].aiTransform.position.z;
				
				if (thisCar.isSameDirection)
				{
					if (otherZ > thisZ && otherZ - thisZ < smallestDistance)
					{
						smallestDistance = otherZ - thisZ;
						closest = activeAI[i];
					}
				}
				else
				{
					if (otherZ < thisZ && thisZ - otherZ < smallestDistance)
					{
						smallestDistance = thisZ - otherZ;
						closest = activeAI[i];
					}
				}
			}
		}
		return closest;
	}

	/// <summary>
	/// Raises the cap by one every 25 seconds. Once the cap goes past 14 it drops to 6, so starting
	/// from 5 it goes 6, 7, …, 14, 6, ….
	/// </summary>
	private System.Collections.IEnumerator increaseMaxAICount()
	{
		while (true)
		{
			yield return new WaitForSeconds(25);
			maxAICount++;

			if (maxAICount > 14)
				maxAICount = 6;
		}
	}

	/// <summary>
	/// Rejects a spot if any active car in the lane comes within 15 units of the new car's extent.
	/// Example: a new car at 150 with halfLength 2 spans 148–152. Another car at 165 spans 163–167,
	/// and 152 ≥ 148 makes the spot unsuitable; a car at 170 (168–172) would allow it.
	/// </summary>
	private bool isPositionSuitable(int laneIndex, float positionZ, AIController ai)
	{
		float frontZ;
		float rearZ;

		if (laneIndex < 2 && ApplicationController.laneType == LaneType.TWOLANES)
		{
			frontZ = positionZ + ai.halfLength;
			rearZ = positionZ - ai.halfLength;
		}
		else
		{
			frontZ = positionZ + ai.halfLength;
			rearZ = positionZ - ai.halfLength;
		}

		for (int i = 0; i < activeAI.Count; i++)
		{
			if (activeAI[i].currentLaneIndex == laneIndex)
			{
				float otherZ = activeAI[i].transform.position.z;
				float otherFrontZ;
				float otherRearZ;
				
				if (laneIndex < 2 && ApplicationController.laneType == LaneType.TWOLANES)
				{
					otherFrontZ = otherZ + activeAI[i].halfLength;
					otherRearZ = otherZ - activeAI[i].halfLength;
				}
				else
				{
					otherFrontZ = otherZ + activeAI[i].halfLength;
					otherRearZ = otherZ - activeAI[i].halfLength;
				}

				if (rearZ <= otherFrontZ + 15 && frontZ >= otherRearZ - 15)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Parks the car at z -200 and moves it back to the pool.
	/// </summary>
	public virtual void makeReusable(AIController ai)
	{
		ai.transform.position = new Vector3(0, 0, -200);
		ai.isActive = false;
		activeAI.Remove(ai);
		usableAI.Add(ai);
	}

	private void placeCar(AIController ai, int laneIndex, float speed, float distance)
	{
		usableAI.Remove(ai);
		activeAI.Add(ai);
		ai.currentLaneIndex = laneIndex;

		// Places the car distance units ahead of the player on the given lane's x position, so
		// lanePositions needs an entry for every lane index that is spawned.
		ai.transform.position = new Vector3(lanePositions[laneIndex], 0, carController.transform.position.z + distance);

		// In two-lane mode, lanes 0 and 1 carry oncoming traffic, which never switches lanes and
		// is kept between 25 and 33 in speed.
		if (ApplicationController.laneType == LaneType.TWOLANES && laneIndex < 2)
		{
			ai.willSwitchLane = false;
			ai.setSameDirection(false);
			ai.speed = Mathf.Clamp(speed, 25, 33);
		}
		else
		{
			ai.speed = speed;
			ai.setSameDirection(true);
			// A car that can switch lanes gets a 1 in 7 chance to do so.
			if (ai.canSwitchLane && UnityEngine.Random.Range(0, 7) == 0)
				ai.willSwitchLane = true;
			else
				ai.willSwitchLane = false;
		}
		// The car's state is cleared before isActive is set, so it never runs with leftover crash
		// or blink state.
		resetAI(ai);
		ai.isActive = true;
	}

	private void resetAI(AIController ai)
	{
		ai.didSwitchLane = false;
		ai.isCrashed = false;
		ai.yRotation = 0;
		ai.currentBlinkDuration = 0;
		ai.totalBlinkDuration = 0;
		ai.canGiveScore = true;
		foreach(Renderer r in ai.renderers)
			r.enabled = true;
		ai.switchStops(false);
		ai.switchSignals(false);
	}

	public void resetTraffic()
	{
		// Iterates backwards because makeReusable removes entries from activeAI.
		for (int i = activeAI.Count - 1; i >= 0; i--)
		{
			makeReusable(activeAI[i]);
		}
		nextAISpawnTime = 0;
		if (ApplicationController.gameType != GameType.FREE_RIDE)
			maxAICount = 5;
	}
	
	void Start()
	{
		carController = GameController.carController;

		if (ApplicationController.gameType != GameType.FREE_RIDE)
			StartCoroutine(increaseMaxAICount());

		for (int i = 0; i < transform.childCount; i++)
		{
			AIController ai = transform.GetChild(i).GetComponent<AIController>();
			usableAI.Add(ai);
			ai.trafficController = this;
			ai.Setup();
		}

		if (ApplicationController.gameType == GameType.FREE_RIDE)
		{
			// In free ride the player car's top speed is scaled by 0.6 + 0.4 × freeModeSpeed. For
			// example, top speed 200 with freeModeSpeed 1 gives traffic speeds from 150 to 190.
			minSpeed = carController.cachedCarData.upgradedMaxSpeed * (GameController.instance.freeModeSpeed * 0.4f + 0.6f) - 50;
			maxSpeed = carController.cachedCarData.upgradedMaxSpeed * (GameController.instance.freeModeSpeed * 0.4f + 0.6f) - 10;
		}
		else
		{
			// Example: top speed 200 gives traffic speeds from 50 to 90.
			minSpeed = 10 + carController.cachedCarData.upgradedMaxSpeed / 5.0f;
			maxSpeed = 50 + carController.cachedCarData.upgradedMaxSpeed / 5.0f;
		}
		resetTraffic();
	}
	
	void Update()
	{
		if (GameController.gameStatus == GameStatus.INGAME && activeAI.Count < maxAICount && Time.time > nextAISpawnTime)
		{
			// Random.Range with ints excludes the upper bound, so lanes 0–3 are picked.
			int laneIndex = UnityEngine.Random.Range(0, 4);
			int randomIndex = UnityEngine.Random.Range(0, usableAI.Count);
			float distance = UnityEngine.Random.Range(minSpawnDistance, maxSpawnDistance);
			if (isPositionSuitable(laneIndex, carController.transform.position.z + distance, usableAI[randomIndex]))
			{
				// The spawn timer moves forward only when a car is placed, so a rejected spot is
				// retried with new random values on the next frame.
				nextAISpawnTime = Time.time + AISpawnInterval;
				placeCar(usableAI[randomIndex], laneIndex, UnityEngine.Random.Range(minSpeed, maxSpeed), distance);
			}
		}
	}
	
	/// <summary>
	/// Finds the scene's TrafficController the first time it is requested and caches it.
	/// </summary>
	public static TrafficController instance
	{
		get
		{
			if (_instance == null)
				_instance = GameObject.FindObjectOfType<TrafficController>();
			return _instance;
		}
	}
}
