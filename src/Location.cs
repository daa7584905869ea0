/*
 * Runs the location-select screen. Awake fills its labels from GameManager text and shows a lock
 * over each of the three buyable locations. Each tap then either starts play or, for a locked
 * location, opens a buy prompt. The tapped location's index is kept in messageIdx, so the Yes
 * handler charges for the location whose prompt was opened last. Buying deducts its locationPrice
 * from totalAmount, marks locations[index] as 1, saves both to PlayerPrefs and refreshes the
 * locks. Starting play records the next scene in GameManager.level and loads LoadingScreen.
 */
using UnityEngine;

public class Location : MonoBehaviour {

	#region Variables

	private SoundController soundController;

	private UILabel lblLocation, lblCity, lblDesert, lblSnow, lblRain,
	lblNight, lblAmount, lblBack;

	private UIPanel WindowPanel;

	private UITexture	txtLock1, txtLock2, txtLock3;
	private UILabel		lblLock1, lblLock2, lblLock3;

	private UIWidget pnlMessage;
	private UILabel lblMessage;
	private UIButton btnYes, btnNo, btnOK;

	/// <summary>
	/// Index into GameManager.locations and locationPrice for the location whose buy prompt is
	/// open. The snow, rain and night handlers set it to 2, 3 or 4 before the prompt appears.
	/// </summary>
	private int messageIdx = 0;

	#endregion

	#region Functions

