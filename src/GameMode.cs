/*
 * Runs the game-mode menu: it fills the labels from GameManager text, shows lock icons and prices
 * for modes 1 and 2, and loads the chosen mode through the loading scene. A locked mode opens a
 * Yes/No purchase dialog instead. The mode in question is remembered in messageIdx so that
 * YesOnClick can charge for it. isValidAmount takes the price from GameManager.totalAmount and
 * saves both the balance and the unlock flags to PlayerPrefs. ShowMessage switches between the
 * dialog and the main window, and the click handlers ignore input while the dialog is open.
 */
using UnityEngine;
using System;

public class GameMode : MonoBehaviour
{	
	private SoundController soundController;
	
	private UILabel lblGameMode;
	private UILabel lblOneWay;
	private UILabel lblTwoWay;
	private UILabel lblDriverSeat;
	private UILabel lblAmount;
	private UILabel lblBack;
	private UIPanel WindowPanel;
	
	private UITexture txtLock1;
	private UILabel lblLock1;
	private UITexture txtLock2;
	private UILabel lblLock2;
	
	private UIWidget pnlMessage;
	private UILabel lblMessage;
	private UIButton btnYes;
	private UIButton btnNo;
	private UIButton btnOK;
	
	/// <summary>
	/// Index into GameManager.gameModes and gameModePrice for the mode in the open purchase dialog:
	/// 1 for two-way, 2 for driver seat. It is set before the dialog opens.
	/// </summary>
	private int messageIdx = 0;
	
