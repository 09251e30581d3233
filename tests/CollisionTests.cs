/*
 * Drives races through the Race and Host helpers and checks the outcomes. A slow rear-end hit is
 * small, a fast hit spends the extra life and a head-on hit ends the run. A near pass above 100
 * scores and shows a pooled notice that fades back into the pool. The opposite-lane notice shows
 * the running wrong-lane time until the car returns.
 */
using UnityEngine;
using Xunit;

public class CollisionTests
{
	[Fact]
	public void slowRearEndIsASmallHitFastOrHeadOnCrashesTakeTheExtraLifeThenEndTheRun()
	{
		// A car with an extra life, on a two-way road.
		CarController car = Race.startEmpty(LaneType.TWOLANES, "muscle");
		Assert.False(GameController.instance.crashParticle.isPlaying);
		AIController ai = Race.place(2, 0f, 5.5f, 15f);
		Assert.True(Race.until(() => ai.isCrashed, 1f));
		Assert.Equal(CarStatus.SMALL_HIT, car.carStatus);
		// The player is slower than the car it touched, the slow rear-end case of the test name,
		// so nothing is counted and the extra life stays.
		Assert.True(car.currentSpeed < ai.speed);
		Assert.Equal(0, GameController.crashCount);
		Assert.True(car.hasExtraLife);

		// Pushed into the wreck, then braking behind it: the wreck blinks out still in contact.
		Host.SetKey(KeyCode.UpArrow, true);
		Assert.True(Race.until(() => car.carStatus == CarStatus.BLINKING, 1f));
		Host.SetKey(KeyCode.UpArrow, false);
		Host.SetKey(KeyCode.DownArrow, true);
		// Two seconds is the limit for the blinking wreck to leave activeAI while the car brakes
		// behind it.
		Assert.True(Race.until(() => TrafficController.instance.activeAI.Count == 0, 2f));
		Host.SetKey(KeyCode.DownArrow, false);
		Host.SetKey(KeyCode.UpArrow, true);
		// Above 80, so the next contact is a fast hit rather than another small one.
		Assert.True(Race.until(() => car.currentSpeed > 80f, 15f));
		// Handed back, it is the next car placed, already touching: its hit is new.
		TrafficController.instance.usableAI.Remove(ai);
		TrafficController.instance.usableAI.Insert(0, ai);
		ai = Race.place(2, 0f, 4f, 30f);
		Assert.True(Race.until(() => ai.isCrashed, 1f));
		// This time the crash is counted and the extra life spent, yet the run goes on.
		Assert.Equal(1, GameController.crashCount);
		Assert.True(GameController.instance.crashParticle.isPlaying);
		Assert.False(car.hasExtraLife);
		Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
		Assert.True(InGameController.instance.brokenGlassLeft.activeSelf || InGameController.instance.brokenGlassRight.activeSelf);

		// Waits up to 6 s for the player to recover and the last wreck to clear before the head-on
		// car is placed.
		Assert.True(Race.until(() => car.carStatus == CarStatus.NORMAL && TrafficController.instance.activeAI.Count == 0, 6f));
		ai = Race.place(1, 0f, 30f, 30f, false);
		Assert.True(Race.until(() => ai.isCrashed, 2f));
		// With no extra life left, this second counted crash ends the run.
		Assert.Equal(2, GameController.crashCount);
		Assert.Equal(CarStatus.CRASHED, car.carStatus);
		Assert.Equal(GameStatus.ENDED, GameController.gameStatus);
		// Thrown backwards by the head-on hit, the wreck comes to rest.
		Assert.True(car.currentSpeed < 0f);
		// One second of game time is enough for the thrown-back wreck to come fully to rest.
		Host.Run(1f);
		Assert.Equal(0f, car.currentSpeed);
		Fixture.noErrors();
	}

