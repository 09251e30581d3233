/*
 * Checks the game's data objects after Fixture.start. It covers car upgrade stats and prices,
 * purchase state and per-car colour and tire choices, and coin transactions and the ticket event.
 * It also covers distance high scores, and store pack lookup with prices replaced by an inventory
 * query result.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Car data, player data and store packs, as the user data object holds them.
/// </summary>
public class DataTests
{
	[Fact]
	public void carStatsAndPricesFollowTheStoredUpgradeLevels()
	{
		Fixture.start();
		CarData car = ApplicationController.getCarWithModel("muscle");
		// These are level-0 values, the base that the later sums add to.
		Assert.Equal(195f, car.upgradedMaxSpeed);
		Assert.Equal(4000, car.upgradeAccelerationPrice);

		car.increaseAccelerationUpgradeLevel();
		car.increaseAccelerationUpgradeLevel();
		car.increaseHandlingUpgradeLevel();
		car.increaseBrakingUpgradeLevel();
		car.increaseMaxSpeedUpgradeLevel();
		car.increaseNitroUpgradeLevel();

		// Each expected value is base plus the gain of the levels bought. Two acceleration steps
		// add 6, and one step adds 7.5 to handling and braking and 7.8 to max speed. The third
		// argument compares to 3 decimals.
		Assert.Equal(45f + 6f, car.upgradedAcceleration, 3);
		Assert.Equal(120f + 7.5f, car.upgradedHandling, 3);
		Assert.Equal(150f + 7.5f, car.upgradedBraking, 3);
		Assert.Equal(195f + 7.8f, car.upgradedMaxSpeed, 3);
		Assert.Equal(5f, car.upgradedNitro, 3);
		// 40000/10 + 2 * 40000/20 = 8000; braking 40000/15 + 40000/30 = 4000; nitro 8000 + 4000.
		Assert.Equal(8000, car.upgradeAccelerationPrice);
		Assert.Equal(4000, car.upgradeBrakingPrice);
		Assert.Equal(12000, car.upgradeNitroPrice);
	}

	[Fact]
	public void purchaseAndLastSelectionsAreKeptPerCar()
	{
		Fixture.start();
		CarData free = ApplicationController.getCarWithModel("hatchback");
		CarData muscle = ApplicationController.getCarWithModel("muscle");
		Assert.True(free.isPurchased);
		Assert.False(muscle.isPurchased);
		muscle.isPurchased = true;
		Assert.True(muscle.isPurchased);

		// Before any choice the last colour is the first available one, the same object rather
		// than an equal copy.
		Assert.Same(muscle.availableColors[0], muscle.lastSelectedColor);
		muscle.lastSelectedColor = muscle.availableColors[1];
		muscle.lastSelectedTire = muscle.availableTires[2];
		Assert.Same(muscle.availableColors[1], muscle.lastSelectedColor);
		Assert.Same(muscle.availableTires[2], muscle.lastSelectedTire);
		// Changing muscle's choices leaves the hatchback's first colour in place, so selections
		// are kept per car.
		Assert.Same(free.availableColors[0], free.lastSelectedColor);
	}

	[Fact]
	public void coinsRecordTheirTransactionsAndTicketsRaiseTheirEvent()
	{
		Fixture.start();
		DataController data = DataController.instance;
		data.addCoins(1000, DataController.CoinTransactionType.MINIGAME);
		data.removeCoins(300, DataController.CoinTransactionType.LEVELPURCHASE);
		Assert.Equal(700, data.coins);
		// The log is JSON text holding the type, the signed amount (-300 for a removal) and the
		// resulting balance of 700.
		Assert.Contains("\"type\":\"LEVELPURCHASE\",\"amount\":-300,\"balance\":700", data.latestCointransactions);

		int raised = 0;
		DataController.ticketsChangedHandler handler = delegate { raised++; };
		DataController.ticketsChanged += handler;
		// One += of 2 raises ticketsChanged once. The handler is removed before the check, so the
		// static event keeps no handler from this test.
		data.tickets += 2;
		DataController.ticketsChanged -= handler;
		Assert.Equal(1, raised);
		Assert.Equal(2, data.tickets);

		// For distance 1 a lower value is the better score: 40 is set, 41 is refused and 39
		// replaces 40.
		Assert.True(data.setHighScoreForDistance(1, 40f));
		Assert.False(data.setHighScoreForDistance(1, 41f));
		Assert.True(data.setHighScoreForDistance(1, 39f));
	}

	[Fact]
	public void storePacksAreFoundByIdWithTheStoredPriceUntilALivePriceIsKnown()
	{
		Fixture.start();
		StoreData store = ApplicationController.instance.storeData;
		Assert.Equal(30000, store.getCoinPackWithID("coins_medium").coins);
		Assert.Equal("$4.99", store.getCoinPackWithID("coins_medium").price);
		Assert.Equal(10, store.getTicketPackWithID("tickets_large").ticket);
		// Unknown ids give null for both pack kinds.
		Assert.Null(store.getCoinPackWithID("coins_unknown"));
		Assert.Null(store.getTicketPackWithID("tickets_unknown"));

		// Only coins_medium gets a live price from this inventory result. The price string is kept
		// as given, currency and comma included, and coins_small keeps its stored $0.99.
		GarnodorManager.raiseQueryInventorySucceeded(new CyraRex.QueryInventoryResult
		{
			skus = new System.Collections.Generic.List<CyraRex.SkuInfo> { new CyraRex.SkuInfo { productId = "coins_medium", price = "4,49 €" } }
		});
		Assert.Equal("4,49 €", store.getCoinPackWithID("coins_medium").price);
		Assert.Equal("$0.99", store.getCoinPackWithID("coins_small").price);
	}
}