	private void Awake()
	{
		soundController = this.GetComponent<SoundController>();
		
		lblGameMode = GameObject.Find("lblGameMode").GetComponent("UILabel") as UILabel;
		lblOneWay = GameObject.Find("lblOneWay").GetComponent("UILabel") as UILabel;
		lblTwoWay = GameObject.Find("lblTwoWay").GetComponent("UILabel") as UILabel;
		lblDriverSeat = GameObject.Find("lblDriverSeat").GetComponent("UILabel") as UILabel;
		lblAmount = GameObject.Find("lblAmount").GetComponent("UILabel") as UILabel;
		lblBack = GameObject.Find("lblBack").GetComponent(typeof(UILabel)) as UILabel;
		WindowPanel = GameObject.Find("WindowPanel").GetComponent(typeof(UIPanel)) as UIPanel;
			
		txtLock1 = GameObject.Find("txtLock1").GetComponent("UITexture") as UITexture;
		lblLock1 = GameObject.Find("lblLock1").GetComponent("UILabel") as UILabel;
		txtLock2 = GameObject.Find("txtLock2").GetComponent("UITexture") as UITexture;
		lblLock2 = GameObject.Find("lblLock2").GetComponent("UILabel") as UILabel;
		
		lblGameMode.text = GameManager.gameMode;
		lblOneWay.text = GameManager.oneWay;
		lblTwoWay.text = GameManager.twoWay;
		lblDriverSeat.text = GameManager.driverSeat;
		lblAmount.text = "" + GameManager.totalAmount;
		lblBack.text = GameManager.back;
		lblLock1.text = "" + GameManager.gameModePrice[1];
		lblLock2.text = "" + GameManager.gameModePrice[2];
		ShowLock();
		
		pnlMessage = GameObject.Find("pnlMessage").GetComponent(typeof(UIWidget)) as UIWidget;
		lblMessage = GameObject.Find("lblMessage").GetComponent("UILabel") as UILabel;
		btnYes = GameObject.Find("btnYes").GetComponent(typeof(UIButton)) as UIButton;
		btnNo = GameObject.Find("btnNo").GetComponent(typeof(UIButton)) as UIButton;
		btnOK = GameObject.Find("btnOK").GetComponent(typeof(UIButton)) as UIButton;
		
		UILabel lblYes = GameObject.Find("lblYes").GetComponent("UILabel") as UILabel;
		lblYes.text = GameManager.yes;
		UILabel lblNo = GameObject.Find("lblNo").GetComponent("UILabel") as UILabel;
		lblNo.text = GameManager.no;
		UILabel lblOK = GameObject.Find("lblOK").GetComponent("UILabel") as UILabel;
		lblOK.text = GameManager.OK;
		
		// Must come after the dialog lookups above, because ShowMessage uses them. With status
		// false it hides the dialog and shows the window. The Exit type matches no switch case, so
		// the buttons keep their scene state.
		ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);
	}

   	void Update()
    {
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // GetKeyDown is true only on the frame the key goes down, so a held key goes back once.
            // BackOnClick ignores presses while the dialog is open.
            if (Input.GetKeyDown(KeyCode.Escape))
			{
                BackOnClick ();
			}
		}
	}
	
	/// <summary>
	/// One-way is never checked against gameModes, so it always loads straight away.
	/// </summary>
	public void OneWayOnClick()
	{	
		GameManager.gameModeType = Enums.GameMode.oneWay;
		soundController.ApplySelectSound();
		GameManager.level = "Location";
		Application.LoadLevel("LoadingScreen");
	}
	
	public void TwoWayOnClick()
	{		
		if (pnlMessage.gameObject.activeSelf)
			return;
		
		soundController.ApplySelectSound();
		messageIdx = 1;
		// A value of 0 means locked. For a price of 500, the dialog reads "500 " followed by
		// GameManager.price.
		if (GameManager.gameModes[messageIdx].Equals(0))
		{	
			string message = GameManager.gameModePrice[messageIdx] + " " + GameManager.price;
				ShowMessage(Enums.MessageType.Selling, message, true);
		}
		else
		{
			GameManager.gameModeType = Enums.GameMode.twoWay;
			GameManager.level = "Location";
			Application.LoadLevel("LoadingScreen");
		}
	}

	public void DriverSeatOnClick()
	{
		if (pnlMessage.gameObject.activeSelf)
			return;
		
		soundController.ApplySelectSound();
		messageIdx = 2;
		if (GameManager.gameModes[messageIdx].Equals(0))
		{
			string message = GameManager.gameModePrice[messageIdx] + " " + GameManager.price;
			ShowMessage(Enums.MessageType.Selling, message, true);
		}
		else
		{
			GameManager.gameModeType = Enums.GameMode.driverSeat;
			GameManager.level = "Location";
			Application.LoadLevel("LoadingScreen");
		}
	}

	/// <summary>
	/// The scene to load goes through GameManager.level; LoadingScreen reads it in its Awake.
	/// </summary>
	public void BackOnClick()
	{
		if (pnlMessage.gameObject.activeSelf)
			return;
		
		soundController.ApplySelectSound();
		GameManager.level = "SelectPlayer";
		Application.LoadLevel("LoadingScreen");
	}

	public void YesOnClick()
	{
		soundController.ApplySelectSound();
		// Passing true makes the check also charge for and unlock the mode on success. After a
		// purchase the mode is not loaded, so the player has to click it again.
		if (!isValidAmount(true))
		{
			ShowMessage(Enums.MessageType.OK, GameManager.NotEnoughMoney, true);
			return;
		}

		ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);
		NGUITools.SetActive(WindowPanel.gameObject, true);
		
		ShowLock();
	}
	
	public void NoOnClick()
	{
		soundController.ApplySelectSound();
		ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);
		NGUITools.SetActive(WindowPanel.gameObject, true);
		ShowLock();
	}

	public void OkOnClick()
	{
		ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);
		NGUITools.SetActive(WindowPanel.gameObject, true);
		soundController.ApplySelectSound();
	}
	
	/// <summary>
	/// For example, with a balance of 1200 and a price of 500, the balance becomes 700 under
	/// "TotalAmount" and gameModes[messageIdx] becomes 1 under "GameModes". With a balance of 300
	/// nothing changes and the result is false. With isPayment false it only checks the balance.
	/// </summary>
	bool isValidAmount(bool isPayment)
	{
		bool isValid = false;
		try
		{
			int gameModePrice = GameManager.gameModePrice[messageIdx];
			if (GameManager.totalAmount >= gameModePrice)
			{
				if (isPayment)
				{
					GameManager.totalAmount -= gameModePrice;
					PlayerPrefs.SetInt("TotalAmount", GameManager.totalAmount);
					lblAmount.text = "" + GameManager.totalAmount;

					GameManager.gameModes[messageIdx] = 1;
					PlayerPrefsX.SetIntArray("GameModes", GameManager.gameModes);
					ShowLock();
				}
				isValid = true;
			}
		}
		catch 
		{
			isValid = false;
		}
		return isValid;
	}
	
	void ShowLock()
	{
		// The lock icon and price label of each mode are visible only while its flag is 0.
		NGUITools.SetActive(txtLock1.gameObject, GameManager.gameModes[1].Equals(0));
		NGUITools.SetActive(lblLock1.gameObject, GameManager.gameModes[1].Equals(0));
        NGUITools.SetActive(txtLock2.gameObject, GameManager.gameModes[2].Equals(0));
		NGUITools.SetActive(lblLock2.gameObject, GameManager.gameModes[2].Equals(0));
	}

	/// <summary>
	/// A status of true shows the dialog and hides the window, and false does the reverse. Only
	/// Selling (Yes/No) and OK (OK alone) change which buttons show.
	/// </summary>
	void ShowMessage(Enums.MessageType messageType, string message, bool status)
	{
		lblMessage.text = message;
		NGUITools.SetActive(pnlMessage.gameObject, status);
		NGUITools.SetActive(WindowPanel.gameObject, !status);
		
		switch (messageType)
		{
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
}