	private void Awake() {
		soundController = GetComponent<SoundController>();
		
		lblLocation	= GameObject.Find("lblLocation").GetComponent("UILabel") as UILabel;
		lblCity		= GameObject.Find("lblCity").GetComponent("UILabel") as UILabel;
		lblDesert	= GameObject.Find("lblDesert").GetComponent("UILabel") as UILabel;
		lblSnow		= GameObject.Find("lblSnow").GetComponent("UILabel") as UILabel;
		lblRain		= GameObject.Find("lblRain").GetComponent("UILabel") as UILabel;
		lblNight	= GameObject.Find("lblNight").GetComponent("UILabel") as UILabel;
		
		lblAmount	= GameObject.Find("lblAmount").GetComponent("UILabel") as UILabel;
		lblBack		= (UILabel)GameObject.Find("lblBack").GetComponent(typeof(UILabel));
		
		WindowPanel		= (UIPanel)GameObject.Find("WindowPanel").GetComponent(typeof(UIPanel));
		
		txtLock1 	= GameObject.Find("txtLock1").GetComponent("UITexture") as UITexture;
		lblLock1	= GameObject.Find("lblLock1").GetComponent("UILabel") as UILabel;
		txtLock2  	= GameObject.Find("txtLock2").GetComponent("UITexture") as UITexture;
		lblLock2	= GameObject.Find("lblLock2").GetComponent("UILabel") as UILabel;
		txtLock3  	= GameObject.Find("txtLock3").GetComponent("UITexture") as UITexture;
		lblLock3	= GameObject.Find("lblLock3").GetComponent("UILabel") as UILabel;
		
		// Texts come from GameManager strings, and the day text labels the city option.
		lblLocation.text = GameManager.locationTitle;
		lblCity.text	= GameManager.day;
		lblDesert.text	= GameManager.desert;
		lblSnow.text	= GameManager.snow;
		lblRain.text	= GameManager.rain;
		lblNight.text	= GameManager.night;
		
		lblAmount.text 	= "" + GameManager.totalAmount;
		
		lblBack.text = GameManager.back;
		
		// Price labels sit next to the lock icons. Indices 2 to 4 match the snow, rain and night
		// handlers below.
		lblLock1.text = "" + GameManager.locationPrice[2];
		lblLock2.text = "" + GameManager.locationPrice[3];
		lblLock3.text = "" + GameManager.locationPrice[4];

		ShowLock();
		
		// Message Object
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
		// Hides the prompt and shows the location window at start. Exit has no case in
		// ShowMessage, so the Yes, No and OK buttons keep their scene states.
		ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);
	}
	
	private void Update() {
		// Check Android Back Button
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// GetKeyDown is true only on the frame the key goes down, so a held key goes back once.
			// BackOnClick ignores it while a prompt is open.
			if(Input.GetKeyDown(KeyCode.Escape)) {
				BackOnClick();
			}
		}
		
	}

	/// <summary>
	/// Shows or hides the prompt and does the opposite to the location window, so only one of them
	/// takes input. Selling shows Yes and No, and OK shows only OK. Any other type leaves the
	/// buttons unchanged.
	/// </summary>
	private void ShowMessage(Enums.MessageType messageType, string message, bool status) {
		lblMessage.text = message;
		NGUITools.SetActive(pnlMessage.gameObject, status);
		NGUITools.SetActive(WindowPanel.gameObject, !status);
		
		switch (messageType) {
		case Enums.MessageType.Selling:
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
	
	/// <summary>
	/// Ignored while the prompt is open, so Back can't leave in the middle of a purchase. Otherwise
	/// it sets GameMode as the next scene and goes through LoadingScreen.
	/// </summary>
	public void BackOnClick() {
		if(pnlMessage.gameObject.activeSelf)
			return;
		
		soundController.ApplySelectSound();
		GameManager.level = "GameMode";
		Application.LoadLevel("LoadingScreen");
	}

	public void YesOnClick() {
		soundController.ApplySelectSound();
		// isValidAmount(true) charges and saves in one step. When money falls short nothing is
		// spent, and the prompt switches to the OK-only not-enough-money message.
		if (!isValidAmount(true)) {
			ShowMessage(Enums.MessageType.OK, GameManager.NotEnoughMoney, true);
			return;
		}

		// After a purchase the prompt closes and ShowLock hides the bought location's lock. The
		// player must tap the location again to play it.
		ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);
		NGUITools.SetActive(WindowPanel.gameObject, true);
		ShowLock();
	}
	
	public void NoOnClick() {
		soundController.ApplySelectSound();
		ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);
		NGUITools.SetActive(WindowPanel.gameObject, true);
		ShowLock();
	}
	
	/// <summary>
	/// Closes the not-enough-money message and returns to the window, and the location stays
	/// locked.
	/// </summary>
	public void OkOnClick() {
		ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);
		NGUITools.SetActive(WindowPanel.gameObject, true);
		soundController.ApplySelectSound();
	}

	/// <summary>
	/// Checks the location at messageIdx and, when isPayment is true, also pays for it. Example:
	/// with totalAmount 500 and price 300, the total becomes 200 and is saved as TotalAmount, the
	/// label updates, and locations[messageIdx] becomes 1 in the saved Locations array. With 250
	/// and price 300 it returns false and changes nothing. Any exception, such as an index outside
	/// the arrays, also yields false.
	/// </summary>
	private bool isValidAmount(bool isPayment) {
		bool charged = false;
		try {
			int price = GameManager.locationPrice[messageIdx];

			if (GameManager.totalAmount >= price) {
				if (isPayment) {
					GameManager.totalAmount -= price;
					PlayerPrefs.SetInt("TotalAmount", GameManager.totalAmount);
					lblAmount.text = "" + GameManager.totalAmount;
					
					GameManager.locations[messageIdx] = 1;
					PlayerPrefsX.SetIntArray("Locations", GameManager.locations);
					ShowLock();
				}
				charged = true;
			}
		} catch {
			charged = false;
		}
		return charged;
	}

	/// <summary>
	/// A lock icon and its price label show only while the matching locations entry is 0. Any other
	/// value counts as owned.
	/// </summary>
	private void ShowLock() {
		NGUITools.SetActive(txtLock1.gameObject, GameManager.locations[2].Equals(0));
		NGUITools.SetActive(lblLock1.gameObject, GameManager.locations[2].Equals(0));

		NGUITools.SetActive(txtLock2.gameObject, GameManager.locations[3].Equals(0));
		NGUITools.SetActive(lblLock2.gameObject, GameManager.locations[3].Equals(0));

		NGUITools.SetActive(txtLock3.gameObject, GameManager.locations[4].Equals(0));
		NGUITools.SetActive(lblLock3.gameObject, GameManager.locations[4].Equals(0));
	}

	/// <summary>
	/// City and desert have no lock check, so they start play whenever the prompt is closed.
	/// </summary>
	public void CityOnClick() {
		if (pnlMessage.gameObject.activeSelf)
			return;
		
		GameManager.location = Enums.Location.city;
		
		soundController.ApplySelectSound();
		GameManager.level = "PlayGame";
		Application.LoadLevel("LoadingScreen");
	}
	
	public void DesertOnClick() {
		if (pnlMessage.gameObject.activeSelf)
			return;
		
		GameManager.location = Enums.Location.desert;
		
		soundController.ApplySelectSound();
		GameManager.level = "PlayGame";
		Application.LoadLevel("LoadingScreen");
	}
	
	/// <summary>
	/// Plays the sound and sets messageIdx before the ownership test, so a later Yes pays for this
	/// location. If it is locked, this shows the price prompt and stays on the screen. If it is
	/// owned, the snow game starts.
	/// </summary>
	public void SnowOnClick() {
		soundController.ApplySelectSound();
		
		messageIdx = 2;
		if (GameManager.locations[messageIdx].Equals(0)) {
			string message = GameManager.locationPrice[messageIdx] + " " + GameManager.price;
			ShowMessage(Enums.MessageType.Selling, message, true);
			return;
		}

		GameManager.location = Enums.Location.snow;
		GameManager.level = "PlayGame";
		Application.LoadLevel("LoadingScreen");
	}
	
	public void RainOnClick() {
		soundController.ApplySelectSound();
		
		messageIdx = 3;
		if (GameManager.locations[messageIdx].Equals(0)) {
			string message = GameManager.locationPrice[messageIdx] + " " + GameManager.price;
			ShowMessage(Enums.MessageType.Selling, message, true);
			return;
		}

		GameManager.location = Enums.Location.rain;
		GameManager.level = "PlayGame";
		Application.LoadLevel("LoadingScreen");
	}
	
	public void NightOnClick() {
		soundController.ApplySelectSound();
		
		messageIdx = 4;
		if (GameManager.locations[messageIdx].Equals(0)) {
			string message = GameManager.locationPrice[messageIdx] + " " + GameManager.price;
			ShowMessage(Enums.MessageType.Selling, message, true);
			return;
		}

		GameManager.location = Enums.Location.night;
		// Night loads PlayNight as its scene instead of PlayGame.
		GameManager.level = "PlayNight";
		Application.LoadLevel("LoadingScreen");
	}
	#endregion
}
