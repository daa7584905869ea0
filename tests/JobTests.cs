// One test for each thing a player can do, through the scripts as the host joins the scenes.
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets a fresh prefs file from GameTest and sets GameManager's static fields directly,
/// before or after Start, to put coins or counters where the step under test needs them. The
/// assembly attribute turns off parallel runs, so no two tests write these statics at the same
/// time.
/// </summary>
public class JobTests : GameTest
{
	[Fact]
	public void TheMainMenuOpensWithItsTextsAndThePromptClosed()
	{
		Start();
		Assert.Equal("MainMenu", Scene);
		Assert.Equal(GameManager.play, Text("lblPlay"));
		Assert.Equal(GameManager.settings, Text("lblSettings"));
		// GameObject.Find skips objects that are not active in the hierarchy, so a hidden prompt
		// panel reads as not shown.
		Assert.False(Shown("pnlMessage"));
	}

	[Fact]
	public void PlayAndSettingsGoThroughTheLoadingScreenAndCountTowardTheInterstitial()
	{
		Start();
		// The counter is zeroed after Start so that only the click under test is counted.
		GameManager.interstitialCount = 0;
		// Do returns only what its commands printed, so the loading screen's draw shows up in the
		// same call that changes the scene.
		Assert.Contains("draws loadingColor", Do("SettingsOnClick"));
		Assert.Equal("Settings", Scene);
		Assert.Equal(1, GameManager.interstitialCount);

		// A second Start returns to the main menu on the same prefs file before the Play path is
		// checked.
		Start();
		GameManager.interstitialCount = 0;
		Do("PlayOnClick");
		Assert.Equal("SelectPlayer", Scene);
		// One for the click, one for the garage's start.
		Assert.Equal(2, GameManager.interstitialCount);
	}

