/*
 * Lays out a fixed list of AI cars in four lanes at Start and then moves them every frame from the
 * shared game time, wrapping them ahead of the player. Start stacks one slot per car onto
 * whichever lane is currently shortest, using a random gap, and takes the longest lane's total as
 * the loop length. Each Update computes a car's z from game time times globalSpeed plus a sine
 * sway inside its slot. It then shifts the car by whole loop lengths so it stays at or beyond the
 * player's z minus 15, and each wrap rotates the lane.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MultiPlayerTrafficController : TrafficController 
{
	private float totalLength;
	public List<AIController> aiControllers;
	public GameObject aiPrefab;
	private float[] laneLengths;
	private float globalSpeed = 30f;

	/// <summary>
	/// Ties keep the lowest index, so with lengths {40, 90, 90, 10} this returns 1.
	/// </summary>
	private int longestLengthLane()
	{
		int resultIndex = 0;
		float longestLength = 0f;

		for(int i=0; i<4; i++)
		{
			if(longestLength < laneLengths[i])
			{
				longestLength = laneLengths[i];
				resultIndex = i;
			}
		}
		return resultIndex;
	}

	/// <summary>
	/// Restores a crashed car to a drivable, visible, scoring state, and clears its record of the
	/// wrap counts where it crashed.
	/// </summary>
	public override void makeReusable(AIController ai)
	{
		ai.isCrashed = false;
		ai.multiplayerCrashedOffsets = new List<int>();
		ai.isColliderEnabled = true;
		ai.yRotation = 0f;
		ai.currentBlinkDuration = 0f;
		ai.totalBlinkDuration = 0f;
		ai.canGiveScore = true;
		ai.aiTransform.eulerAngles = new Vector3 (0f, 0f, 0f);
		
		int rendererCount = ai.renderers.Length;
		
		for(int j=0; j<rendererCount; j++)
		{
			ai.renderers[j].enabled = true;
		}
		
		ai.switchStops(false);
		ai.switchSignals(false);
	}

	private void positionAICar(AIController ai, int index)
	{
		int leastLengthLane = shortestLengthLane();

		// The gap is the car's full length plus 70, randomised up to 150 more. A car with
		// halfLength 2 gets a gap between 74 and 224.
		float carDistance = ai.halfLength*2f + 70;
		float randomMax = carDistance + 150f;
		float randomCarDistance = UnityEngine.Random.Range(carDistance,randomMax);

		ai.currentLaneIndex = leastLengthLane;
		ai.trafficController = this;
		ai.multiplayerIndex = index;
		ai.Setup ();
		ai.isActive = true;

		ai.multiplayerSinOffset = UnityEngine.Random.Range(0f, 40f);

		// The sway range keeps the car's whole body inside its gap; the lane end is then advanced
		// past the gap for the next car.
		ai.multiplayerPositionMin = laneLengths[leastLengthLane] + ai.halfLength;
		ai.multiplayerPositionMax = laneLengths[leastLengthLane] + randomCarDistance - ai.halfLength;

		laneLengths[leastLengthLane] += randomCarDistance;
	}

	private int shortestLengthLane()
	{
		int resultIndex = 0;
		float shortestLength = 1000000.0f;
		
		for(int i=0; i<4; i++)
		{
			if(shortestLength > laneLengths[i])
			{
				shortestLength = laneLengths[i];
				resultIndex = i;
			}
		}
		return resultIndex;
	}

	private float sinPosition(AIController ai)
	{
		// Maps the sine from -1..1 onto 0..1 and then onto the range from min to max, with a
		// per-car phase offset.
		return (Mathf.Sin((GameController.multiplayerGameTime + ai.multiplayerSinOffset) * 0.1f) + 1f ) / 2f * (ai.multiplayerPositionMax - ai.multiplayerPositionMin) + ai.multiplayerPositionMin;
	}

	void Start () 
	{
		// The global generator is seeded from the game data while the lanes are built and then
		// restored, so the same seed gives the same layout.
		int seed = UnityEngine.Random.seed;
		UnityEngine.Random.seed = MultiplayerConnection.GameData.Seed;
		
		laneLengths = new float[4];
		for (int v = 0; v < aiControllers.Count; v++) 
		{
			positionAICar(aiControllers[v], v);
		}
		
		totalLength = laneLengths[longestLengthLane()];
		
		UnityEngine.Random.seed = seed;
	}
	
	void Update () {
		float offset = GameController.multiplayerGameTime * globalSpeed;
		float wrapReferenceZ = GameController.carController.getPosition().z - 15f;

		int prevOffset = 0;
		foreach(AIController ai in aiControllers)
		{
			float prevPos = ai.aiTransform.position.z;
			float sinPos = offset + sinPosition(ai);
			prevOffset = ai.multiplayerOffset;
			// Finds the smallest whole number of loops that puts the car at or past the reference.
			// With reference 100, sinPos 30 and loop 200: ceil(70/200) = 1, so pos = 230.
			ai.multiplayerOffset = Mathf.CeilToInt((wrapReferenceZ - sinPos) / totalLength);
			float pos = sinPos + ai.multiplayerOffset * totalLength;

			float xPos;
			// The double modulo keeps the lane non-negative for negative wrap counts: offset -1 on
			// lane 0 gives (-1 % 4 + 4) % 4 = 3.
			switch(((ai.multiplayerOffset + ai.currentLaneIndex)%4+4)%4)
			{
				case 0:
					xPos = -5.03f;
					break;
				case 1:
					xPos = -1.7f;
					break;
				case 2:
					xPos = 1.7f;
					break;
				default :
					xPos = 5.03f;
					break;
			}

			// Cars whose crash is recorded for this wrap count are left where they are.
			if(!ai.multiplayerCrashedOffsets.Contains(ai.multiplayerOffset))
			{
				// Entering a new wrap resets a crashed car, or allows an intact car to score
				// again.
				if(ai.multiplayerOffset != prevOffset)
				{
					if(ai.isCrashed)
					{
						makeReusable(ai);
					}
					else
					{
						ai.canGiveScore = true;
					}
				}
				ai.aiTransform.position = new Vector3(xPos, 0f, pos);
				// Speed is the frame's z movement per second, scaled by the constant 0.52.
				ai.speed = (pos - prevPos) / Time.deltaTime / 0.52f;
			}
		}
	}
}
