/*
 * Drives single-player runs on an empty road and checks the car against fixed numbers: the gear
 * sequence, top speed, score rate, nitro cap and braking floor, then the camera's placement for
 * each camera index and its drift near the road side. Each test starts its own scene through
 * Race.startEmpty, steps frames at sixty a second and ends by checking that no exception was
 * logged.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DrivingTests
{
	[Fact]
	public void gasClimbsTheGearsBrakeStopsAtBaseSpeedNitroLiftsTheCap()
	{
		// The fastest car: top speed 220, five seconds of nitro.
		CarController car = Race.startEmpty(model: "audi_r8");
		Host.SetKey(KeyCode.UpArrow, true);
		List<int> gears = new List<int> { Race.gear(car) };
		float top = 0f;
		// 60 * 50 frames is fifty seconds of stepping; gears records a gear only when it differs
		// from the last entry, so the list holds the sequence of changes.
		for (int i = 0; i < 60 * 50; i++)
		{
			Host.Step();
			if (Race.gear(car) != gears[gears.Count - 1])
				gears.Add(Race.gear(car));
			top = Mathf.Max(top, car.currentSpeed);
			// The score must stay at zero for as long as the highest speed so far is 60 or less.
			if (top <= 60f)
				Assert.Equal(0f, GameController.selfScore);
		}
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, gears);
		Assert.InRange(top, 219.5f, 220f);
		// At 220 the score grows by 220³ / 10⁶, about 10.6, a second.
		float score = GameController.selfScore;
		Host.Run(1f);
		Assert.InRange(GameController.selfScore - score, 10.3f, 10.7f);

		// The exhaust flames burn only while nitro does.
		System.Func<bool, bool> flames = burning => System.Array.TrueForAll(car.exhaustControllers, exhaust => exhaust.flame.isPlaying == burning);
		Assert.True(flames(false));
		Host.SetKey(KeyCode.Space, true);
		Assert.True(Race.until(() => GameController.isNitroActive, 0.1f));
		Assert.True(Race.until(() => flames(true), 0.1f));
		Assert.True(Race.until(() => !GameController.isNitroActive, 6f));
		Assert.True(Race.until(() => flames(false), 0.1f));
		// When nitro ends, the speed sits about 50 above the 220 top speed reached without it.
		Assert.InRange(car.currentSpeed, 269.5f, 270f);
		Host.SetKey(KeyCode.Space, false);

		Host.SetKey(KeyCode.UpArrow, false);
		Host.SetKey(KeyCode.DownArrow, true);
		float last = car.currentSpeed;
		for (int i = 0; i < 60 * 5; i++)
		{
			Host.Step();
			Assert.True(car.currentSpeed <= last);
			last = car.currentSpeed;
		}
		// Braking from about 270 for five seconds must end at exactly 25 and in first gear, and
		// the loop above checks that the speed never rises on any frame.
		Assert.Equal(25f, car.currentSpeed);
		Assert.Equal(1, Race.gear(car));
		Fixture.noErrors();
	}

	[Fact]
	public void cameraFollowsTheCarAndShakesWhenItHitsTheRoadSide()
	{
		CarController car = Race.startEmpty();
		Transform camera = Camera.main.transform;
		Host.SetKey(KeyCode.UpArrow, true);
		Host.SetKey(KeyCode.LeftArrow, true);
		Host.Run(1f);
		Vector3 position = car.getPosition();
		Assert.True(position.x < -1f);
		// Camera index 0 sits 3.5 up and 7.5 behind the car, on the car's own x, and is pitched 12
		// degrees.
		Assert.Equal(new Vector3(position.x, 3.5f, position.z - 7.5f), camera.position);
		Assert.Equal(12f, camera.eulerAngles.x, 3);
		Assert.Equal(60f, Camera.main.fieldOfView);

		// The high camera stays over the road's middle and tilts the car less.
		CameraController.instance.currentCameraIndex = 1;
		Host.Step();
		Assert.Equal(new Vector3(0f, 7f, car.getPosition().z - 11f), camera.position);
		Assert.Equal(55f, Camera.main.fieldOfView);
		Assert.Equal(0.6f, car.zRotationCameraMultiplier);

		CameraController.instance.currentCameraIndex = 0;
		Assert.True(Race.until(() => car.getPosition().x <= -6f, 3f));
		float speed = car.currentSpeed + 15f;
		float offset = camera.position.x - car.getPosition().x;
		Assert.NotEqual(0f, offset);
		// Near the road side the camera x is off the car's x by a nonzero amount of at most 0.004
		// per unit of speed plus 15, so at speed 100 it is at most 0.46; 0.35 seconds later it is
		// back on the car's x.
		Assert.True(Mathf.Abs(offset) <= speed * 0.004f);
		Host.Run(0.35f);
		Assert.Equal(car.getPosition().x, camera.position.x);
		Fixture.noErrors();
	}
}
