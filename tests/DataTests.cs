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
		CarData car = ApplicationController.getCarWithModel("sedan");
		Assert.Equal(170f, car.upgradedMaxSpeed);
		Assert.Equal(1500, car.upgradeAccelerationPrice);

		car.increaseAccelerationUpgradeLevel();
		car.increaseAccelerationUpgradeLevel();
		car.increaseHandlingUpgradeLevel();
		car.increaseBrakingUpgradeLevel();
		car.increaseMaxSpeedUpgradeLevel();
		car.increaseNitroUpgradeLevel();

		Assert.Equal(35f + 6f, car.upgradedAcceleration, 3);
		Assert.Equal(110f + 7.5f, car.upgradedHandling, 3);
		Assert.Equal(130f + 7.5f, car.upgradedBraking, 3);
		Assert.Equal(170f + 7.8f, car.upgradedMaxSpeed, 3);
		Assert.Equal(4f, car.upgradedNitro, 3);
		// 15000/10 + 2 * 15000/20 = 3000; braking 15000/15 + 15000/30 = 1500; nitro 3000 + 1500.
		Assert.Equal(3000, car.upgradeAccelerationPrice);
		Assert.Equal(1500, car.upgradeBrakingPrice);
		Assert.Equal(4500, car.upgradeNitroPrice);
	}

	[Fact]
	public void purchaseAndLastSelectionsAreKeptPerCar()
	{
		Fixture.start();
		CarData free = ApplicationController.getCarWithModel("hatchback");
		CarData sedan = ApplicationController.getCarWithModel("sedan");
		Assert.True(free.isPurchased);
		Assert.False(sedan.isPurchased);
		sedan.isPurchased = true;
		Assert.True(sedan.isPurchased);

		Assert.Same(sedan.availableColors[0], sedan.lastSelectedColor);
		sedan.lastSelectedColor = sedan.availableColors[1];
		sedan.lastSelectedTire = sedan.availableTires[2];
		Assert.Same(sedan.availableColors[1], sedan.lastSelectedColor);
		Assert.Same(sedan.availableTires[2], sedan.lastSelectedTire);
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
		Assert.Contains("\"type\":\"LEVELPURCHASE\",\"amount\":-300,\"balance\":700", data.latestCointransactions);

		int raised = 0;
		DataController.ticketsChangedHandler handler = delegate { raised++; };
		DataController.ticketsChanged += handler;
		data.tickets += 2;
		DataController.ticketsChanged -= handler;
		Assert.Equal(1, raised);
		Assert.Equal(2, data.tickets);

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
		Assert.Null(store.getCoinPackWithID("coins_unknown"));
		Assert.Null(store.getTicketPackWithID("tickets_unknown"));

		GarnodorManager.raiseQueryInventorySucceeded(new CyraRex.QueryInventoryResult
		{
			skus = new System.Collections.Generic.List<CyraRex.SkuInfo> { new CyraRex.SkuInfo { productId = "coins_medium", price = "4,49 €" } }
		});
		Assert.Equal("4,49 €", store.getCoinPackWithID("coins_medium").price);
		Assert.Equal("$0.99", store.getCoinPackWithID("coins_small").price);
	}
}
