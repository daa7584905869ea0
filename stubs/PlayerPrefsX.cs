// Stand-in for PlayerPrefsX, a community script that keeps arrays in PlayerPrefs. Own code, with
// only what the game calls: an int array is kept as one comma-separated string.
using System.Linq;
using UnityEngine;

public class PlayerPrefsX
{
	public static void SetIntArray(string key, int[] intArray)
	{
		PlayerPrefs.SetString(key, string.Join(",", intArray));
	}

	/// <summary>The saved array, or defaultValue when none is saved under the key.</summary>
	public static int[] GetIntArray(string key, int[] defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
			return defaultValue;
		string saved = PlayerPrefs.GetString(key);
		return saved.Length == 0 ? new int[0] : saved.Split(',').Select(int.Parse).ToArray();
	}
}
