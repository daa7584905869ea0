// The example host's scenes. Scenes are not written: each is built here in code, with the objects
// its script looks up by name (all active when it loads), the fields a scene would assign in the
// inspector, and blank placeholder art and sounds.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	static readonly string[] parts = { "Body", "Glass", "Headlight", "Other", "Stop" };
	static readonly int[] childParts = { 7, 8, 10, 11, 12, 16, 17, 18, 19, 20, 21, 22, 23, 24 };

	/// <summary>Makes the objects that live across scene loads; returns the video service.</summary>
	public static VideoManager Kept()
	{
		GameObject music = new GameObject("MusicManager");
		music.tag = "MusicManager";
		music.AddComponent<AudioSource>();
		MusicManager musicManager = music.AddComponent<MusicManager>();
		musicManager.selectPlayerMusic = new AudioClip { name = "garage music" };
		musicManager.gameMusic = new AudioClip { name = "game music" };
		Add<AdMobManager>("AdMobManager");
		return Add<VideoManager>("VideoManager");
	}

	public static void Build(string level)
	{
		Host.script = null;
		switch (level)
		{
			case "MainMenu":
				Label("lblPlay");
				Label("lblSettings");
				Message();
				Host.script = Script<MainMenu>();
				break;
			case "LoadingScreen":
				LoadingScreen loading = Add<LoadingScreen>("LoadingScreen");
				loading.loadingbarBackground = Art("loadingbarBackground");
				loading.loadingbar = Art("loadingbar");
				loading.loadingColor = Art("loadingColor");
				Host.script = loading;
				break;
			case "SelectPlayer":
				Host.script = Garage();
				break;
			case "GameMode":
				Menu(2, "lblGameMode", "lblOneWay", "lblTwoWay", "lblDriverSeat");
				Host.script = Script<GameMode>();
				break;
			case "Location":
				Menu(3, "lblLocation", "lblCity", "lblDesert", "lblSnow", "lblRain", "lblNight");
				Host.script = Script<Location>();
				break;
			default:
				Debug.Log(level + " is reached: that scene holds none of this project's code");
				break;
		}
	}

	static SelectPlayer Garage()
	{
		GameObject player = new GameObject("Player");
		Sounds(player);
		Transform body = Make("Body", player.transform);
		for (int id = 1; id <= GameManager.playerCount + 1; id++)
			Vehicle(id, body);

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<OrbitCameraRotate>();

		SelectPlayer garage = Add<SelectPlayer>("SelectPlayer");
		garage.player = player;

		Transform window = Add<UIPanel>("WindowPanel").transform;
		foreach (string tab in new[] { "lblPaint", "lblWheel", "lblDecal", "lblUpgrade" })
			Label(tab, window);
		Transform paint = Add<UIPanel>("ScrollViewColor", window).transform;
		Transform wheels = Add<UIPanel>("ScrollViewWheel", window).transform;
		Transform decals = Add<UIPanel>("ScrollViewDecal", window).transform;
		Transform upgrades = Add<UIPanel>("ScrollViewUpgrade", window).transform;

		garage.panelColors = Enumerable.Range(0, GameManager.colors.Length).Select(i => Add<UISprite>("ColorItem" + i, paint)).ToArray();
		Locks("Color", GameManager.playerColorPrice, paint, garage.colorsLock, garage.colorsLabelLock);
		Locks("Wheel", GameManager.playerWheelPrice, wheels, garage.wheelsLock, garage.wheelsLabelLock);
		Locks("Decal", GameManager.playerDecalPrice, decals, garage.decalsLock, garage.decalsLabelLock);
		garage.decals = Enumerable.Range(0, GameManager.playerDecalPrice.Length).Select(i => (Texture)Art("Decal" + i)).ToList();

		string[] stats = { "Speed", "Braking", "Handling" };
		for (int i = 0; i < stats.Length; i++)
		{
			Add<UISlider>(stats[i] + "Slider");
			Label("lbl" + stats[i]);
			Label("lbl" + stats[i] + "Value");
			Label("lblUpgrade" + stats[i], upgrades);
			Label("lblUpgrade" + stats[i] + "Rate", upgrades, "+5");
			Label("lblUpgradePrice" + i, upgrades, GameManager.playerUpgradePrice[i] + " $");
		}

		foreach (string arrow in new[] { "txtPlayerBack", "txtPlayerBackDisabled", "txtPlayerNext", "txtPlayerNextDisabled" })
			Add<UITexture>(arrow);
		Add<UITexture>("ColorPicker").gameObject.AddComponent<UIColorPicker>();
		Label("lblAmount");
		Transform play = Add<UIButton>("btnPlay").transform;
		Label("lblPlay", play);
		Add<UITexture>("txtPlayBG", play);
		Add<UITexture>("txtPlayBGDisabled", play);
		Label("lblBack", Add<UIButton>("btnBack").transform);
		Add<UIButton>("btnFreeMovie");
		Label("lblVehicleLock", Add<UISprite>("btnVehicleLock").transform);
		Add<UIButton>("btnBuy");
		Add<UIButton>("btnCancel");
		Message();
		return garage;
	}

	/// <summary>
	/// Vehicle P{id}, in the form SelectPlayer.ChangeCarColor expects of it: the ids in
	/// childParts keep their parts as child objects, the others as material slots on the vehicle's
	/// own renderer. A child-form vehicle still has a renderer, with no slots, since SetColor in
	/// Start reads the renderer of every vehicle while all are active.
	/// </summary>
	static void Vehicle(int id, Transform body)
	{
		Transform vehicle = Make("P" + id, body);
		bool childForm = childParts.Contains(id);
		vehicle.gameObject.AddComponent<Renderer>().materials = childForm ? new Material[0] : parts.Select(p => new Material { name = p }).ToArray();
		if (childForm)
			foreach (string part in parts)
				Painted(part, vehicle);
		Transform wheels = Add<Wheels>("Wheels", vehicle).transform;
		for (int i = 0; i < GameManager.playerWheelPrice.Length; i++)
			Make("Wheel" + i, wheels);
		Transform decal = Make("Decal", vehicle);
		Painted("DecalLeft", decal);
		Painted("DecalRight", decal);
		Make("HeadLightFlare", vehicle);
		Make("BackLightFlare", vehicle);
	}

	/// <summary>A lock and price label for each item; only items with a price show theirs.</summary>
	static void Locks(string kind, int[] prices, Transform parent, List<UITexture> locks, List<UILabel> labels)
	{
		for (int i = 0; i < prices.Length; i++)
		{
			locks.Add(Add<UITexture>("txt" + kind + "Lock" + i, parent));
			labels.Add(Label("lbl" + kind + "Lock" + i, parent, prices[i] + " $"));
			locks[i].gameObject.SetActive(prices[i] > 0);
			labels[i].gameObject.SetActive(prices[i] > 0);
		}
	}

	/// <summary>The menus' window: its labels and locks, the coins and the message prompt.</summary>
	static void Menu(int locks, params string[] labels)
	{
		Transform window = Add<UIPanel>("WindowPanel").transform;
		foreach (string label in labels.Concat(new[] { "lblBack" }))
			Label(label, window);
		for (int i = 1; i <= locks; i++)
		{
			Add<UITexture>("txtLock" + i, window);
			Label("lblLock" + i, window);
		}
		Label("lblAmount");
		Message();
	}

	static void Message()
	{
		Transform panel = Add<UISprite>("pnlMessage").transform;
		Label("lblMessage", panel);
		foreach (string button in new[] { "Yes", "No", "OK" })
			Label("lbl" + button, Add<UIButton>("btn" + button, panel).transform);
	}

	/// <summary>A menu's script, with its SoundController on the same object.</summary>
	static T Script<T>() where T : MonoBehaviour, new()
	{
		T script = Add<T>(typeof(T).Name);
		Sounds(script.gameObject);
		return script;
	}

	static void Sounds(GameObject o)
	{
		o.AddComponent<AudioSource>();
		SoundController sounds = o.AddComponent<SoundController>();
		sounds.selectSound = new AudioClip { name = "select" };
		sounds.messageSound = new AudioClip { name = "message" };
	}

	static Transform Make(string name, Transform parent = null)
	{
		Transform made = new GameObject(name).transform;
		made.parent = parent;
		return made;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component, new()
	{
		return Make(name, parent).gameObject.AddComponent<T>();
	}

	static UILabel Label(string name, Transform parent = null, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	static void Painted(string name, Transform parent)
	{
		Make(name, parent).gameObject.AddComponent<Renderer>().materials = new[] { new Material { name = name } };
	}

	static Texture2D Art(string name)
	{
		return new Texture2D(1, 1) { name = name };
	}
}
