// What the tests share: each starts the example host on its own empty prefs file, as a player
// starts the game, and reads what the scenes show.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

	protected GameTest()
	{
		Console.SetOut(output);
	}

	/// <summary>Starts at the main menu; returns what the start printed.</summary>
	protected string Start(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		output.GetStringBuilder().Clear();
		Host.Start(prefs, platform);
		return output.ToString();
	}

	/// <summary>Runs typed commands; returns what they printed.</summary>
	protected string Do(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (string command in commands)
			Host.Command(command);
		return output.ToString();
	}

	protected void Garage()
	{
		Start();
		Do("PlayOnClick");
	}

	protected static string Scene { get { return Application.loadedLevelName; } }

	protected static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	protected static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	protected static Color Paint(string vehicle)
	{
		return GameObject.Find(vehicle).GetComponent<Renderer>().material.GetColor("_Color");
	}

	protected static string Decal()
	{
		return GameObject.Find("DecalLeft").GetComponent<Renderer>().material.mainTexture.name;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(prefs);
	}
}
