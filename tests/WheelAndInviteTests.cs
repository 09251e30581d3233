/*
 * Drives the main menu's daily wheel and invite screen through xunit facts. Each fact opens the
 * menu, sets state on shared singletons such as DataController and ApplicationController, and
 * moves play time with Host.Run or Host.Step. It then checks labels, active flags and purchases.
 * The wheel facts reach the won piece through openWheel and spin. The invite facts point the game
 * at their own settings file or local listener before the menu opens, and wait on synced values
 * with Fixture.until. Every fact ends with Fixture.noErrors.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The daily wheel and the invite screen in the main menu scene.
/// </summary>
public class WheelAndInviteTests
{
	static MiniGameController openWheel(int seed, int tickets)
	{
		// Seeding before display fixes the wheel's draw for a given seed, which the facts that
		// assert the won piece type rely on.
		UnityEngine.Random.seed = seed;
		DataController.instance.tickets = tickets;
		MiniGameController miniGame = MiniGameController.instance;
		miniGame.display();
		return miniGame;
	}

	/// <summary>
	/// Spins with the swipe button and runs until the won piece is shown.
	/// </summary>
	static MiniGamePiece spin(MiniGameController miniGame)
	{
		miniGame.buttonSwipeClicked();
		// Waiting the whole spin plus 1.1 seconds lets the won piece settle and show before it is
		// read.
		Host.Run(miniGame.totalSpinDuration + 1.1f);
		return miniGame.winningPiece;
	}

	[Fact]
	public void aSpinSpendsATicketAndPaysWhatThePieceSaysAndNoTicketGivesThePopup()
	{
		MenuTests.openMenu();
		// Seed 7 with one ticket is expected to land on a coin piece.
		MiniGameController miniGame = openWheel(7, 1);
		miniGame.buttonSwipeClicked();
		Assert.True(miniGame.isBusy);
		// The ticket label drops to 0 as soon as the swipe starts, not when the spin ends.
		Assert.Equal("0", miniGame.ticketCountLabel.text);
		// Back is ignored while the spin runs, so the wheel stays open.
		miniGame.buttonBackClicked();
		Assert.True(MiniGameController.isOpen);

		// Just short of the full spin nothing is paid yet; the next 1.2 seconds pass the end.
		Host.Run(miniGame.totalSpinDuration - 0.1f);
		Assert.Equal(0, DataController.instance.coins);
		Host.Run(1.2f);
		MiniGamePiece won = miniGame.winningPiece;
		Assert.Equal(MiniGamePieceType.COIN, won.data.type);
		Assert.Equal(won.data.amount, DataController.instance.coins);
		Assert.True(won.collectButton.activeSelf);
		Assert.False(won.viewCarButton.activeSelf);
		// The shared coin label only catches up after the piece's waitDuration.
		Host.Run(won.data.waitDuration);
		Assert.Equal(won.data.amount.ToString("N0"), SharedMenusController.instance.coinLabel.text);

		won.buttonCollectClicked();
		Host.Run(1.1f);
		Assert.False(miniGame.isBusy);

		// A swipe without tickets: the strip is dragged, then snaps back under the popup.
		Host.SetMouse(new Vector3(900f, 360f, 0f), true);
		Host.Step();
		// With the only ticket spent, a press at x 900 and then fifteen held frames from 880 down
		// to 600 drag the strip without starting a spin.
		for (int x = 880; x >= 600; x -= 20)
		{
			Host.SetMouse(new Vector3(x, 360f, 0f), true);
			Host.Step();
		}
		Assert.False(miniGame.isBusy);
		// The strip snaps back to 0, and the popup says no tickets are left.
		Assert.Equal(0f, miniGame.pieces.anchoredPosition.x);
		Assert.Equal(I2.Loc.ScriptLocalization.noticketsleft, PopupController.instance.messageLabel.text);
		// The count still holds only the one real spin.
		Assert.Equal(1, DataController.instance.miniGameSpinCount);
		Fixture.noErrors();
	}

	[Fact]
	public void theSecondSpinGivesACarWhileTheGuaranteedCarIsNotOwnedAndWonItemsAreShownInTheGarage()
	{
		MenuTests.openMenu();
		DataController data = DataController.instance;
		CarData guaranteed = ApplicationController.instance.cars[Constants.guaranteedCar];
		guaranteed.isPurchased = true;
		// Spin count 1 makes this the second spin, and seed 2 is expected to give a tire while the
		// guaranteed car is owned.
		data.miniGameSpinCount = 1;
		MiniGameController miniGame = openWheel(2, 1);
		MiniGamePiece won = spin(miniGame);
		Assert.Equal(MiniGamePieceType.TIRE, won.data.type);
		CarData car = MiniGameController.unlockedCarModel;
		CarTire tire = MiniGameController.unlockedTireModel;
		Assert.True(car.isPurchased);
		Assert.NotEqual(0, tire.index);
		Assert.True(data.isGarageItemPurchased(car.model, tire));
		// Viewing the tire closes the wheel and opens the garage on that car with the won tire
		// selected.
		won.buttonViewTireClicked();
		Assert.False(MiniGameController.isOpen);
		Assert.Equal(car.model, GarageController.instance.shownCarModel);
		Assert.Same(tire, car.lastSelectedTire);
		Host.Run(1.1f);

		// The same draw on a second spin while the guaranteed car is not owned.
		guaranteed.isPurchased = false;
		// The first spin raised the count, so it is reset to make this the second spin again.
		data.miniGameSpinCount = 1;
		won = spin(openWheel(2, 1));
		Assert.Equal(MiniGamePieceType.CAR, won.data.type);
		Assert.True(guaranteed.isPurchased);
		Assert.True(won.viewCarButton.activeSelf);
		won.buttonViewCarClicked();
		Assert.False(MiniGameController.isOpen);
		Assert.Equal(guaranteed.model, GarageController.instance.shownCarModel);
		// One frame lets the garage put the car model under carPosition.
		Host.Step();
		Assert.Equal(guaranteed.model, GarageController.instance.carPosition.GetComponentInChildren<CarController>().model);
		Fixture.noErrors();
	}

	[Fact]
	public void inviteShowsTheLinkAndASyncedCountAboveTwoUnlocksTheCarOnce()
	{
		string settings = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
		string template = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json"));
		Action<int> setCount = delegate(int count)
		{
			// Each call rewrites the whole file from the template, swapping the exact zero-count
			// text for the given count.
			File.WriteAllText(settings, template.Replace("\"campaignAudiR8Count\": 0", "\"campaignAudiR8Count\": " + count));
		};
		setCount(1);
		GameServer server = null;
		MenuTests.openMenu(delegate { server = MenuRun.startServer(settings); });
		SyncedData synced = ApplicationController.instance.syncedData;
		// Waits for the menu's sync to bring in count 1.
		Fixture.until(() => synced.campaignAudiR8Count == 1);

		InviteController invite = InviteController.instance;
		// The screen opens only after a second of play time, not on the call.
		InviteController.display();
		Assert.False(InviteController.isOpen);
		Host.Run(1f);
		Assert.True(InviteController.isOpen);
		Assert.Equal(synced.campaignAudiR8Link, invite.linkText.text);
		// A count of 1 fills only the first of the three keys.
		Assert.Equal(new[] { 1f, 0f, 0f }, Array.ConvertAll(invite.keyOn, key => key.fillAmount));
		Assert.False(invite.appIcons[0].gameObject.activeSelf);

		CarData audi = ApplicationController.getCarWithModel("audi_r8");
		// A count of 3 is above two, so the next settings sync unlocks audi_r8 and shows the popup
		// with 3 in place of %1.
		setCount(3);
		synced.SyncWithWeb(SyncType.SETTINGS);
		Fixture.until(() => audi.isPurchased);
		Assert.Equal(I2.Loc.ScriptLocalization.unlockedcarwithinvites.Replace("%1", "3"), PopupController.instance.messageLabel.text);
		Host.Click(MenuTests.popupButton(0).gameObject);
		Assert.False(InviteController.isOpen);
		Assert.Equal("audi_r8", GarageController.instance.shownCarModel);

		// Syncing 4 changes the count but shows no second popup, so the unlock happens once.
		setCount(4);
		synced.SyncWithWeb(SyncType.SETTINGS);
		Fixture.until(() => synced.campaignAudiR8Count == 4);
		Assert.False(PopupController.instance.container.activeSelf);
		server.Stop();
		File.Delete(settings);
		Fixture.noErrors();
	}

	/// <summary>
	/// The server stand-in keeps no record of the batches it hands out, so a listener of the
	/// test's own takes the requests in its place.
	/// </summary>
	[Fact]
	public void theEmailButtonAsksForABatchWithTheUsersIdAndPass()
	{
		int port = MenuRun.freePort();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		ConcurrentQueue<string> requests = new ConcurrentQueue<string>();
		// The background loop records each request as path, "?" and body, and answers each with a
		// one-byte body.
		Task.Run(delegate
		{
			while (listener.IsListening)
			{
				HttpListenerContext context = listener.GetContext();
				requests.Enqueue(context.Request.Url.AbsolutePath + "?" + new StreamReader(context.Request.InputStream).ReadToEnd());
				context.Response.Close(new byte[] { 65 }, false);
			}
		});

		MenuTests.openMenu(delegate
		{
			// The URL and credentials are set inside openMenu's delegate, so the game uses them
			// from the start.
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
			DataController.instance.user_id = 1001;
			DataController.instance.pass = "secret";
		});
		InviteController.instance.buttonEmailClicked();
		Fixture.until(() => Array.Exists(requests.ToArray(), request => request.StartsWith("/cmd/getbatch")));
		listener.Stop();
		// The batch request is expected to send user_id and pass as its form body.
		Assert.Contains("/cmd/getbatch?user_id=1001&pass=secret", requests);
		Fixture.noErrors();
	}

	[Fact]
	public void theInviteScreenFillsEveryKeyWhenTheCountPassesThem()
	{
		MenuTests.openMenu();
		// A count of 4 reaches past the third key, so all three fill.
		ApplicationController.instance.syncedData.campaignAudiR8Count = 4;
		InviteController.display();
		Host.Run(1f);
		Assert.Equal(new[] { 1f, 1f, 1f }, Array.ConvertAll(InviteController.instance.keyOn, key => key.fillAmount));
		Fixture.noErrors();
	}
}
