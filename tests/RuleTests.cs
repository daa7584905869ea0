// The rules, branches and error paths the jobs rest on.
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	[Fact]
	public void ExactlyEnoughCoinsBuyAndOneTooFewDoNot()
	{
		Garage();
		Do("PlayOnClick", "OneWayOnClick");
		// The total is exactly snow's price, so the buy goes through and leaves 0.
		GameManager.totalAmount = GameManager.locationPrice[2];
		Do("SnowOnClick", "YesOnClick");
		Assert.Equal(0, GameManager.totalAmount);
		Assert.Equal(1, GameManager.locations[2]);

		// One coin short of rain's price: the buy is refused and nothing is taken.
		GameManager.totalAmount = GameManager.locationPrice[3] - 1;
		Do("RainOnClick", "YesOnClick");
		Assert.Equal(GameManager.NotEnoughMoney, Text("lblMessage"));
		Assert.Equal(0, GameManager.locations[3]);
		Assert.Equal(GameManager.locationPrice[3] - 1, GameManager.totalAmount);
	}

	[Fact]
	public void AnUpgradeStopsAtItsMaximumAndShowsMax()
	{
		Garage();
		GameManager.totalAmount = 1000;
		// The speed is set 5 below its maximum, so one +5 upgrade reaches it. At the maximum the
		// rate label shows max and the price is hidden.
		GameManager.playerSpeeds[0] = GameManager.playerMaximumSpeeds[0] - 5;
		Do("UpgradeOnClick", "UpgradeButton0Click", "YesOnClick");
		Assert.Equal(GameManager.playerMaximumSpeeds[0], GameManager.playerSpeeds[0]);
		Assert.Equal(GameManager.max, Text("lblUpgradeSpeedRate"));
		Assert.False(Shown("lblUpgradePrice0"));

		// At the maximum a click opens no prompt and charges nothing, so the total is 1000 less
		// the single 300 upgrade.
		Do("UpgradeButton0Click");
		Assert.False(Shown("pnlMessage"));
		Assert.Equal(700, GameManager.totalAmount);

		// The next vehicle is not at its maximum, so it shows +5 and its price again.
		Do("PlayerNextOnClick");
		Assert.Equal("+5", Text("lblUpgradeSpeedRate"));
		Assert.True(Shown("lblUpgradePrice0"));
	}

	[Fact]
	public void BrowsingStopsAtTheFirstAndTheLastVehicle()
	{
		Garage();
		// Back at index 0 stays at 0 and shows the disabled back graphic.
		Do("PlayerBackOnClick");
		Assert.Equal(0, GameManager.playerIndex);
		Assert.True(Shown("txtPlayerBackDisabled"));
		Assert.False(Shown("txtPlayerBack"));

		GameManager.playerIndex = GameManager.playerCount - 1;
		// From playerCount - 1, two Next clicks stop at playerCount. The last vehicle therefore
		// has index playerCount and is named P followed by playerCount + 1.
		Do("PlayerNextOnClick", "PlayerNextOnClick");
		Assert.Equal(GameManager.playerCount, GameManager.playerIndex);
		Assert.True(Shown("P" + (GameManager.playerCount + 1)));
		Assert.True(Shown("txtPlayerNextDisabled"));
		Assert.False(Shown("txtPlayerNext"));
	}

	[Fact]
	public void TheCustomColourIsChargedOnEveryPurchase()
	{
		Garage();
		GameManager.totalAmount = 1000;
		// Preset 9 is the custom colour, which opens the ColorPicker.
		Do("ItemColor9OnClick");
		Assert.True(Shown("ColorPicker"));
		// The pick command sets the custom red, green and blue.
		Do("pick 0.5 0.25 0", "BuyOnClick", "YesOnClick");
		Assert.Equal(new Color(0.5f, 0.25f, 0f), Paint("P1"));
		Assert.Equal(0.25f, GameManager.playerColorG);
		Do("pick 0 0 1", "BuyOnClick", "YesOnClick");
		Assert.Equal(0, GameManager.totalAmount);
		// Two buys take 1000 to 0, and preset 9 is never marked owned, so each new pick is charged
		// again.
		Assert.Equal(0, GameManager.playerColors[9]);
	}

	[Fact]
	public void DecliningOrFailingAnOfferRestoresTheStoredChoice()
	{
		Garage();
		GameManager.totalAmount = 0;
		Do("DecalOnClick", "ItemDecal4OnClick", "CancelOnClick");
		// With 0 coins, Cancel puts back decal 1, the stored decal on a fresh start.
		Assert.Equal("Decal1", Decal());

		Do("PaintOnClick", "ItemColor5OnClick", "BuyOnClick", "NoOnClick");
		Assert.Equal(GameManager.colors[0], Paint("P1"));

		// A Yes with no coins, then OK, puts back wheel 0 and shows the Play button again.
		Do("WheelOnClick", "ItemWheel4OnClick", "BuyOnClick", "YesOnClick", "OkOnClick");
		Assert.True(Shown("Wheel0"));
		Assert.False(Shown("Wheel4"));
		Assert.True(Shown("btnPlay"));
	}

	[Fact]
	public void TheInterstitialShowsOnceTheCounterPassesItsMaximum()
	{
		Start(RuntimePlatform.Android);
		GameManager.interstitialMax = 3;
		GameManager.interstitialCount = 2;
		// With the count at 2 and the maximum 3, a click raises the count to 3 without an ad.
		Assert.DoesNotContain("interstitial", Do("OkOnClick"));
		Assert.Equal(3, GameManager.interstitialCount);

		GameManager.interstitialCount = 3;
		// At 3, the next click passes the maximum, so the ad shows and the count resets to 0.
		Assert.Contains("ad: interstitial shown", Do("OkOnClick"));
		Assert.Equal(0, GameManager.interstitialCount);
	}

	[Fact]
	public void ClicksBehindAnOpenPromptAreIgnored()
	{
		Start();
		// While the exit prompt is open, Rate and Play do nothing.
		Assert.DoesNotContain("opens", Do("ExitOnClick", "RateOnClick", "PlayOnClick"));
		Assert.Equal("MainMenu", Scene);

		// While the vehicle lock prompt is open in the garage, Next is ignored.
		Do("NoOnClick", "PlayOnClick", "VehicleLockOnClick", "PlayerNextOnClick");
		Assert.Equal(0, GameManager.playerIndex);

		// While the two-way prompt is open, Back and DriverSeat are ignored, so the scene and the
		// message stay as they were.
		Do("NoOnClick", "PlayOnClick", "TwoWayOnClick", "BackOnClick", "DriverSeatOnClick");
		Assert.Equal("GameMode", Scene);
		Assert.Equal(GameManager.gameModePrice[1] + " " + GameManager.price, Text("lblMessage"));
	}

	[Fact]
	public void PlayDoesNothingForALockedVehicle()
	{
		Garage();
		// Play on a locked vehicle stays in the garage and shows the disabled Play graphic.
		Do("PlayerNextOnClick", "PlayOnClick");
		Assert.Equal("SelectPlayer", Scene);
		Assert.True(Shown("txtPlayBGDisabled"));
		Assert.False(Shown("txtPlayBG"));
	}
}
