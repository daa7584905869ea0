using UnityEngine;

/// <summary>
/// Static state shared by every scene: texts, prices, choices and what the player owns. Load reads
/// the saved part back from PlayerPrefs, under the keys the scenes write.
/// </summary>
public class GameManager {

	#region Texts

	public static string play = "Play";
	public static string settings = "Settings";
	public static string yes = "Yes";
	public static string no = "No";
	public static string OK = "OK";
	public static string exit = "Do you want to exit?";
	public static string price = "$. Do you want to buy it?";
	public static string NotEnoughMoney = "Not enough money!";
	public static string back = "Back";

	public static string gameMode = "Game Mode";
	public static string oneWay = "One Way";
	public static string twoWay = "Two Way";
	public static string driverSeat = "Driver Seat";

	public static string locationTitle = "Location";
	public static string day = "Day";
	public static string desert = "Desert";
	public static string snow = "Snow";
	public static string rain = "Rain";
	public static string night = "Night";

	public static string paint = "Paint";
	public static string wheel = "Wheel";
	public static string decal = "Decal";
	public static string upgrade = "Upgrade";
	public static string speed = "Speed";
	public static string braking = "Braking";
	public static string handling = "Handling";
	public static string max = "Max";

	// "%1" is the amount; each '+' starts a new line.
	public static string Reward = "Thanks for watching!+You earned %1 $.";
	public static string NoReward = "Watch the whole video to earn a reward.";

	#endregion

	#region Game

	// The scene LoadingScreen loads.
	public static string level = "MainMenu";
	public static Enums.GameMode gameModeType = Enums.GameMode.oneWay;
	public static Enums.Location location = Enums.Location.city;
	public static bool firstRun = true;

	public static int interstitialCount = 0;
	public static int interstitialMax = 3;
	public static int freeVideoAmount = 250;

	// The size the GUI is laid out for.
	public static float referenceWidth = 1280f;
	public static float referenceHeight = 720f;

	#endregion

	#region Prices

	// One way, two way, driver seat.
	public static int[] gameModePrice = { 0, 1500, 2500 };
	// City, desert, snow, rain, night.
	public static int[] locationPrice = { 0, 0, 1000, 1500, 2000 };

	// The last vehicle index, not the number of vehicles.
	public static int playerCount = 23;
	public static int[] playerVehilePrice = { 0, 1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000, 6000, 7000,
		8000, 9000, 10000, 11000, 12000, 13000, 14000, 15000, 17500, 20000, 25000, 30000 };

	// Each maximum lies a whole number of +5 upgrades above the stat's start.
	public static int[] playerMaximumSpeeds = { 140, 140, 145, 145, 150, 150, 155, 155, 160, 160, 165, 165,
		170, 170, 175, 175, 180, 180, 185, 185, 190, 190, 195, 195 };
	public static int[] playerMaximumBraking = { 50, 50, 55, 55, 60, 60, 65, 65, 70, 70, 75, 75,
		80, 80, 85, 85, 90, 90, 95, 95, 100, 100, 105, 105 };
	public static int[] playerMaximumHandling = { 55, 55, 60, 60, 65, 65, 70, 70, 75, 75, 80, 80,
		85, 85, 90, 90, 95, 95, 100, 100, 105, 105, 110, 110 };
	// Speed, braking, handling.
	public static int[] playerUpgradePrice = { 300, 200, 200 };

	// 9 is the custom colour.
	public static Color[] colors = {
		new Color(36f / 255f, 128f / 255f, 1f), new Color(0.8f, 0.1f, 0.1f), new Color(1f, 1f, 1f),
		new Color(0.1f, 0.1f, 0.1f), new Color(1f, 0.85f, 0.1f), new Color(0.1f, 0.7f, 0.2f),
		new Color(1f, 0.5f, 0f), new Color(0.5f, 0.2f, 0.8f), new Color(0.75f, 0.75f, 0.75f),
		new Color(1f, 1f, 1f) };
	public static int[] playerColorPrice = { 0, 0, 0, 200, 200, 300, 300, 400, 400, 500 };
	public static int[] playerWheelPrice = { 0, 0, 300, 300, 400, 400, 500, 500, 600 };
	public static int[] playerDecalPrice = { 0, 0, 150, 150, 150, 150, 150, 150, 150, 150, 250, 250, 250, 250,
		250, 250, 250, 250, 250, 250, 350, 350, 350, 350, 350, 350, 350, 350 };

