/*
 * Drives the main menu. Labels are filled from GameManager text, buttons move to other scenes
 * through LoadingScreen, and an exit prompt with Yes and No quits the app. While the prompt is
 * open, every menu button is ignored. Interstitial ads are paced with
 * GameManager.interstitialCount: on a phone, each CheckInterstitial shows the banner and adds one,
 * and once the count passes interstitialMax it resets to 0 and an interstitial is shown. Setting
 * the count to 99 beforehand forces that on the next check whenever interstitialMax is under 100.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	#region Variables

	private SoundController soundController;
	private UIWidget pnlMessage;
	private UILabel lblMessage;
	private UIButton btnYes, btnNo, btnOK;

	#endregion

	#region Functions

	private void Awake() {
		soundController = GetComponent<SoundController>();

		UILabel lblPlay		= GameObject.Find("lblPlay").GetComponent("UILabel") as UILabel;
		lblPlay.text = GameManager.play;
		UILabel lblSettings		= GameObject.Find("lblSettings").GetComponent("UILabel") as UILabel;
		lblSettings.text = GameManager.settings;


		pnlMessage	= (UIWidget)GameObject.Find("pnlMessage").GetComponent(typeof(UIWidget));
		lblMessage	= GameObject.Find("lblMessage").GetComponent("UILabel") as UILabel;

		btnYes		= (UIButton)GameObject.Find("btnYes").GetComponent(typeof(UIButton));
		btnNo		= (UIButton)GameObject.Find("btnNo").GetComponent(typeof(UIButton));
		btnOK		= (UIButton)GameObject.Find("btnOK").GetComponent(typeof(UIButton));

		UILabel lblYes		= GameObject.Find("lblYes").GetComponent("UILabel") as UILabel;
		lblYes.text = GameManager.yes;
		UILabel lblNo		= GameObject.Find("lblNo").GetComponent("UILabel") as UILabel;
		lblNo.text = GameManager.no;
		UILabel lblOK		= GameObject.Find("lblOK").GetComponent("UILabel") as UILabel;
		lblOK.text = GameManager.OK;
		ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);
	}
	
	/// <summary>
	/// On first run, and otherwise on a coin flip, the count is pushed to 99. The CheckInterstitial
	/// call below then shows an ad if interstitialMax is under 100.
	/// </summary>
	private void Start() {
		// Check FirstRun
		if (GameManager.firstRun) {
			GameManager.firstRun = false;
			GameManager.interstitialCount = 99;
		} else {
			// Random.Range with int bounds excludes the upper bound, so this gives 0 or 1, a
			// one-in-two chance.
			if (Random.Range(0, 2) == 1)
				GameManager.interstitialCount = 99;
		}
		
		CheckInterstitial();
	}
	
	private void Update() {
		// Check Android Back Button
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// GetKeyDown is true only on the frame the key goes down, so a key still held from the
			// garage doesn't ask to exit. The open-prompt check ignores presses while it is open.
			if(Input.GetKeyDown(KeyCode.Escape) && !pnlMessage.gameObject.activeSelf) {
				// Uses the same coin flip as ExitOnClick, so Back on a phone behaves like the exit
				// button.
				if (Random.Range(0, 2) == 1)
					GameManager.interstitialCount = 99;
				
				CheckInterstitial();
				soundController.ApplyMessageSound();
				ShowMessage(Enums.MessageType.Exit, GameManager.exit, true);
			}
		}
		
	}
	
	/// <summary>
	/// Unlike the location screen's version, this toggles only the prompt and leaves the menu
	/// visible behind it. Exit shows Yes and No, and OK shows only OK.
	/// </summary>
	private void ShowMessage(Enums.MessageType messageType, string message, bool status) {
		lblMessage.text = message;
		NGUITools.SetActive(pnlMessage.gameObject, status);
		
		switch (messageType) {
		case Enums.MessageType.Exit:
			NGUITools.SetActive(btnYes.gameObject, true);
			NGUITools.SetActive(btnNo.gameObject, true);
			NGUITools.SetActive(btnOK.gameObject, false);
			break;
		case Enums.MessageType.OK:
			NGUITools.SetActive(btnYes.gameObject, false);
			NGUITools.SetActive(btnNo.gameObject, false);
			NGUITools.SetActive(btnOK.gameObject, true);
			break;
		}
	}
	
	public void PlayOnClick() {
		if (pnlMessage.gameObject.activeSelf)
			return;
		
		soundController.ApplySelectSound();
		// Counts this navigation toward the next interstitial. The banner is hidden before the
		// menu is left.
		GameManager.interstitialCount++;

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			AdMobManager.instance.BannerHide();
		}

		// Requests a garbage collection before the scene change.
		System.GC.Collect();
		GameManager.level = "SelectPlayer";
		Application.LoadLevel("LoadingScreen");
	}
	
	public void SettingsOnClick() {
		if (pnlMessage.gameObject.activeSelf)
			return;
		
		soundController.ApplySelectSound();
		GameManager.interstitialCount++;

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			AdMobManager.instance.BannerHide();
		}

		System.GC.Collect();
		GameManager.level = "Settings";
		Application.LoadLevel("LoadingScreen");
	}
	
	public void ExitOnClick() {
		if (pnlMessage.gameObject.activeSelf)
			return;

		if (Random.Range(0, 2) == 1)
			GameManager.interstitialCount = 99;
		
		CheckInterstitial();
		soundController.ApplyMessageSound();
		ShowMessage(Enums.MessageType.Exit, GameManager.exit, true);
	}
	
	/// <summary>
	/// Yes on the exit prompt quits the app. Application.Quit has no effect in the editor.
	/// </summary>
	public void YesOnClick() {
		Application.Quit();
	}
	
	public void NoOnClick() {
		soundController.ApplySelectSound();
		ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);
	}
	
	/// <summary>
	/// Closes the OK message and runs another ad check, which may show an interstitial.
	/// </summary>
	public void OkOnClick() {
		ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);
		CheckInterstitial();
		soundController.ApplySelectSound();
	}
	
	public void RateOnClick() {
		if (pnlMessage.gameObject.activeSelf)
			return;
		
		GlobalUtils.OpenApplicationPage();
	}

	public void FacebookOnClick() {
		if (pnlMessage.gameObject.activeSelf)
			return;
		
		GlobalUtils.OpenFacebookPage();
	}
	
	public void TwitterOnClick() {
		if (pnlMessage.gameObject.activeSelf)
			return;
		
		GlobalUtils.OpenTwitterPage();
	}
	
	/// <summary>
	/// Off mobile nothing happens, so the counter stays where it was set. Example: a count of 99
	/// becomes 100, and with interstitialMax 5 it resets to 0 and an interstitial is shown.
	/// </summary>
	private void CheckInterstitial() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			AdMobManager.instance.BannerShow();
		
			GameManager.interstitialCount++;
			if (GameManager.interstitialCount > GameManager.interstitialMax) {
				GameManager.interstitialCount = 0;
				AdMobManager.instance.InterstitialShow();
			}
		}
	}
	#endregion
}
