// The example host: it plays Unity's part for the game's scripts on the engine stand-in in stubs/.
// It starts at MainMenu and takes typed commands, one a line (the README lists them), then prints
// what a player would see change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
	/// <summary>The current scene's script, whose public handlers the commands call.</summary>
	public static MonoBehaviour script;

	static VideoManager videoManager;

	public static void Main(string[] args)
	{
		string prefs = "playerprefs.txt";
		RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--prefs")
				prefs = args[i + 1];
			else if (args[i] == "--platform")
				platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);
		}

		Start(prefs, platform);
		string line;
		while ((line = Console.ReadLine()) != null && Command(line))
		{
		}
	}

	/// <summary>
	/// A fresh start: the saved values are read from the prefs file, the objects kept across scenes
	/// are made, and MainMenu opens.
	/// </summary>
	public static void Start(string prefs, RuntimePlatform platform)
	{
		Engine.Boot(Scenes.Build);
		PlayerPrefs.path = prefs;
		Application.platform = platform;
		GameManager.Load();
		videoManager = Scenes.Kept();
		Application.LoadLevel("MainMenu");
		Settle();
		PrintChanges(null, new Dictionary<GameObject, string>());
	}

	/// <summary>Runs one typed command; false once the program is to end.</summary>
	public static bool Command(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		if (words[0] == "quit")
			return false;
		if (words[0] == "show")
		{
			Console.WriteLine("scene: " + Application.loadedLevelName + ", coins: " + GameManager.totalAmount);
			foreach (KeyValuePair<GameObject, string> shown in Snapshot().Where(o => o.Value != null))
				Console.WriteLine(shown.Value == "" ? shown.Key.name : shown.Key.name + ": " + shown.Value);
			return true;
		}

		string scene = Application.loadedLevelName;
		Dictionary<GameObject, string> before = Snapshot();
		if (!Act(words))
		{
			Console.WriteLine("unknown command: " + line);
			return true;
		}
		Settle();
		PrintChanges(scene, before);
		return !Engine.quit;
	}

	static bool Act(string[] words)
	{
		KeyCode key;
		if (words[0] == "key")
		{
			if (words.Length != 2 || !Enum.TryParse(words[1], out key))
				return false;
			Engine.keysHeld.Add(key);
			Engine.Frame();
			Engine.keysHeld.Remove(key);
			return true;
		}
		if (words[0] == "skip" && words.Length == 1)
		{
			videoManager.skipNext = true;
			Console.WriteLine("the next video will be skipped");
			return true;
		}
		if (words[0] == "pick")
		{
			float[] rgb = new float[3];
			for (int i = 0; i < 3; i++)
			{
				if (words.Length != 4 || !float.TryParse(words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out rgb[i]))
					return false;
			}
			GameObject picker = GameObject.Find("ColorPicker");
			if (!picker)
			{
				Console.WriteLine("no colour picker is open");
				return true;
			}
			picker.GetComponent<UIColorPicker>().value = new Color(rgb[0], rgb[1], rgb[2]);
			words = new[] { "ChangeColor" };
		}

		// A button calls a public handler of its scene's script.
		MethodInfo handler = script == null || words.Length != 1 ? null
			: script.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
		if (handler == null)
			return false;
		try
		{
			handler.Invoke(script, null);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException);
		}
		return true;
	}

	/// <summary>Runs frames until no scene load, script start or coroutine is pending.</summary>
	static void Settle()
	{
		for (int frames = 0; frames < 1000 && !Engine.quit; frames++)
		{
			Engine.Frame();
			if (!Engine.busy)
				return;
		}
	}

	/// <summary>Each object with what a player sees of it, or null when it is hidden.</summary>
	static Dictionary<GameObject, string> Snapshot()
	{
		return Engine.objects.ToDictionary(o => o, o => o.activeInHierarchy ? Describe(o) : null);
	}

	static string Describe(GameObject o)
	{
		UILabel label = o.GetComponent<UILabel>();
		UISlider slider = o.GetComponent<UISlider>();
		Renderer renderer = o.GetComponent<Renderer>();
		if (label != null)
			return label.text.Trim().Replace(Environment.NewLine, " / ");
		if (slider != null)
			return slider.value.ToString("0.00", CultureInfo.InvariantCulture);
		if (renderer != null)
			return string.Join(", ", renderer.materials.Select(m => m.ToString()));
		return "";
	}

	/// <summary>A new scene is named with its texts; otherwise each object shown, hidden or changed.</summary>
	static void PrintChanges(string scene, Dictionary<GameObject, string> before)
	{
		bool newScene = scene != Application.loadedLevelName;
		if (newScene)
			Console.WriteLine("scene: " + Application.loadedLevelName);
		Dictionary<GameObject, string> after = Snapshot();
		foreach (KeyValuePair<GameObject, string> now in after)
		{
			string was;
			before.TryGetValue(now.Key, out was);
			if (now.Value == was)
				continue;
			// Within a parent that is shown or hidden as well, only the texts that appear are told.
			Transform parent = now.Key.transform.parent;
			if (newScene || parent != null && (after[parent.gameObject] == null) != (before[parent.gameObject] == null))
			{
				if (!string.IsNullOrEmpty(now.Value))
					Console.WriteLine(now.Key.name + ": " + now.Value);
			}
			else if (now.Value == null)
				Console.WriteLine("hidden " + now.Key.name);
			else if (was == null)
				Console.WriteLine("shown " + now.Key.name + (now.Value == "" ? "" : ": " + now.Value));
			else
				Console.WriteLine(now.Key.name + ": " + now.Value);
		}
	}
}
