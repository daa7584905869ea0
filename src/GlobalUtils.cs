using UnityEngine;

/// <summary>
/// Opens the game's pages. The addresses are placeholders: the real ones are not known.
/// </summary>
public class GlobalUtils {

	public static void OpenApplicationPage() {
		Application.OpenURL("https://example.com/store");
	}

	public static void OpenFacebookPage() {
		Application.OpenURL("https://example.com/facebook");
	}

	public static void OpenTwitterPage() {
		Application.OpenURL("https://example.com/twitter");
	}
}