	[Fact]
	public void ExitAsksNoAndOkCloseYesQuits()
	{
		Start();
		Do("ExitOnClick");
		Assert.Equal(GameManager.exit, Text("lblMessage"));
		Do("NoOnClick");
		Assert.False(Shown("pnlMessage"));
		// OK on the exit prompt only closes it; the quit flag stays false until Yes is clicked.
		Do("ExitOnClick", "OkOnClick");
		Assert.False(Shown("pnlMessage"));
		Assert.False(Engine.quit);
		Do("ExitOnClick", "YesOnClick");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void RateFacebookAndTwitterOpenTheGamesPages()
	{
		Start();
		string opened = Do("RateOnClick", "FacebookOnClick", "TwitterOnClick");
		Assert.Contains("opens https://example.com/store", opened);
		Assert.Contains("opens https://example.com/facebook", opened);
		Assert.Contains("opens https://example.com/twitter", opened);
	}

	[Fact]
	public void OnAndroidTheAdsShowAndTheBackKeyAsksToExit()
	{
		// These are set before Start because the ads under test are printed during the start
		// itself.
		GameManager.firstRun = true;
		GameManager.interstitialMax = 3;
		string started = Start(RuntimePlatform.Android);
		Assert.Contains("ad: banner shown", started);
		Assert.Contains("ad: interstitial shown", started);
		// The back key, sent as "key Escape", opens the same exit prompt as the Exit button.
		Do("key Escape");
		Assert.Equal(GameManager.exit, Text("lblMessage"));
	}

	[Fact]
	public void TheLoadingScreenLoadsTheLevelWithAGrowingFill()
	{
		Start();
		string drawn = Do("PlayOnClick");
		// Each loading frame prints a draw of loadingColor at x 440, y 520. The captured width is
		// the fill, parsed with the invariant culture because Rect.ToString formats that way.
		float[] fills = Regex.Matches(drawn, @"draws loadingColor at \(x:440, y:520, width:([\d.]+)")
			.Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
		// The fill grows by 100 a frame over five frames, from 0 to 400.
		Assert.Equal(new float[] { 0, 100, 200, 300, 400 }, fills);
		Assert.Equal(GameManager.level, Scene);
	}

	[Fact]
	public void TheGarageOpensOnTheStoredChoices()
	{
		// Pointing PlayerPrefs at this test's file before Start makes these values the stored
		// state the garage opens on.
		PlayerPrefs.path = prefs;
		PlayerPrefs.SetInt("TotalAmount", 1234);
		PlayerPrefs.SetInt("PlayerIndex", 2);
		PlayerPrefs.SetInt("PlayerWheel", 3);
		PlayerPrefs.SetInt("PlayerDecal", 5);
		PlayerPrefs.SetFloat("PlayerColorR", 0.25f);
		PlayerPrefs.SetFloat("PlayerColorG", 0.5f);
		PlayerPrefs.SetFloat("PlayerColorB", 0.75f);
		PlayerPrefs.SetFloat("PlayerColorA", 1f);
		Garage();
		// Index 2 is the third vehicle, whose object is named P3, because vehicle names count from
		// 1.
		Assert.True(Shown("P3"));
		Assert.False(Shown("P1"));
		Assert.True(Shown("Wheel3"));
		Assert.False(Shown("Wheel0"));
		// Stored decal 5 is shown as the texture named Decal5 on DecalLeft.
		Assert.Equal("Decal5", Decal());
		// Color's alpha defaults to 1, which matches the stored PlayerColorA of 1.
		Assert.Equal(new Color(0.25f, 0.5f, 0.75f), Paint("P3"));
		Assert.Equal("1234", Text("lblAmount"));
		Assert.Equal("% 15 ", Text("lblSpeedValue"));
	}

	[Fact]
	public void BackAndNextBrowseTheVehicles()
	{
		Garage();
		// The wheel is changed before browsing, so the test also checks that Wheel1 stays on the
		// next vehicle. Two Next clicks from index 0 reach index 2.
		Do("ItemWheel1OnClick", "PlayerNextOnClick", "PlayerNextOnClick");
		Assert.True(Shown("P3"));
		Assert.False(Shown("P1"));
		Assert.True(Shown("Wheel1"));
		Assert.False(Shown("Wheel0"));
		// Vehicle 2 is locked, so its price shows on the lock label, followed by " $".
		Assert.Equal(GameManager.playerVehilePrice[2] + " $", Text("lblVehicleLock"));
		Assert.True(Shown("btnVehicleLock"));
		Assert.True(Shown("txtPlayerBack"));
		Assert.Equal("% 15 ", Text("lblSpeedValue"));
		Do("PlayerBackOnClick");
		Assert.Equal(1, GameManager.playerIndex);
		Assert.True(Shown("P2"));
	}

	[Fact]
	public void ALockedVehicleIsBoughtThroughItsLock()
	{
		Garage();
		GameManager.totalAmount = 1500;
		// No on the confirm prompt leaves vehicle 1 locked and the coins untouched.
		Do("PlayerNextOnClick", "VehicleLockOnClick", "NoOnClick");
		Assert.Equal(0, GameManager.playerVehileStatus[1]);
		Do("VehicleLockOnClick", "YesOnClick");
		Assert.Equal(1, GameManager.playerVehileStatus[1]);
		// 1500 down to 500 means the assertions expect vehicle 1 to cost 1000.
		Assert.Equal(500, GameManager.totalAmount);
		Assert.False(Shown("btnVehicleLock"));

		// The next vehicle costs more than the 500 coins left, so Yes brings the not-enough-money
		// message and changes nothing.
		Do("PlayerNextOnClick", "VehicleLockOnClick", "YesOnClick");
		Assert.Equal(GameManager.NotEnoughMoney, Text("lblMessage"));
		Do("OkOnClick");
		Assert.False(Shown("pnlMessage"));
		Assert.Equal(0, GameManager.playerVehileStatus[2]);
		Assert.Equal(500, GameManager.totalAmount);
	}

	[Fact]
	public void FreePresetsApplyAndLockedOnesAreBought()
	{
		Garage();
		GameManager.totalAmount = 1000;
		// Preset 1 is free: it paints P1 at once and no Buy button appears.
		Do("ItemColor1OnClick");
		Assert.Equal(GameManager.colors[1], Paint("P1"));
		Assert.False(Shown("btnBuy"));
		// Preset 4 is locked: it is previewed on the car and the Buy button appears.
		Do("ItemColor4OnClick");
		Assert.Equal(GameManager.colors[4], Paint("P1"));
		Assert.True(Shown("btnBuy"));
		Do("BuyOnClick", "YesOnClick");
		// 1000 down to 800 means preset 4 costs 200.
		Assert.Equal(800, GameManager.totalAmount);
		Assert.Equal(1, GameManager.playerColors[4]);
		Assert.Equal(GameManager.colors[4].r, GameManager.playerColorR);
		// Lock labels hide only on owned presets, so 4 loses its lock and 5 keeps it.
		Assert.False(Shown("txtColorLock4"));
		Assert.True(Shown("txtColorLock5"));
	}

	[Fact]
	public void WheelsArePreviewedBoughtAndCancelled()
	{
		Garage();
		GameManager.totalAmount = 1000;
		Do("WheelOnClick", "ItemWheel2OnClick");
		Assert.True(Shown("Wheel2"));
		// Cancel drops the preview and puts back the stored wheel, 0.
		Do("CancelOnClick");
		Assert.True(Shown("Wheel0"));
		Assert.False(Shown("Wheel2"));
		Do("ItemWheel2OnClick", "BuyOnClick", "YesOnClick");
		// 1000 down to 700 means wheel 2 costs 300. Buying it also makes it the chosen wheel.
		Assert.Equal(700, GameManager.totalAmount);
		Assert.Equal(1, GameManager.playerWheels[2]);
		Assert.Equal(2, GameManager.playerWheel);
		Assert.False(Shown("txtWheelLock2"));
	}

	[Fact]
	public void DecalsArePreviewedAndBoughtAndDecalZeroHidesIt()
	{
		Garage();
		GameManager.totalAmount = 1000;
		Do("DecalOnClick", "ItemDecal3OnClick");
		Assert.Equal("Decal3", Decal());
		Do("BuyOnClick", "YesOnClick");
		// 1000 down to 850 means decal 3 costs 150.
		Assert.Equal(850, GameManager.totalAmount);
		Assert.Equal(1, GameManager.playerDecals[3]);
		Assert.Equal(3, GameManager.playerDecal);
		// Decal 0 hides the object named Decal, so Find no longer returns it.
		Do("ItemDecal0OnClick");
		Assert.False(Shown("Decal"));
	}

	[Fact]
	public void AnUpgradeRaisesItsStatForItsPrice()
	{
		Garage();
		GameManager.totalAmount = 1000;
		// UpgradeButton1 is the braking upgrade. 1000 down to 800 means it costs 200.
		Do("UpgradeOnClick", "UpgradeButton1Click", "YesOnClick");
		Assert.Equal(35, GameManager.playerBraking[0]);
		Assert.Equal(800, GameManager.totalAmount);
		Assert.Equal("% 20 ", Text("lblBrakingValue"));
	}

	[Fact]
	public void TabsSwitchThePanelsAndRevertAPendingPreview()
	{
		Garage();
		// Choosing locked preset 4 starts a preview. Switching to the wheel tab puts back stored
		// colour 0 and hides Buy.
		Do("ItemColor4OnClick", "WheelOnClick");
		Assert.True(Shown("ScrollViewWheel"));
		Assert.False(Shown("ScrollViewColor"));
		Assert.Equal(GameManager.colors[0], Paint("P1"));
		Assert.False(Shown("btnBuy"));
		Do("DecalOnClick");
		Assert.True(Shown("ScrollViewDecal"));
		Do("UpgradeOnClick");
		Assert.True(Shown("ScrollViewUpgrade"));
		Do("PaintOnClick");
		Assert.True(Shown("ScrollViewColor"));
		Assert.False(Shown("ScrollViewUpgrade"));
	}

	[Fact]
	public void TheFreeVideoCreditsTheRewardUnlessSkipped()
	{
		Garage();
		GameManager.totalAmount = 100;
		Do("FreeVideoOnClick");
		Assert.Equal(100 + GameManager.freeVideoAmount, GameManager.totalAmount);
		Assert.Contains("You earned " + GameManager.freeVideoAmount, Text("lblMessage"));
		// The skip command sets VideoManager.skipNext, so the next view gives the no-reward
		// message and no coins. ShowVideo clears the flag after that one view.
		Do("OkOnClick", "skip", "FreeVideoOnClick");
		Assert.Equal(GameManager.NoReward, Text("lblMessage"));
		Assert.Equal(100 + GameManager.freeVideoAmount, GameManager.totalAmount);
	}

	[Fact]
	public void PlayAndBackSaveTheChoicesAndLeaveTheGarage()
	{
		Garage();
		// Play in the garage moves on to GameMode and saves the chosen colour to prefs.
		Do("ItemColor1OnClick", "PlayOnClick");
		Assert.Equal("GameMode", Scene);
		Assert.Equal(GameManager.colors[1].r, PlayerPrefs.GetFloat("PlayerColorR"));

		// Started on Android, where Escape in the garage goes back to the main menu and still
		// saves the wheel just chosen.
		Start(RuntimePlatform.Android);
		Do("PlayOnClick", "ItemWheel1OnClick", "key Escape");
		Assert.Equal("MainMenu", Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("PlayerWheel"));
	}

	[Fact]
	public void AModeIsBoughtAndThenLeadsToTheLocations()
	{
		Garage();
		Do("PlayOnClick");
		GameManager.totalAmount = 2000;
		Do("TwoWayOnClick", "YesOnClick");
		// 2000 down to 500 means mode 1 costs 1500.
		Assert.Equal(500, GameManager.totalAmount);
		Assert.Equal(1, GameManager.gameModes[1]);
		Assert.False(Shown("txtLock1"));
		// The driver-seat mode costs more than the 500 coins left.
		Do("DriverSeatOnClick", "YesOnClick");
		Assert.Equal(GameManager.NotEnoughMoney, Text("lblMessage"));
		Do("OkOnClick", "DriverSeatOnClick", "NoOnClick");
		Assert.Equal(0, GameManager.gameModes[2]);
		// Once a mode is owned, clicking it goes on to Location and records the mode type.
		Do("TwoWayOnClick");
		Assert.Equal("Location", Scene);
		Assert.Equal(Enums.GameMode.twoWay, GameManager.gameModeType);
	}

	[Fact]
	public void OneWayGoesOnAndBackReturnsToTheGarage()
	{
		Garage();
		Do("PlayOnClick", "OneWayOnClick");
		Assert.Equal("Location", Scene);
		// The first Back leaves Location for GameMode; the second leaves GameMode for the garage.
		Do("BackOnClick", "BackOnClick");
		Assert.Equal("SelectPlayer", Scene);
	}

	[Fact]
	public void ALocationIsBoughtAndThenPlayed()
	{
		Garage();
		Do("PlayOnClick", "OneWayOnClick");
		GameManager.totalAmount = 2000;
		Do("NightOnClick", "YesOnClick");
		// 2000 down to 0 means the night location, index 4, costs 2000.
		Assert.Equal(0, GameManager.totalAmount);
		Assert.Equal(1, GameManager.locations[4]);
		// A second click on an owned location starts its play scene.
		Do("NightOnClick");
		Assert.Equal("PlayNight", Scene);
		Assert.Equal(Enums.Location.night, GameManager.location);
	}

	[Fact]
	public void CityGoesToTheGame()
	{
		Garage();
		Do("PlayOnClick", "OneWayOnClick", "CityOnClick");
		Assert.Equal("PlayGame", Scene);
		Assert.Equal(Enums.Location.city, GameManager.location);
	}

	[Fact]
	public void PurchasesAndChoicesAreReadBackAtTheNextStart()
	{
		Garage();
		Do("ItemColor4OnClick", "BuyOnClick", "YesOnClick", "PlayerNextOnClick", "BackOnClick");
		Start();
		// 4800 is a fresh start's total less the 200 that preset 4 cost.
		Assert.Equal(4800, GameManager.totalAmount);
		Assert.Equal(1, GameManager.playerColors[4]);
		// Back saved index 1, chosen by Next, so the next Start reads it back even though that
		// vehicle is locked.
		Assert.Equal(1, GameManager.playerIndex);
		Assert.Equal(GameManager.colors[4].g, GameManager.playerColorG);
	}
}
