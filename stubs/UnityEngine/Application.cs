// Stand-in for the Unity engine (UnityEngine), which cannot be had here: the application, input,
// saved preferences, resources and immediate-mode GUI, with only what the game's scripts call.
// What a device would show or do (a drawing, a web page, quitting) is said on the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public enum KeyCode { Escape }

	public enum ScaleMode { StretchToFill }

	public static class Application
	{
		/// <summary>A setting: the host makes it Android or iOS.</summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		public static string loadedLevelName { get; internal set; }

		/// <summary>The level loads after the current frame.</summary>
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		/// <summary>progress grows each frame; once done, the level loads after that frame.</summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.loading = new AsyncOperation { level = name };
			return Engine.loading;
		}

		public static void Quit()
		{
			Debug.Log("the application quits");
			Engine.quit = true;
		}

		/// <summary>No browser here: it says which address would open.</summary>
		public static void OpenURL(string url)
		{
			Debug.Log("opens " + url);
		}
	}

	public class AsyncOperation
	{
		internal string level;

		public float progress { get; internal set; }
		public bool isDone { get { return progress >= 1f; } }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Input
	{
		/// <summary>True on the frame the host starts to hold the key.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keysHeld.Contains(key) && !Engine.keysHeldBefore.Contains(key);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>From min up to, not including, max.</summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogException(Exception exception)
		{
			Console.WriteLine(exception);
		}
	}

	/// <summary>Kept in a file whose path is a setting, so saved values survive a restart.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		static PlayerPrefs()
		{
			path = "playerprefs.txt";
		}

		/// <summary>The file; setting it reads the values kept there.</summary>
		public static string path
		{
			get { return file; }
			set
			{
				file = value;
				values.Clear();
				if (!File.Exists(file))
					return;
				foreach (string line in File.ReadAllLines(file))
				{
					int at = line.IndexOf('=');
					values[line.Substring(0, at)] = line.Substring(at + 1);
				}
			}
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
			File.WriteAllLines(file, values.Select(v => v.Key + "=" + v.Value));
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return HasKey(key) ? values[key] : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return HasKey(key) ? int.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return HasKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void DeleteAll()
		{
			values.Clear();
			File.WriteAllLines(file, new string[0]);
		}
	}

	public static class Resources
	{
		/// <summary>No art ships: a blank placeholder material named after the path's last part.</summary>
		public static Object Load(string path)
		{
			return new Material { name = path.Substring(path.LastIndexOf('/') + 1) };
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>No renderer here: it says which texture would be drawn where.</summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill)
		{
			Rect at = new Rect(position.x * matrix.m00, position.y * matrix.m11, position.width * matrix.m00, position.height * matrix.m11);
			Debug.Log("draws " + image.name + " at " + at);
		}
	}
}
