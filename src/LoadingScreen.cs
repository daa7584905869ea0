/*
 * Shows a progress bar while it loads the scene named in GameManager.level in the background.
 * Awake reads the name, Start launches the coroutine, and OnGUI draws the bar once the load
 * operation exists.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{
	private AsyncOperation async;
	private string level;
	private Texture2D emptyProgressBar; // Background of the progress indicator
	private Texture2D fullProgressBar; // Progress indication
	
	public Texture2D loadingbarBackground; // loading bar background
	public Texture2D loadingbar; // loading bar
	public Texture2D loadingColor; // progress bar

	void Awake()
	{
		level = GameManager.level;
		// Set up the background texture
		emptyProgressBar = new Texture2D(1, 1);
		emptyProgressBar.SetPixel(0, 0, Color.gray);
		emptyProgressBar.Apply();
		
		// Set up the progress bar texture
		fullProgressBar = new Texture2D(1, 1);
		fullProgressBar.SetPixel(0, 0, Color.red);
		fullProgressBar.Apply();
	}

	void Start()
	{
		// The load starts in Start, so async stays null until then.
		StartCoroutine(DisplayLoadingScreen(level));
	}

	IEnumerator DisplayLoadingScreen(string level)
	{
		async = Application.LoadLevelAsync(level);
        while (!async.isDone)
		{
            yield return null;
        }
    }

	void OnGUI()
	{
		// Nothing is drawn until the coroutine has started the load.
		if (async == null)
			return;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loadingbarBackground, ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(Screen.width / 2f - 200, Screen.height - 200, 400, 100), loadingbar);
		// The fill width grows with progress; at 0.5 it is 200 of the 400 pixels, starting 200
		// pixels above the bottom edge and centred.
		GUI.DrawTexture(new Rect(Screen.width / 2f - 200, Screen.height - 200, 400 * async.progress, 100), loadingColor);
		
		GameManager.AutoResize();
	}
}