	#endregion

	#region Saved

	public static int totalAmount;
	// 1 = owned, 0 = locked.
	public static int[] gameModes;
	public static int[] locations;
	public static int[] playerVehileStatus;
	public static int[] playerColors;
	public static int[] playerWheels;
	public static int[] playerDecals;

	public static int[] playerSpeeds;
	public static int[] playerBraking;
	public static int[] playerHandling;

	public static int playerIndex;
	public static float playerColorR;
	public static float playerColorG;
	public static float playerColorB;
	public static float playerColorA;
	public static int playerWheel;
	public static int playerDecal;

	#endregion

	#region Functions

	/// <summary>
	/// Reads the saved values, with the starting ones where none is saved. The starting coins buy
	/// some items but not all.
	/// </summary>
	public static void Load() {
		totalAmount = PlayerPrefs.GetInt("TotalAmount", 5000);

		gameModes = PlayerPrefsX.GetIntArray("GameModes", Owned(3, 1));
		locations = PlayerPrefsX.GetIntArray("Locations", Owned(5, 2));
		playerVehileStatus = PlayerPrefsX.GetIntArray("PlayerVehileStatus", Owned(24, 1));
		playerColors = PlayerPrefsX.GetIntArray("PlayerColors", Owned(10, 3));
		playerWheels = PlayerPrefsX.GetIntArray("PlayerWheels", Owned(9, 2));
		playerDecals = PlayerPrefsX.GetIntArray("PlayerDecals", Owned(28, 2));

		playerSpeeds = PlayerPrefsX.GetIntArray("PlayerSpeeds", new int[] { 110, 110, 115, 115, 120, 120, 125, 125,
			130, 130, 135, 135, 140, 140, 145, 145, 150, 150, 155, 155, 160, 160, 165, 165 });
		playerBraking = PlayerPrefsX.GetIntArray("PlayerBraking", new int[] { 30, 30, 35, 35, 40, 40, 45, 45,
			50, 50, 55, 55, 60, 60, 65, 65, 70, 70, 75, 75, 80, 80, 85, 85 });
		playerHandling = PlayerPrefsX.GetIntArray("PlayerHandling", new int[] { 35, 35, 40, 40, 45, 45, 50, 50,
			55, 55, 60, 60, 65, 65, 70, 70, 75, 75, 80, 80, 85, 85, 90, 90 });

		playerIndex = PlayerPrefs.GetInt("PlayerIndex", 0);
		playerColorR = PlayerPrefs.GetFloat("PlayerColorR", colors[0].r);
		playerColorG = PlayerPrefs.GetFloat("PlayerColorG", colors[0].g);
		playerColorB = PlayerPrefs.GetFloat("PlayerColorB", colors[0].b);
		playerColorA = PlayerPrefs.GetFloat("PlayerColorA", colors[0].a);
		playerWheel = PlayerPrefs.GetInt("PlayerWheel", 0);
		playerDecal = PlayerPrefs.GetInt("PlayerDecal", 1);
	}

	/// <summary>
	/// count items, of which the first free ones are owned.
	/// </summary>
	private static int[] Owned(int count, int free) {
		int[] status = new int[count];
		for (int i = 0; i < free; i++)
			status[i] = 1;
		return status;
	}

	/// <summary>
	/// Scales the GUI from the reference size to the screen.
	/// </summary>
	public static void AutoResize() {
		GUI.matrix = Matrix4x4.Scale(new Vector3(Screen.width / referenceWidth, Screen.height / referenceHeight, 1f));
	}

	#endregion
}