	[Fact]
	public void passingCloseAbove100ScoresOncePerCarAndTheNoticeFadesBackToThePool()
	{
		CarController car = Race.startEmpty();
		InGameController inGame = InGameController.instance;
		// Close but slow: no near pass.
		Race.place(2, 2.5f, 3f, 10f);
		Host.Run(1.5f);
		// Below the 100 of the test name, so even a close car scores no near pass.
		Assert.Equal(0, GameController.nearPassCount);

		Host.SetKey(KeyCode.UpArrow, true);
		// Above 105 clears the 100 threshold with a margin before the passing cars are placed.
		Assert.True(Race.until(() => car.currentSpeed > 105f, 20f));
		Race.place(2, car.getPosition().x + 2.7f, 10f, 40f);
		Race.place(0, car.getPosition().x - 4f, 10f, 40f);
		float score = GameController.selfScore;
		Assert.True(Race.until(() => GameController.nearPassCount > 0, 2f));
		// The score must rise by at least the 10 that the notice shows.
		Assert.True(GameController.selfScore >= score + 10f);
		float passTime = Time.time;
		// One of the five pooled notices is in use; the count returns to 5 once it fades.
		Assert.Equal(4, inGame.notificationPool.Count);
		NotificationWidget notice = inGame.notificationsContainer.GetComponentsInChildren<NotificationWidget>()[0];
		Assert.Equal(NotificationType.NEAR_PASS, notice.notificationType);
		Assert.Equal("NEAR PASS +10", notice.notificationLabel.text);

		// The result is not asserted. Between 2.25 and 2.6 s after the pass the notice is
		// mid-fade, still active with alpha between 0.01 and 0.99, and by 2.6 s it is back in the
		// pool.
		Race.until(() => Time.time > passTime + 2.25f, 3f);
		Assert.True(notice.gameObject.activeSelf);
		Assert.InRange(notice.widget.color.a, 0.01f, 0.99f);
		Race.until(() => Time.time > passTime + 2.6f, 1f);
		Assert.False(notice.gameObject.activeSelf);
		Assert.Equal(5, inGame.notificationPool.Count);
		// Still 1 after more than two seconds, so the passed car was not scored again.
		Assert.Equal(1, GameController.nearPassCount);
		Assert.Empty(TrafficController.instance.activeAI);
		Fixture.noErrors();
	}

	[Fact]
	public void theOppositeLaneNoticeStaysWhileInTheWrongLaneThenFades()
	{
		CarController car = Race.startEmpty(LaneType.TWOLANES);
		InGameController inGame = InGameController.instance;
		Host.SetKey(KeyCode.LeftArrow, true);
		// Past x -3 the car is in the other lane of the two-lane road, so the wrong-lane timer
		// runs.
		Assert.True(Race.until(() => car.getPosition().x < -3f, 3f));
		Host.SetKey(KeyCode.LeftArrow, false);
		Host.Run(1.5f);
		NotificationWidget[] shown = inGame.notificationsContainer.GetComponentsInChildren<NotificationWidget>();
		Assert.Single(shown);
		Assert.Equal(NotificationType.OPPOSITE_DIRECTION, shown[0].notificationType);
		Assert.True(shown[0].widget.color.a > 0.9f);
		// The label shows the running duration with one decimal, e.g. 1.73 gives "1.7 s", read in
		// the same frame as the label.
		Assert.Equal(GameController.currentOppositeLaneDuration.ToString("0.0") + " s", shown[0].notificationLabel.text);
		Assert.True(GameController.currentOppositeLaneDuration > 1.5f);

		Host.SetKey(KeyCode.RightArrow, true);
		Assert.True(Race.until(() => car.getPosition().x > 0f, 3f));
		Host.SetKey(KeyCode.RightArrow, false);
		// 0.6 s after the car returns is enough for the fade to finish and the notice to rejoin
		// the pool of 5.
		Host.Run(0.6f);
		Assert.False(shown[0].gameObject.activeSelf);
		Assert.Equal(5, inGame.notificationPool.Count);
		// Back in the right lane the running duration resets to 0, while finalWrongLaneDuration
		// keeps the time spent, over 1.5 s.
		Assert.Equal(0f, GameController.currentOppositeLaneDuration);
		Assert.True(GameController.finalWrongLaneDuration > 1.5f);
		Fixture.noErrors();
	}
}
