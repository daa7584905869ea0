/*
 * Drives the vehicle selection and customization screen. The player pages through vehicles,
 * previews paint, wheels, decals and stat upgrades, buys locked items with an in-game balance, and
 * then starts a race or returns to the menu. Clicks set processType, processIdx and price to
 * describe a pending choice and apply it to the shown vehicle at once, while isBuy marks that
 * choice as not yet owned. FixedUpdate polls that state together with the ownership arrays in
 * GameManager and keeps lock overlays, upgrade labels, Play/Buy/Cancel, the color picker, the
 * decal and the light flares in step. Purchases go through a shared prompt whose Yes button calls
 * isValidAmount to charge the balance and persist ownership with PlayerPrefs, while No, OK and tab
 * switches call CancelOnClick to fall back to the committed choices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Unity calls Awake, then Start, then Update every frame and FixedUpdate every physics step. Apart
/// from CancelOnClick and BackOnClick, the public methods are not called from inside the class, so
/// they are entry points for outside callers such as UI events.
/// </summary>
public class SelectPlayer : MonoBehaviour {

    /// <summary>
    /// Category of the pending choice. BuyOnClick, CancelOnClick and isValidAmount switch on it.
    /// Only isValidAmount has cases for vehicle and upgrade, because those two never leave a
    /// preview to buy or undo.
    /// </summary>
    enum ProcessType
    {
        vehicle,
        color,
        wheel,
        decal,
        upgrade
    }

    /// <summary>
    /// Set by every item, vehicle-lock and upgrade handler. Awake starts it at color, so a Cancel
    /// or tab check before any click treats the pending choice as paint.
    /// </summary>
    private ProcessType processType;
    /// <summary>
    /// Index into the array of the current category: colors 0 to 9, where 9 is the custom picker
    /// color; wheels 0 to 8; decals 0 to 27; upgrades 0 speed, 1 braking, 2 handling. It is always
    /// 0 for a vehicle, whose index comes from GameManager.playerIndex instead.
    /// </summary>
    private int processIdx;

    /// <summary>
    /// Text for the Selling prompt, built as the price, a space, then GameManager.price. For
    /// example, a price of 500 gives 500 followed by a space and that label.
    /// </summary>
    private string processMessageStr = string.Empty;
    
    //Player   
    public GameObject player;
    /// <summary>
    /// Parent whose direct children are the vehicles in index order. GetPlayer activates the child
    /// at GameManager.playerIndex, and ChangeCarColor repaints through it.
    /// </summary>
    private Transform playerBody;
    
    //Sound
    private GameObject musicManagerObject;
    private MusicManager musicManager;
    /// <summary>
    /// Taken from the player object in Awake. Every click handler that gives feedback plays its
    /// select sound, and the buy steps add the message sound.
    /// </summary>
    private SoundController soundController;
    
    //Player Panels
    private UIPanel WindowPanel;
    /// <summary>
    /// The four scroll views are the tab pages. Start and the Paint, Wheel, Decal and Upgrade
    /// handlers each turn exactly one of them on and the other three off.
    /// </summary>
    private UIPanel scrollViewColor;
    private UIPanel scrollViewWheel;    
    private UIPanel scrollViewDecal;    
    private UIPanel scrollViewUpgrade;

    //Colors
    public Color[] colors;
    /// <summary>
    /// Lock overlays indexed like the color array. FixedUpdate hides entries 3 to 8 once
    /// GameManager.playerColors marks them owned, so both lists need at least nine entries.
    /// </summary>
    public List<UITexture> colorsLock = new List<UITexture>();
    public List<UILabel> colorsLabelLock = new List<UILabel>();
    
    //Wheels
    public List<UITexture> wheelsLock = new List<UITexture>();
    /// <summary>
    /// Wheel lock overlays and their labels. FixedUpdate hides entries 2 to 8 once owned, so each
    /// list needs at least nine entries.
    /// </summary>
    public List<UILabel> wheelsLabelLock = new List<UILabel>();
    
    //Decals
    public List<Texture> decals = new List<Texture>();
    /// <summary>
    /// Decal lock overlays and their labels. FixedUpdate hides entries 2 to 27 once owned, so each
    /// list needs at least 28 entries. The decals texture list above is indexed by the same decal
    /// number in SetDecalTexture.
    /// </summary>
    public List<UITexture> decalsLock = new List<UITexture>();
    public List<UILabel> decalsLabelLock = new List<UILabel>();

    //Selectors
    public UISprite[] panelColors;

    /// <summary>
    /// Enabled and disabled arrow textures for paging vehicles. CheckPlayerButtons shows at most
    /// one texture of each pair.
    /// </summary>
    private UITexture txtPlayerBack;
    private UITexture txtPlayerBackDisabled;
    private UITexture txtPlayerNext;
    private UITexture txtPlayerNextDisabled;

    //Upgrades
    private UISlider speedSlider;
    /// <summary>
    /// Stat bars for the shown vehicle. GetPlayerPercent fills them each time the vehicle or one of
    /// its stats changes.
    /// </summary>
    private UISlider brakingSlider;
    private UISlider handlingSlider;

    //Labels
    private UILabel lblAmount;
    private UILabel lblPaint;
    private UILabel lblWheel;
    private UILabel lblDecal;
    private UILabel lblUpgrade;

    private UILabel lblSpeed;
    private UILabel lblBraking;
    private UILabel lblHandling;
    private UILabel lblUpgradeSpeed;
    private UILabel lblUpgradeBraking;
    private UILabel lblUpgradeHandling;

    /// <summary>
    /// These show "+5" while a stat can still grow and GameManager.max once it reaches its maximum.
    /// FixedUpdate and the UpgradeButton handlers write them.
    /// </summary>
    private UILabel lblUpgradeSpeedRate;
    private UILabel lblUpgradeBrakingRate;
    private UILabel lblUpgradeHandlingRate;
    
    /// <summary>
    /// Price labels for the three upgrades. FixedUpdate uses their active state to remember which
    /// case it last applied: it hides a label at the maximum and shows it again below the maximum.
    /// </summary>
    private UILabel lblUpgradePrice0;
    private UILabel lblUpgradePrice1;
    private UILabel lblUpgradePrice2;

    //Buttons
    private UIButton btnBack;
    private UIButton btnPlay;

    private UILabel lblBack;
    private UILabel lblPlay;

    /// <summary>
    /// Play button background and its disabled twin. FixedUpdate shows txtPlayBG only for an owned
    /// vehicle and keeps txtPlayBGDisabled in the opposite state.
    /// </summary>
    private UITexture txtPlayBG;
    private UITexture txtPlayBGDisabled;

    //Vehicle Locks
    private UISprite btnVehicleLock;
    /// <summary>
    /// Lock badge and price label for an unowned vehicle. GetPlayer writes the price, and
    /// FixedUpdate toggles the badge; clicking it runs VehicleLockOnClick.
    /// </summary>
    private UILabel lblVehicleLock;
        
    //Vehicle Settings
    private UILabel lblSpeedValue;
    private UILabel lblBrakingValue;
    private UILabel lblHandlingValue;

    //Vehicle Components
    private Wheels wheels;    
    /// <summary>
    /// isScroll is raised while a vehicle switch runs and lowered in a finally block, so it drops
    /// back even when the switch throws.
    /// </summary>
    private OrbitCameraRotate orbitCameraRotate;  
      
    //Message    
    private UIWidget pnlMessage;
    /// <summary>
    /// Parts of the shared prompt panel. While the panel is active it blocks the back key, vehicle
    /// paging and videos, hides the vehicle lock badge, and keeps the flares off.
    /// </summary>
    private UILabel lblMessage;    
    private UIButton btnYes;
    private UIButton btnNo;
    private UIButton btnOK;

    //Color Picker
    private UITexture colorPicker;
    /// <summary>
    /// Picker component on the ColorPicker texture. ItemColor9OnClick seeds its value, and
    /// ChangeColor reads it back into the preview.
    /// </summary>
    private UIColorPicker uiColorPicker;
    
    //Buy/Cancel Buttons
    private UIButton btnBuy;
    private UIButton btnCancel;
    /// <summary>
    /// True while the previewed item is not owned. FixedUpdate then swaps Play for Buy and Cancel,
    /// and No, OK and the tab handlers revert the preview through CancelOnClick. It is cleared by a
    /// successful Yes or by a cancel.
    /// </summary>
    private bool isBuy;
    /// <summary>
    /// Wanted visibility of the color picker. Handlers only set this flag, and FixedUpdate applies
    /// it to the widget at the next step.
    /// </summary>
    private bool showColorPicker;

    //Key
    private int price;
    /// <summary>
    /// Previewed wheel and decal indices. GameManager.playerWheel and GameManager.playerDecal hold
    /// the committed ones, which SetWheel and SetDecal restore. A decal value of 0 means no decal.
    /// </summary>
    private int playerWheel;
    private int playerDecal;
    
    //Colors
    private float playerColorR = 36f;
    /// <summary>
    /// Previewed paint channels. SetColor loads them from GameManager at the start of Start, so
    /// these initial values are replaced before the first repaint.
    /// </summary>
    private float playerColorG = 128f;
    private float playerColorB = 255f;
    private float playerColorA = 255f;

    //Decal
    private Transform decal;
    /// <summary>
    /// Decal root and its two sides on the vehicle that GetPlayer last selected. Every vehicle
    /// switch replaces them.
    /// </summary>
    private Transform decalLeft;
    private Transform decalRight;

    private Camera mainCamera;
    
    //Lights
    private Transform headLightFlare;
    /// <summary>
    /// Flare objects on the shown vehicle. FixedUpdate and WaitAndOpenFlare only turn a flare on
    /// when its parent object is active.
    /// </summary>
    private Transform backLightFlare;
    /// <summary>
    /// True while the one-second delay in WaitAndOpenFlare runs, so FixedUpdate does not turn the
    /// flares back on early.
    /// </summary>
    private bool waitingFlare = false;

    //Video
    private VideoManager videoManager;
    /// <summary>
    /// Set when a rewarded video starts and cleared by ShowRewardMessage or ShowNoRewardMessage.
    /// While it is set, Update, FixedUpdate and FreeVideoOnClick do nothing.
    /// </summary>
    private bool isWatchVideo;
    private UIButton btnFreeMovie;
    
    /// <summary>
    /// Looks up every widget by scene name with GameObject.Find, which only finds active objects,
    /// so each named object must be active when the scene loads. The picker, Buy and Cancel are
    /// hidden right after their lookup for that reason. It then fills the localized texts from
    /// GameManager and copies the palette into the swatches.
    /// </summary>
    void Awake()
    {
        // Body must be a direct child of the player, and its children are the selectable vehicles.
        playerBody = player.transform.FindChild("Body");
        soundController = player.GetComponent<SoundController>();
        processType = ProcessType.color;

        GameObject videoManagerObject = GameObject.Find("VideoManager");
        // The video manager is optional; FreeVideoOnClick checks the reference before using it.
        if (videoManagerObject)
        {
            videoManager = videoManagerObject.GetComponent<VideoManager>();
        }

        WindowPanel = (UIPanel)GameObject.Find("WindowPanel").GetComponent(typeof(UIPanel));
        scrollViewColor = (UIPanel)GameObject.Find("ScrollViewColor").GetComponent(typeof(UIPanel));
        scrollViewWheel = (UIPanel)GameObject.Find("ScrollViewWheel").GetComponent(typeof(UIPanel));
        scrollViewDecal = (UIPanel)GameObject.Find("ScrollViewDecal").GetComponent(typeof(UIPanel));     
        scrollViewUpgrade = (UIPanel)GameObject.Find("ScrollViewUpgrade").GetComponent(typeof(UIPanel)); 

        txtPlayerBack = (UITexture)GameObject.Find("txtPlayerBack").GetComponent(typeof(UITexture));
        txtPlayerBackDisabled = (UITexture)GameObject.Find("txtPlayerBackDisabled").GetComponent(typeof(UITexture));
        txtPlayerNext = (UITexture)GameObject.Find("txtPlayerNext").GetComponent(typeof(UITexture));
        txtPlayerNextDisabled = (UITexture)GameObject.Find("txtPlayerNextDisabled").GetComponent(typeof(UITexture));

        speedSlider = (UISlider)GameObject.Find("SpeedSlider").GetComponent(typeof(UISlider));
        brakingSlider = (UISlider)GameObject.Find("BrakingSlider").GetComponent(typeof(UISlider));
        handlingSlider = (UISlider)GameObject.Find("HandlingSlider").GetComponent(typeof(UISlider));

        lblAmount = (UILabel)GameObject.Find("lblAmount").GetComponent(typeof(UILabel));
        lblPaint = (UILabel)GameObject.Find("lblPaint").GetComponent(typeof(UILabel));
        lblWheel = (UILabel)GameObject.Find("lblWheel").GetComponent(typeof(UILabel));
        lblDecal = (UILabel)GameObject.Find("lblDecal").GetComponent(typeof(UILabel));
        lblUpgrade = (UILabel)GameObject.Find("lblUpgrade").GetComponent(typeof(UILabel));

        lblSpeed = (UILabel)GameObject.Find("lblSpeed").GetComponent(typeof(UILabel));
        lblBraking = (UILabel)GameObject.Find("lblBraking").GetComponent(typeof(UILabel));
        lblHandling = (UILabel)GameObject.Find("lblHandling").GetComponent(typeof(UILabel));

        lblUpgradeSpeed = (UILabel)GameObject.Find("lblUpgradeSpeed").GetComponent(typeof(UILabel));
        lblUpgradeBraking = (UILabel)GameObject.Find("lblUpgradeBraking").GetComponent(typeof(UILabel));
        lblUpgradeHandling = (UILabel)GameObject.Find("lblUpgradeHandling").GetComponent(typeof(UILabel));
        lblUpgradeSpeedRate = (UILabel)GameObject.Find("lblUpgradeSpeedRate").GetComponent(typeof(UILabel));
        lblUpgradeBrakingRate = (UILabel)GameObject.Find("lblUpgradeBrakingRate").GetComponent(typeof(UILabel));
        lblUpgradeHandlingRate = (UILabel)GameObject.Find("lblUpgradeHandlingRate").GetComponent(typeof(UILabel));
        
        lblUpgradePrice0 = (UILabel)GameObject.Find("lblUpgradePrice0").GetComponent(typeof(UILabel));
        lblUpgradePrice1 = (UILabel)GameObject.Find("lblUpgradePrice1").GetComponent(typeof(UILabel));
        lblUpgradePrice2 = (UILabel)GameObject.Find("lblUpgradePrice2").GetComponent(typeof(UILabel));

        btnPlay = (UIButton)GameObject.Find("btnPlay").GetComponent(typeof(UIButton));
        btnBack = (UIButton)GameObject.Find("btnBack").GetComponent(typeof(UIButton));
        btnFreeMovie = (UIButton)GameObject.Find("btnFreeMovie").GetComponent(typeof(UIButton));

        lblBack = (UILabel)GameObject.Find("lblBack").GetComponent(typeof(UILabel));

        txtPlayBG = (UITexture)GameObject.Find("txtPlayBG").GetComponent(typeof(UITexture));
        txtPlayBGDisabled = (UITexture)GameObject.Find("txtPlayBGDisabled").GetComponent(typeof(UITexture));
        lblPlay = (UILabel)GameObject.Find("lblPlay").GetComponent(typeof(UILabel));

        btnVehicleLock = (UISprite)GameObject.Find("btnVehicleLock").GetComponent(typeof(UISprite));
        lblVehicleLock = (UILabel)GameObject.Find("lblVehicleLock").GetComponent(typeof(UILabel));

        lblSpeedValue = (UILabel)GameObject.Find("lblSpeedValue").GetComponent(typeof(UILabel));
        lblBrakingValue = (UILabel)GameObject.Find("lblBrakingValue").GetComponent(typeof(UILabel));
        lblHandlingValue = (UILabel)GameObject.Find("lblHandlingValue").GetComponent(typeof(UILabel));

        colorPicker = (UITexture)GameObject.Find("ColorPicker").GetComponent(typeof(UITexture));
        uiColorPicker = colorPicker.gameObject.GetComponent<UIColorPicker>();
        NGUITools.SetActive(colorPicker.gameObject, false);

        btnBuy = (UIButton)GameObject.Find("btnBuy").GetComponent(typeof(UIButton));
        NGUITools.SetActive(btnBuy.gameObject, false);

        btnCancel = (UIButton)GameObject.Find("btnCancel").GetComponent(typeof(UIButton));
        NGUITools.SetActive(btnCancel.gameObject, false);
        
        pnlMessage = (UIWidget)GameObject.Find("pnlMessage").GetComponent(typeof(UIWidget));
        lblMessage = GameObject.Find("lblMessage").GetComponent("UILabel") as UILabel;
        btnYes = (UIButton)GameObject.Find("btnYes").GetComponent(typeof(UIButton));
        btnNo = (UIButton)GameObject.Find("btnNo").GetComponent(typeof(UIButton));
        btnOK = (UIButton)GameObject.Find("btnOK").GetComponent(typeof(UIButton));

        var lblYes = GameObject.Find("lblYes").GetComponent("UILabel") as UILabel;
        lblYes.text = GameManager.yes;
        var lblNo = GameObject.Find("lblNo").GetComponent("UILabel") as UILabel;
        lblNo.text = GameManager.no;
        var lblOK = GameObject.Find("lblOK").GetComponent("UILabel") as UILabel;
        lblOK.text = GameManager.OK;

        // Hides the prompt and shows the main window and buttons, which also sets the paging
        // arrows through CheckPlayerButtons. Exit has no case in ShowMessage, so Yes, No and OK
        // keep whatever state they had in the scene.
        ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);

        // Each swatch takes the palette color at its own index, so GameManager.colors needs at
        // least as many entries as panelColors has.
        colors = GameManager.colors;
        for (var i = 0; i < panelColors.Count(); i++)
        {
            panelColors[i].color = colors[i];
        }

        lblPaint.text = GameManager.paint;
        lblWheel.text = GameManager.wheel;
        lblDecal.text = GameManager.decal;
        lblUpgrade.text = GameManager.upgrade;

        // Concatenating string.Empty with the int turns the balance into text; the same form
        // repeats wherever the balance changes.
        lblAmount.text = string.Empty + GameManager.totalAmount;

        lblSpeed.text = GameManager.speed;
        lblBraking.text = GameManager.braking;
        lblHandling.text = GameManager.handling;

        lblUpgradeSpeed.text = GameManager.speed;
        lblUpgradeBraking.text = GameManager.braking;
        lblUpgradeHandling.text = GameManager.handling;

        lblBack.text = GameManager.back;
        lblPlay.text = GameManager.play;

        mainCamera = Camera.main;
        orbitCameraRotate = Camera.main.GetComponent<OrbitCameraRotate>();

        // The music manager is found by tag and is optional. BackOnClick and PlayOnClick only
        // touch it when it was found.
        musicManagerObject = GameObject.FindGameObjectWithTag("MusicManager");
        if (musicManagerObject)
        {
            musicManager = musicManagerObject.GetComponent<MusicManager>();
        }        
    }

    /// <summary>
    /// Order matters. SetColor and SetDecal load the saved choices before GetPlayer, which uses
    /// playerDecal to hide an empty decal and then repaints the vehicle it shows. SetWheel needs the
    /// wheels GetPlayer finds. GetPlayerPercent reads the stats of that same playerIndex.
    /// </summary>
    void Start()
    {
        isBuy = false;
        showColorPicker = false;
        SetColor();
        SetDecal();
        CheckPlayerButtons();
        GetPlayer();
        SetWheel();
        GetPlayerPercent();
        
        // Counts this screen's entry; BackOnClick and PlayOnClick each add one more on exit.
        GameManager.interstitialCount++;
        // The screen opens on the paint tab, which matches processType being color from Awake.
        NGUITools.SetActive(scrollViewColor.gameObject, true);
        NGUITools.SetActive(scrollViewWheel.gameObject, false);
        NGUITools.SetActive(scrollViewDecal.gameObject, false);
        NGUITools.SetActive(scrollViewUpgrade.gameObject, false);
        
        if (musicManager)
        {
            musicManager.SetSelectPlayerMusic();
        }
    }

    /// <summary>
    /// Only handles the hardware back key on Android and iOS, which Unity reports as Escape. The
    /// key is ignored while a video plays or a prompt is open, so the prompt must be answered
    /// first.
    /// </summary>
    void Update()
    {
        if (isWatchVideo || pnlMessage.gameObject.activeSelf)
        {
            return;
        }

        //Android, iOS
        if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // GetKeyDown is true only on the frame the key goes down, so a held key goes back once.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                BackOnClick();
            }
        }

    }

    /// <summary>
    /// Polls shared state every physics step and brings the widgets in line with it. A widget is
    /// only switched when its current state differs, so repeated steps change nothing. Most
    /// handlers only set flags, so their visible effect appears here at the next step.
    /// </summary>
    void FixedUpdate()
    {
        if (isWatchVideo)
        {
            return;
        }

        // Colors 0 to 2 have no lock check; colors 3 to 8 lose their overlay once their ownership
        // flag is 1. This method only ever hides overlays, so a flag returning to 0 would not show
        // them again.
        if (colorsLock[3].gameObject.activeSelf && GameManager.playerColors[3].Equals(1))
        {
            NGUITools.SetActive(colorsLock[3].gameObject, false);
        }
        if (colorsLock[4].gameObject.activeSelf && GameManager.playerColors[4].Equals(1))
        {
            NGUITools.SetActive(colorsLock[4].gameObject, false);
        }
        if (colorsLock[5].gameObject.activeSelf && GameManager.playerColors[5].Equals(1))
        {
            NGUITools.SetActive(colorsLock[5].gameObject, false);
        }
        if (colorsLock[6].gameObject.activeSelf && GameManager.playerColors[6].Equals(1))
        {
            NGUITools.SetActive(colorsLock[6].gameObject, false);
        }
        if (colorsLock[7].gameObject.activeSelf && GameManager.playerColors[7].Equals(1))
        {
            NGUITools.SetActive(colorsLock[7].gameObject, false);
        }
        if (colorsLock[8].gameObject.activeSelf && GameManager.playerColors[8].Equals(1))
        {
            NGUITools.SetActive(colorsLock[8].gameObject, false);
        }
        // The label overlays follow the same rule as the texture overlays above.
        if (colorsLabelLock[3].gameObject.activeSelf && GameManager.playerColors[3].Equals(1))
        {
            NGUITools.SetActive(colorsLabelLock[3].gameObject, false);
        }
        if (colorsLabelLock[4].gameObject.activeSelf && GameManager.playerColors[4].Equals(1))
        {
            NGUITools.SetActive(colorsLabelLock[4].gameObject, false);
        }
        if (colorsLabelLock[5].gameObject.activeSelf && GameManager.playerColors[5].Equals(1))
        {
            NGUITools.SetActive(colorsLabelLock[5].gameObject, false);
        }
        if (colorsLabelLock[6].gameObject.activeSelf && GameManager.playerColors[6].Equals(1))
        {
            NGUITools.SetActive(colorsLabelLock[6].gameObject, false);
        }
        if (colorsLabelLock[7].gameObject.activeSelf && GameManager.playerColors[7].Equals(1))
        {
            NGUITools.SetActive(colorsLabelLock[7].gameObject, false);
        }
        if (colorsLabelLock[8].gameObject.activeSelf && GameManager.playerColors[8].Equals(1))
        {
            NGUITools.SetActive(colorsLabelLock[8].gameObject, false);
        }

        // Wheel checks start at index 2, so wheels 0 and 1 never show a lock here.
        if (wheelsLock[2].gameObject.activeSelf && GameManager.playerWheels[2].Equals(1))
        {
            NGUITools.SetActive(wheelsLock[2].gameObject, false);
        }

        if (wheelsLock[3].gameObject.activeSelf && GameManager.playerWheels[3].Equals(1))
        {
            NGUITools.SetActive(wheelsLock[3].gameObject, false);
        }
        if (wheelsLock[4].gameObject.activeSelf && GameManager.playerWheels[4].Equals(1))
        {
            NGUITools.SetActive(wheelsLock[4].gameObject, false);
        }
        if (wheelsLock[5].gameObject.activeSelf && GameManager.playerWheels[5].Equals(1))
        {
            NGUITools.SetActive(wheelsLock[5].gameObject, false);
        }
        if (wheelsLock[6].gameObject.activeSelf && GameManager.playerWheels[6].Equals(1))
        {
            NGUITools.SetActive(wheelsLock[6].gameObject, false);
        }
        if (wheelsLock[7].gameObject.activeSelf && GameManager.playerWheels[7].Equals(1))
        {
            NGUITools.SetActive(wheelsLock[7].gameObject, false);
        }
        if (wheelsLock[8].gameObject.activeSelf && GameManager.playerWheels[8].Equals(1))
        {
            NGUITools.SetActive(wheelsLock[8].gameObject, false);
        }
        if (wheelsLabelLock[2].gameObject.activeSelf && GameManager.playerWheels[2].Equals(1))
        {
            NGUITools.SetActive(wheelsLabelLock[2].gameObject, false);
        }
        if (wheelsLabelLock[3].gameObject.activeSelf && GameManager.playerWheels[3].Equals(1))
        {
            NGUITools.SetActive(wheelsLabelLock[3].gameObject, false);
        }
        if (wheelsLabelLock[4].gameObject.activeSelf && GameManager.playerWheels[4].Equals(1))
        {
            NGUITools.SetActive(wheelsLabelLock[4].gameObject, false);
        }
        if (wheelsLabelLock[5].gameObject.activeSelf && GameManager.playerWheels[5].Equals(1))
        {
            NGUITools.SetActive(wheelsLabelLock[5].gameObject, false);
        }
        if (wheelsLabelLock[6].gameObject.activeSelf && GameManager.playerWheels[6].Equals(1))
        {
            NGUITools.SetActive(wheelsLabelLock[6].gameObject, false);
        }
        if (wheelsLabelLock[7].gameObject.activeSelf && GameManager.playerWheels[7].Equals(1))
        {
            NGUITools.SetActive(wheelsLabelLock[7].gameObject, false);
        }
        if (wheelsLabelLock[8].gameObject.activeSelf && GameManager.playerWheels[8].Equals(1))
        {
            NGUITools.SetActive(wheelsLabelLock[8].gameObject, false);
        }

        // Decals 2 to 27 are checked, with one overlay and one label per index.
        if (decalsLock[2].gameObject.activeSelf && GameManager.playerDecals[2].Equals(1))
        {
            NGUITools.SetActive(decalsLock[2].gameObject, false);
        }
        if (decalsLock[3].gameObject.activeSelf && GameManager.playerDecals[3].Equals(1))
        {
            NGUITools.SetActive(decalsLock[3].gameObject, false);
        }
        if (decalsLock[4].gameObject.activeSelf && GameManager.playerDecals[4].Equals(1))
        {
            NGUITools.SetActive(decalsLock[4].gameObject, false);
        }
        if (decalsLock[5].gameObject.activeSelf && GameManager.playerDecals[5].Equals(1))
        {
            NGUITools.SetActive(decalsLock[5].gameObject, false);
        }
        if (decalsLock[6].gameObject.activeSelf && GameManager.playerDecals[6].Equals(1))
        {
            NGUITools.SetActive(decalsLock[6].gameObject, false);
        }
        if (decalsLock[7].gameObject.activeSelf && GameManager.playerDecals[7].Equals(1))
        {
            NGUITools.SetActive(decalsLock[7].gameObject, false);
        }
        if (decalsLock[8].gameObject.activeSelf && GameManager.playerDecals[8].Equals(1))
        {
            NGUITools.SetActive(decalsLock[8].gameObject, false);
        }
        if (decalsLock[9].gameObject.activeSelf && GameManager.playerDecals[9].Equals(1))
        {
            NGUITools.SetActive(decalsLock[9].gameObject, false);
        }
        if (decalsLock[10].gameObject.activeSelf && GameManager.playerDecals[10].Equals(1))
        {
            NGUITools.SetActive(decalsLock[10].gameObject, false);
        }
        if (decalsLock[11].gameObject.activeSelf && GameManager.playerDecals[11].Equals(1))
        {
            NGUITools.SetActive(decalsLock[11].gameObject, false);
        }
        if (decalsLock[12].gameObject.activeSelf && GameManager.playerDecals[12].Equals(1))
        {
            NGUITools.SetActive(decalsLock[12].gameObject, false);
        }
        if (decalsLock[13].gameObject.activeSelf && GameManager.playerDecals[13].Equals(1))
        {
            NGUITools.SetActive(decalsLock[13].gameObject, false);
        }
        if (decalsLock[14].gameObject.activeSelf && GameManager.playerDecals[14].Equals(1))
        {
            NGUITools.SetActive(decalsLock[14].gameObject, false);
        }
        if (decalsLock[15].gameObject.activeSelf && GameManager.playerDecals[15].Equals(1))
        {
            NGUITools.SetActive(decalsLock[15].gameObject, false);
        }
        if (decalsLock[16].gameObject.activeSelf && GameManager.playerDecals[16].Equals(1))
        {
            NGUITools.SetActive(decalsLock[16].gameObject, false);
        }
        if (decalsLock[17].gameObject.activeSelf && GameManager.playerDecals[17].Equals(1))
        {
            NGUITools.SetActive(decalsLock[17].gameObject, false);
        }
        if (decalsLock[18].gameObject.activeSelf && GameManager.playerDecals[18].Equals(1))
        {
            NGUITools.SetActive(decalsLock[18].gameObject, false);
        }
        if (decalsLock[19].gameObject.activeSelf && GameManager.playerDecals[19].Equals(1))
        {
            NGUITools.SetActive(decalsLock[19].gameObject, false);
        }
        if (decalsLock[20].gameObject.activeSelf && GameManager.playerDecals[20].Equals(1))
        {
            NGUITools.SetActive(decalsLock[20].gameObject, false);
        }
        if (decalsLock[21].gameObject.activeSelf && GameManager.playerDecals[21].Equals(1))
        {
            NGUITools.SetActive(decalsLock[21].gameObject, false);
        }
        if (decalsLock[22].gameObject.activeSelf && GameManager.playerDecals[22].Equals(1))
        {
            NGUITools.SetActive(decalsLock[22].gameObject, false);
        }
        if (decalsLock[23].gameObject.activeSelf && GameManager.playerDecals[23].Equals(1))
        {
            NGUITools.SetActive(decalsLock[23].gameObject, false);
        }
        if (decalsLock[24].gameObject.activeSelf && GameManager.playerDecals[24].Equals(1))
        {
            NGUITools.SetActive(decalsLock[24].gameObject, false);
        }
        if (decalsLock[25].gameObject.activeSelf && GameManager.playerDecals[25].Equals(1))
        {
            NGUITools.SetActive(decalsLock[25].gameObject, false);
        }
        if (decalsLock[26].gameObject.activeSelf && GameManager.playerDecals[26].Equals(1))
        {
            NGUITools.SetActive(decalsLock[26].gameObject, false);
        }
        if (decalsLock[27].gameObject.activeSelf && GameManager.playerDecals[27].Equals(1))
        {
            NGUITools.SetActive(decalsLock[27].gameObject, false);
        }       
        
        if (decalsLabelLock[2].gameObject.activeSelf && GameManager.playerDecals[2].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[2].gameObject, false);
        }
        if (decalsLabelLock[3].gameObject.activeSelf && GameManager.playerDecals[3].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[3].gameObject, false);
        }
        if (decalsLabelLock[4].gameObject.activeSelf && GameManager.playerDecals[4].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[4].gameObject, false);
        }
        if (decalsLabelLock[5].gameObject.activeSelf && GameManager.playerDecals[5].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[5].gameObject, false);
        }
        if (decalsLabelLock[6].gameObject.activeSelf && GameManager.playerDecals[6].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[6].gameObject ,false);
        }
        if (decalsLabelLock[7].gameObject.activeSelf && GameManager.playerDecals[7].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[7].gameObject, false);
        }
        if (decalsLabelLock[8].gameObject.activeSelf && GameManager.playerDecals[8].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[8].gameObject, false);
        }
        if (decalsLabelLock[9].gameObject.activeSelf && GameManager.playerDecals[9].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[9].gameObject, false);
        }
        if (decalsLabelLock[10].gameObject.activeSelf && GameManager.playerDecals[10].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[10].gameObject, false);
        }
        if (decalsLabelLock[11].gameObject.activeSelf && GameManager.playerDecals[11].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[11].gameObject, false);
        }
        if (decalsLabelLock[12].gameObject.activeSelf && GameManager.playerDecals[12].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[12].gameObject, false);
        }
        if (decalsLabelLock[13].gameObject.activeSelf && GameManager.playerDecals[13].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[13].gameObject, false);
        }
        if (decalsLabelLock[14].gameObject.activeSelf && GameManager.playerDecals[14].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[14].gameObject, false);
        }
        if (decalsLabelLock[15].gameObject.activeSelf && GameManager.playerDecals[15].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[15].gameObject, false);
        }
        if (decalsLabelLock[16].gameObject.activeSelf && GameManager.playerDecals[16].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[16].gameObject, false);
        }
        if (decalsLabelLock[17].gameObject.activeSelf && GameManager.playerDecals[17].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[17].gameObject, false);
        }
        if (decalsLabelLock[18].gameObject.activeSelf && GameManager.playerDecals[18].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[18].gameObject, false);
        }
        if (decalsLabelLock[19].gameObject.activeSelf && GameManager.playerDecals[19].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[19].gameObject, false);
        }
        if (decalsLabelLock[20].gameObject.activeSelf && GameManager.playerDecals[20].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[20].gameObject, false);
        }
        if (decalsLabelLock[21].gameObject.activeSelf && GameManager.playerDecals[21].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[21].gameObject, false);
        }
        if (decalsLabelLock[22].gameObject.activeSelf && GameManager.playerDecals[22].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[22].gameObject, false);
        }
        if (decalsLabelLock[23].gameObject.activeSelf && GameManager.playerDecals[23].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[23].gameObject, false);
        }
        if (decalsLabelLock[24].gameObject.activeSelf && GameManager.playerDecals[24].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[24].gameObject, false);
        }
        if (decalsLabelLock[25].gameObject.activeSelf && GameManager.playerDecals[25].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[25].gameObject, false);
        }
        if (decalsLabelLock[26].gameObject.activeSelf && GameManager.playerDecals[26].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[26].gameObject, false);
        }
        if (decalsLabelLock[27].gameObject.activeSelf && GameManager.playerDecals[27].Equals(1))
        {
            NGUITools.SetActive(decalsLabelLock[27].gameObject, false);
        }

        // The price label's own visibility chooses the branch. At the maximum, the rate shows
        // GameManager.max and the price hides. Once the stat is below the maximum again, for
        // example after paging to a vehicle with room left, "+5" and the price come back. The +5
        // matches the step that isValidAmount adds.
        if (lblUpgradePrice0.gameObject.activeSelf
            && GameManager.playerSpeeds[GameManager.playerIndex] == GameManager.playerMaximumSpeeds[GameManager.playerIndex])
        {
            lblUpgradeSpeedRate.text = GameManager.max;
            NGUITools.SetActive(lblUpgradePrice0.gameObject, false);
        }
        else if (!lblUpgradePrice0.gameObject.activeSelf
            && GameManager.playerSpeeds[GameManager.playerIndex] < GameManager.playerMaximumSpeeds[GameManager.playerIndex])
        {
            lblUpgradeSpeedRate.text = "+5";
            NGUITools.SetActive(lblUpgradePrice0.gameObject, true);
        }

        // Braking uses the same pattern with lblUpgradePrice1, and handling uses it with
        // lblUpgradePrice2 below.
        if (lblUpgradePrice1.gameObject.activeSelf
            && GameManager.playerBraking[GameManager.playerIndex] == GameManager.playerMaximumBraking[GameManager.playerIndex])
        {
            lblUpgradeBrakingRate.text = GameManager.max;
            NGUITools.SetActive(lblUpgradePrice1.gameObject, false);
        }
        else if (!lblUpgradePrice1.gameObject.activeSelf
            && GameManager.playerBraking[GameManager.playerIndex] < GameManager.playerMaximumBraking[GameManager.playerIndex])
        {
            lblUpgradeBrakingRate.text = "+5";
            NGUITools.SetActive(lblUpgradePrice1.gameObject, true);
        }

        if (lblUpgradePrice2.gameObject.activeSelf
            && GameManager.playerHandling[GameManager.playerIndex] == GameManager.playerMaximumHandling[GameManager.playerIndex])
        {
            lblUpgradeHandlingRate.text = GameManager.max;
            NGUITools.SetActive(lblUpgradePrice2.gameObject, false);
        }
        else if (!lblUpgradePrice2.gameObject.activeSelf
            && GameManager.playerHandling[GameManager.playerIndex] < GameManager.playerMaximumHandling[GameManager.playerIndex])
        {
            lblUpgradeHandlingRate.text = "+5";
            NGUITools.SetActive(lblUpgradePrice2.gameObject, true);
        }
        
        // With no pending purchase, Play is shown and Buy and Cancel are hidden. The play
        // background then tracks whether the shown vehicle is owned, where a status of 1 means
        // owned and 0 means not.
        if (!isBuy)
        {
            if (!btnPlay.gameObject.activeSelf)
            {
                NGUITools.SetActive(btnPlay.gameObject, true);
            }
            if (btnBuy.gameObject.activeSelf)
            {
                NGUITools.SetActive(btnBuy.gameObject, false);
            }
            if (btnCancel.gameObject.activeSelf)
            {
                NGUITools.SetActive(btnCancel.gameObject, false);
            }

            if (!txtPlayBG.gameObject.activeSelf && GameManager.playerVehileStatus[GameManager.playerIndex].Equals(1))
            {
                NGUITools.SetActive(txtPlayBG.gameObject, true);
            }
            if (txtPlayBG.gameObject.activeSelf && GameManager.playerVehileStatus[GameManager.playerIndex].Equals(0))
            {
                NGUITools.SetActive(txtPlayBG.gameObject, false);
            }
        }
        else
        {
            // With a pending purchase, Buy and Cancel replace Play, and the play background is
            // left as it was.
            if (btnPlay.gameObject.activeSelf)
            {
                NGUITools.SetActive(btnPlay.gameObject, false);
            }
            if (!btnBuy.gameObject.activeSelf)
            {
                NGUITools.SetActive(btnBuy.gameObject, true);
            }
            if (!btnCancel.gameObject.activeSelf)
            {
                NGUITools.SetActive(btnCancel.gameObject, true);
            }
        }        

        if (showColorPicker && !colorPicker.gameObject.activeSelf)
        {
            NGUITools.SetActive(colorPicker.gameObject, true);
        }
        else if (!showColorPicker && colorPicker.gameObject.activeSelf)
        {
            NGUITools.SetActive(colorPicker.gameObject, false);
        }

        // After the changes above, these two checks leave exactly one of the two play backgrounds
        // visible.
        if (txtPlayBG.gameObject.activeSelf && txtPlayBGDisabled.gameObject.activeSelf)
        {
            NGUITools.SetActive(txtPlayBGDisabled.gameObject, false);
        }
        if (!txtPlayBG.gameObject.activeSelf && !txtPlayBGDisabled.gameObject.activeSelf)
        {
            NGUITools.SetActive(txtPlayBGDisabled.gameObject, true);
        }

        // The badge shows only when no prompt is open and the vehicle is unowned. It hides while a
        // prompt is open or once the vehicle is owned, for example right after a paid Yes sets its
        // status to 1.
        if (!pnlMessage.gameObject.activeSelf && !btnVehicleLock.gameObject.activeSelf && GameManager.playerVehileStatus[GameManager.playerIndex].Equals(0))
        {
            NGUITools.SetActive(btnVehicleLock.gameObject, true);
        }
        else if (pnlMessage.gameObject.activeSelf || GameManager.playerVehileStatus[GameManager.playerIndex].Equals(1))
        {
            NGUITools.SetActive(btnVehicleLock.gameObject, false);
        }

        // decal is null until GetPlayer has run. A decal of 0 hides the Decal object. Any other
        // decal has its texture reapplied before the object is shown, so it never appears with the
        // previous vehicle's texture.
        if (decal != null)
        {
            if (playerDecal.Equals(0) && decal.gameObject.activeSelf)
            {
                decal.gameObject.SetActive(false);
            }
            if (playerDecal > 0 && !decal.gameObject.activeSelf)
            {
                SetDecalTexture();
                decal.gameObject.SetActive(true);
            }
        }

        // Flares go dark while a prompt is open and come back when it closes, unless
        // WaitAndOpenFlare is still counting down; in that case the coroutine turns them on
        // itself.
        if (pnlMessage.gameObject.activeSelf && headLightFlare.gameObject.activeSelf)
        {
            if (headLightFlare.parent.gameObject.activeSelf)
            {
                headLightFlare.gameObject.SetActive(false);
            }
            if (backLightFlare.parent.gameObject.activeSelf)
            {
                backLightFlare.gameObject.SetActive(false);
            }
        }
        else if (!pnlMessage.gameObject.activeSelf && !waitingFlare && !headLightFlare.gameObject.activeSelf)
        {
            if (headLightFlare.parent.gameObject.activeSelf)
            {
                headLightFlare.gameObject.SetActive(true);
            }
            if (backLightFlare.parent.gameObject.activeSelf)
            {
                backLightFlare.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Opens the prompt with the given text when status is true and closes it when false; the
    /// window, Play, Back and free-video buttons take the opposite state. Selling shows Yes and No,
    /// OK shows only OK, and other types leave those three as they were. CheckPlayerButtons runs
    /// last because it reads the panel state that was just set.
    /// </summary>
    private void ShowMessage(Enums.MessageType messageType, string message, bool status)
    {
        lblMessage.text = message;
        NGUITools.SetActive(pnlMessage.gameObject, status);
        NGUITools.SetActive(WindowPanel.gameObject, !status);

        NGUITools.SetActive(btnPlay.gameObject, !status);
        NGUITools.SetActive(btnBack.gameObject, !status);
        NGUITools.SetActive(btnFreeMovie.gameObject, !status);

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
        CheckPlayerButtons();
    }

    /// <summary>
    /// Starts buying the shown vehicle. A pending preview from another category is reverted first,
    /// because processType is overwritten next and CancelOnClick would then no longer know what to
    /// undo. isBuy is not set here.
    /// </summary>
    public void VehicleLockOnClick()
    {        
        if (processType != ProcessType.vehicle && isBuy)
        {
            CancelOnClick();
        }

        processType = ProcessType.vehicle;
        processIdx = 0;
        // The price comes from the vehicle's own entry at playerIndex, not from processIdx.
        price = GameManager.playerVehilePrice[GameManager.playerIndex];
        processMessageStr = price + " " + GameManager.price;
        showColorPicker = false;
        ShowMessage(Enums.MessageType.Selling, processMessageStr, true);
        soundController.ApplySelectSound();
    }

    /// <summary>
    /// Pages to the previous vehicle, stopping at index 0, and does nothing while a prompt is open.
    /// The flares go off before the switch, and GetPlayer turns them back on after a one-second
    /// delay. Any exception is caught and dropped, so a failed switch leaves the screen as far as
    /// it got.
    /// </summary>
    public void PlayerBackOnClick()
    {
        if (pnlMessage.gameObject.activeSelf)
        {
            return;
        }

        try
        {
            orbitCameraRotate.isScroll = true;

            //Play Sound
            soundController.ApplySelectSound();

            //Close the Lights
            headLightFlare.gameObject.SetActive(false);
            backLightFlare.gameObject.SetActive(false);

            // For example, at index 0 the decrement gives -1 and the clamp restores 0, so the
            // click only replays the sound and refreshes the same vehicle.
            GameManager.playerIndex--;

            if (GameManager.playerIndex < 0)
            {
                GameManager.playerIndex = 0;
            }

            CheckPlayerButtons();
            GetPlayer();
            GetPlayerPercent();
        }
        catch
        {

        }
        finally
        {
            orbitCameraRotate.isScroll = false;
        }
        
    }

    /// <summary>
    /// Pages to the next vehicle, with the same prompt check, flare handling and exception handling
    /// as PlayerBackOnClick.
    /// </summary>
    public void PlayerNextOnClick()
    {
        if (pnlMessage.gameObject.activeSelf)
        {
            return;
        }

        try
        {
            orbitCameraRotate.isScroll = true;

            //Play Sound
            soundController.ApplySelectSound();

            //Close the Lights
            headLightFlare.gameObject.SetActive(false);
            backLightFlare.gameObject.SetActive(false);

            GameManager.playerIndex++;

            // playerCount serves as the last valid index here: the clamp stops at playerCount
            // itself, and CheckPlayerButtons disables Next only on equality. Body therefore needs
            // a child at that index for GetPlayer.
            if (GameManager.playerIndex >= GameManager.playerCount)
            {
                GameManager.playerIndex = GameManager.playerCount;
            }

            CheckPlayerButtons();
            GetPlayer();
            GetPlayerPercent();
        }
        catch
        {
                    
        }
        finally
        {
            orbitCameraRotate.isScroll = false;
        }
        
    }

    /// <summary>
    /// While a prompt is open, all four arrow textures hide. Otherwise Back is enabled above index
    /// 0 and Next below playerCount, and each shows its disabled texture in the other case. For
    /// example, index 0 with playerCount 3 shows a disabled Back and an enabled Next.
    /// </summary>
    private void CheckPlayerButtons()
    {
        if (pnlMessage.gameObject.activeSelf)
        {
            NGUITools.SetActive(txtPlayerBack.gameObject, false);
            NGUITools.SetActive(txtPlayerBackDisabled.gameObject, false);
            NGUITools.SetActive(txtPlayerNext.gameObject, false);
            NGUITools.SetActive(txtPlayerNextDisabled.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(txtPlayerBack.gameObject, GameManager.playerIndex > 0 ? true : false);
            NGUITools.SetActive(txtPlayerBackDisabled.gameObject, GameManager.playerIndex == 0 ? true : false);
            NGUITools.SetActive(txtPlayerNext.gameObject, GameManager.playerIndex < GameManager.playerCount ? true : false);
            NGUITools.SetActive(txtPlayerNextDisabled.gameObject, GameManager.playerIndex == GameManager.playerCount ? true : false);
        }
    }

    /// <summary>
    /// Saves the previews and stats, switches to game music and returns to the main menu through
    /// the loading scene. GameManager.level is set before LoadLevel, so it holds the target when
    /// the next scene starts. Update calls this for the back key.
    /// </summary>
    public void BackOnClick()
    {
        //Play Sound
        soundController.ApplySelectSound();

        GameManager.interstitialCount++;

        SaveSettings();

        if (musicManager)
        {
            musicManager.PlayGameMusic();
            // The music manager is moved to the scene root with a reset local position and
            // rotation before the scene changes.
            musicManager.transform.parent = null;
            musicManager.transform.localPosition = Vector3.zero;
            musicManager.transform.localRotation = Quaternion.identity;
        }

        GameManager.level = "MainMenu";

        Application.LoadLevel("LoadingScreen");
    }

    /// <summary>
    /// Does nothing for an unowned vehicle. Otherwise it saves and loads the loading scene with
    /// GameMode as the target.
    /// </summary>
    public void PlayOnClick()
    {
        if (GameManager.playerVehileStatus[GameManager.playerIndex].Equals(1))
        {
            //Play Sound
            soundController.ApplySelectSound();

            GameManager.interstitialCount++;

            if (musicManager)
            {
                musicManager.transform.parent = null;
                musicManager.transform.localPosition = Vector3.zero;
                musicManager.transform.localRotation = Quaternion.identity;
                musicManager.PlayGameMusic();
            }

            SaveSettings();

            GameManager.level = "GameMode";

            Application.LoadLevel("LoadingScreen");
        }
    }

    /// <summary>
    /// Switching tabs reverts an unbought preview from another category, so an unpaid wheel or
    /// decal does not stay on the car. Unlike the other tabs, this one leaves showColorPicker
    /// alone, so a pending custom color keeps its picker open.
    /// </summary>
    public void PaintOnClick()
    {
        if (processType != ProcessType.color && isBuy)
        {
            CancelOnClick();
        }

        NGUITools.SetActive(scrollViewColor.gameObject, true);
        NGUITools.SetActive(scrollViewWheel.gameObject, false);
        NGUITools.SetActive(scrollViewDecal.gameObject, false);
        NGUITools.SetActive(scrollViewUpgrade.gameObject, false);

        soundController.ApplySelectSound();
    }

    /// <summary>
    /// Shows the wheel page and closes the color picker, using the same revert rule for a pending
    /// preview from another category.
    /// </summary>
    public void WheelOnClick()
    {   
        if (processType != ProcessType.wheel && isBuy)
        {
            CancelOnClick();
        }

        NGUITools.SetActive(scrollViewColor.gameObject, false);
        NGUITools.SetActive(scrollViewWheel.gameObject, true);
        NGUITools.SetActive(scrollViewDecal.gameObject, false);
        NGUITools.SetActive(scrollViewUpgrade.gameObject, false);

        showColorPicker = false;

        soundController.ApplySelectSound();
    }

    public void DecalOnClick()
    {
        if (processType != ProcessType.decal && isBuy)
        {
            CancelOnClick();
        }

        NGUITools.SetActive(scrollViewColor.gameObject, false);
        NGUITools.SetActive(scrollViewWheel.gameObject, false);
        NGUITools.SetActive(scrollViewDecal.gameObject, true);
        NGUITools.SetActive(scrollViewUpgrade.gameObject, false);

        showColorPicker = false;

        soundController.ApplySelectSound();
    }

    /// <summary>
    /// Upgrades are bought straight from their own buttons; opening this page still reverts an
    /// unbought preview from another category.
    /// </summary>
    public void UpgradeOnClick()
    {
        if (processType != ProcessType.upgrade && isBuy)
        {
            CancelOnClick();
        }

        NGUITools.SetActive(scrollViewColor.gameObject, false);
        NGUITools.SetActive(scrollViewWheel.gameObject, false);
        NGUITools.SetActive(scrollViewDecal.gameObject, false);
        NGUITools.SetActive(scrollViewUpgrade.gameObject, true);

        showColorPicker = false;

        soundController.ApplySelectSound();
    }

    /// <summary>
    /// Colors 0 to 2 are free, so isBuy is cleared and only the preview changes. The color is
    /// committed later by SaveSettings or BuyColor.
    /// </summary>
    public void ItemColor0OnClick()
    {
        processType = ProcessType.color;
        processIdx = 0;
        price = GameManager.playerColorPrice[processIdx];
        isBuy = false;

        showColorPicker = false;

        ShowColor();

        soundController.ApplySelectSound();
    }

    public void ItemColor1OnClick()
    {
        processType = ProcessType.color;
        processIdx = 1;
        price = GameManager.playerColorPrice[processIdx];
        isBuy = false;

        showColorPicker = false;
        
        ShowColor();

        soundController.ApplySelectSound();
    }

    public void ItemColor2OnClick()
    {
        processType = ProcessType.color;
        processIdx = 2;
        price = GameManager.playerColorPrice[processIdx];
        isBuy = false;

        showColorPicker = false;
       
        ShowColor();

        soundController.ApplySelectSound();
    }

    /// <summary>
    /// Colors 3 to 8 must be bought: isBuy is set while GameManager.playerColors holds 0 for the
    /// color. Colors 4 to 8 below follow the same pattern.
    /// </summary>
    public void ItemColor3OnClick()
    {
        processType = ProcessType.color;
        processIdx = 3;
        price = GameManager.playerColorPrice[processIdx];
        isBuy = GameManager.playerColors[processIdx].Equals(0) ? true : false;

        showColorPicker = false;

        ShowColor();
    }

    public void ItemColor4OnClick()
    {
        processType = ProcessType.color;
        processIdx = 4;
        price = GameManager.playerColorPrice[processIdx];
        isBuy = GameManager.playerColors[processIdx].Equals(0) ? true : false;

        showColorPicker = false;

        ShowColor();
    }

    public void ItemColor5OnClick()
    {
        processType = ProcessType.color;
        processIdx = 5;
        price = GameManager.playerColorPrice[processIdx];
        isBuy = GameManager.playerColors[processIdx].Equals(0) ? true : false;

        showColorPicker = false;

        ShowColor();
    }

    public void ItemColor6OnClick()
    {
        processType = ProcessType.color;
        processIdx = 6;
        price = GameManager.playerColorPrice[processIdx];
        isBuy = GameManager.playerColors[processIdx].Equals(0) ? true : false;

        showColorPicker = false;

        ShowColor();
    }

    public void ItemColor7OnClick()
    {
        processType = ProcessType.color;
        processIdx = 7;
        price = GameManager.playerColorPrice[processIdx];
        isBuy = GameManager.playerColors[processIdx].Equals(0) ? true : false;

        showColorPicker = false;

        ShowColor();
    }

    public void ItemColor8OnClick()
    {
        processType = ProcessType.color;
        processIdx = 8;
        price = GameManager.playerColorPrice[processIdx];
        isBuy = GameManager.playerColors[processIdx].Equals(0) ? true : false;

        showColorPicker = false;
        
        ShowColor();
    }

    /// <summary>
    /// Index 9 is the custom color. It always counts as a purchase and opens the picker, which is
    /// seeded with the current preview so it starts from the car's present paint.
    /// </summary>
    public void ItemColor9OnClick()
    {
        processType = ProcessType.color;
        processIdx = 9;
        price = GameManager.playerColorPrice[processIdx];
        isBuy = true;
        showColorPicker = true;

        Color colorRGB = new Color(playerColorR, playerColorG, playerColorB, playerColorA);
        uiColorPicker.value = colorRGB;
    }
    
    /// <summary>
    /// Copies the palette entry at processIdx into the preview channels and repaints. Index 9 never
    /// comes through here, because its color comes from the picker.
    /// </summary>
    private void ShowColor()
    {        
        playerColorR = colors[processIdx].r;
        playerColorG = colors[processIdx].g;
        playerColorB = colors[processIdx].b;
        playerColorA = colors[processIdx].a;

        ChangeCarColor();
    }

    /// <summary>
    /// Restores the committed color from GameManager and repaints. Start and CancelOnClick use it.
    /// </summary>
    private void SetColor()
    {
        playerColorR = GameManager.playerColorR;
        playerColorG = GameManager.playerColorG;
        playerColorB = GameManager.playerColorB;
        playerColorA = GameManager.playerColorA;

        ChangeCarColor();
    }

    /// <summary>
    /// Reads the picker's value into the preview, repaints, and marks a custom-color purchase as
    /// pending at the index 9 price, whatever item was selected before.
    /// </summary>
    public void ChangeColor()
    {
        playerColorR = uiColorPicker.value.r;
        playerColorG = uiColorPicker.value.g;
        playerColorB = uiColorPicker.value.b;
        playerColorA = uiColorPicker.value.a;

        ChangeCarColor();

        isBuy = true;
        processType = ProcessType.color;
        processIdx = 9;
        price = GameManager.playerColorPrice[processIdx];

        processMessageStr = price + " " + GameManager.price;
    }

    /// <summary>
    /// Runs for the Buy button on the color page. The custom color always goes to the purchase
    /// prompt. A preset that is already owned is committed to GameManager at no cost, and any other
    /// preset opens the prompt; Yes then charges it in isValidAmount.
    /// </summary>
    private void BuyColor()
    {        
        //Play Sound
        soundController.ApplySelectSound();

        //Message Sound
        soundController.ApplyMessageSound();

        if (processIdx.Equals(9))
        {
            processMessageStr = price + " " + GameManager.price;
            ShowMessage(Enums.MessageType.Selling, processMessageStr, true);
        }
        else
        {
            int status = GameManager.playerColors[processIdx];
            if (status.Equals(1))
            {
                GameManager.playerColorR = playerColorR;
                GameManager.playerColorG = playerColorG;
                GameManager.playerColorB = playerColorB;
                GameManager.playerColorA = playerColorA;
            }
            else
            {
                processMessageStr = price + " " + GameManager.price;
                ShowMessage(Enums.MessageType.Selling, processMessageStr, true);
            }
        }
    }

    /// <summary>
    /// Wheels 0 and 1 are free, so the choice is only previewed, as with the free colors.
    /// </summary>
    public void ItemWheel0OnClick()
    {
        processType = ProcessType.wheel;
        processIdx = 0;
        price = GameManager.playerWheelPrice[processIdx];
        isBuy = false;

        ShowWheel();

        soundController.ApplySelectSound();
    }

    public void ItemWheel1OnClick()
    {
        processType = ProcessType.wheel;
        processIdx = 1;
        price = GameManager.playerWheelPrice[processIdx];
        isBuy = false;
      
        ShowWheel();

        soundController.ApplySelectSound();
    }

    /// <summary>
    /// Wheels from index 2 up must be bought while GameManager.playerWheels holds 0 for them; the
    /// handlers that follow repeat this for 3 to 8.
    /// </summary>
    public void ItemWheel2OnClick()
    {
        processType = ProcessType.wheel;
        processIdx = 2;
        price = GameManager.playerWheelPrice[processIdx];
        isBuy = GameManager.playerWheels[processIdx].Equals(0) ? true : false;

        ShowWheel();

        soundController.ApplySelectSound();
    }

    public void ItemWheel3OnClick()
    {
        processType = ProcessType.wheel;
        processIdx = 3;
        price = GameManager.playerWheelPrice[processIdx];
        isBuy = GameManager.playerWheels[processIdx].Equals(0) ? true : false;

        ShowWheel();

        soundController.ApplySelectSound();
    }

    public void ItemWheel4OnClick()
    {
        processType = ProcessType.wheel;
        processIdx = 4;
        price = GameManager.playerWheelPrice[processIdx];
        isBuy = GameManager.playerWheels[processIdx].Equals(0) ? true : false;

        ShowWheel();

        soundController.ApplySelectSound();
    }

    public void ItemWheel5OnClick()
    {
        processType = ProcessType.wheel;
        processIdx = 5;
        price = GameManager.playerWheelPrice[processIdx];
        isBuy = GameManager.playerWheels[processIdx].Equals(0) ? true : false;

        ShowWheel();

        soundController.ApplySelectSound();
    }

    public void ItemWheel6OnClick()
    {
        processType = ProcessType.wheel;
        processIdx = 6;
        price = GameManager.playerWheelPrice[processIdx];
        isBuy = GameManager.playerWheels[processIdx].Equals(0) ? true : false;

        ShowWheel();

        soundController.ApplySelectSound();
    }

    public void ItemWheel7OnClick()
    {
        processType = ProcessType.wheel;
        processIdx = 7;
        price = GameManager.playerWheelPrice[processIdx];
        isBuy = GameManager.playerWheels[processIdx].Equals(0) ? true : false;

        ShowWheel();

        soundController.ApplySelectSound();
    }

    public void ItemWheel8OnClick()
    {
        processType = ProcessType.wheel;
        processIdx = 8;
        price = GameManager.playerWheelPrice[processIdx];
        isBuy = GameManager.playerWheels[processIdx].Equals(0) ? true : false;

        ShowWheel();

        soundController.ApplySelectSound();
    }

    /// <summary>
    /// Previews a wheel on the shown vehicle without committing it.
    /// </summary>
    private void ShowWheel()
    {
        playerWheel = processIdx;
        wheels.UpdateWheels(processIdx);
    }

    /// <summary>
    /// Restores the committed wheel. It needs the wheels reference from GetPlayer, which is why
    /// Start calls it afterwards.
    /// </summary>
    private void SetWheel()
    {
        playerWheel = GameManager.playerWheel;
        wheels.UpdateWheels(playerWheel);
    }

    /// <summary>
    /// An owned wheel is committed from the preview; otherwise the prompt opens with its price, and
    /// Yes charges it in isValidAmount.
    /// </summary>
    private void BuyWheel()
    {
        //Play Sound
        soundController.ApplySelectSound();

        //Message Sound
        soundController.ApplyMessageSound();

        int status = GameManager.playerWheels[processIdx];
        if (status.Equals(1))
        {
            GameManager.playerWheel = playerWheel;
        }
        else
        {
            processMessageStr = price + " " + GameManager.price;
            ShowMessage(Enums.MessageType.Selling, processMessageStr, true);
        }

    }

    /// <summary>
    /// Decal 0 means no decal (FixedUpdate hides the Decal object), and decal 1 is also free; both
    /// are only previewed.
    /// </summary>
    public void ItemDecal0OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 0;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = false;
      
        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal1OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 1;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = false;
       
        ShowDecal();

        soundController.ApplySelectSound();
    }

    /// <summary>
    /// Decals from index 2 up must be bought while GameManager.playerDecals holds 0 for them; the
    /// handlers up to 27 repeat this.
    /// </summary>
    public void ItemDecal2OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 2;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal3OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 3;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal4OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 4;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal5OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 5;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal6OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 6;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal7OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 7;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal8OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 8;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal9OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 9;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal10OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 10;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal11OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 11;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal12OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 12;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal13OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 13;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal14OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 14;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal15OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 15;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal16OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 16;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal17OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 17;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal18OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 18;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal19OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 19;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal20OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 20;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal21OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 21;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal22OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 22;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal23OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 23;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal24OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 24;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal25OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 25;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal26OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 26;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;
        
        ShowDecal();

        soundController.ApplySelectSound();
    }

    public void ItemDecal27OnClick()
    {
        processType = ProcessType.decal;
        processIdx = 27;
        price = GameManager.playerDecalPrice[processIdx];
        isBuy = GameManager.playerDecals[processIdx].Equals(0) ? true : false;

        ShowDecal();

        soundController.ApplySelectSound();
    }

    /// <summary>
    /// Previews the decal; FixedUpdate then shows or hides the Decal object to match playerDecal.
    /// </summary>
    private void ShowDecal()
    {
        playerDecal = processIdx;      
        SetDecalTexture();        
    }

    /// <summary>
    /// Restores the committed decal. Start runs it before GetPlayer, when decalLeft and decalRight
    /// are still null, so only playerDecal is set then and GetPlayer applies the texture later.
    /// </summary>
    private void SetDecal()
    {
        playerDecal = GameManager.playerDecal;
        SetDecalTexture();
    }

    /// <summary>
    /// Puts decals[playerDecal] on both sides and skips 0, since that means no decal. decals needs
    /// an entry for every index up to 27. Reading renderer.material in Unity gives that renderer
    /// its own material instance, so objects sharing the source material are not changed.
    /// </summary>
    private void SetDecalTexture()
    {
        if (playerDecal > 0)
        {
            if (decalLeft != null)
            {
                decalLeft.renderer.material.mainTexture = decals[playerDecal];
            }
            if (decalRight != null)
            {
                decalRight.renderer.material.mainTexture = decals[playerDecal];
            }
        }
    }

    /// <summary>
    /// Same as BuyWheel, but for decals: an owned decal is committed, otherwise the prompt opens.
    /// </summary>
    private void BuyDecal()
    {
        //Play Sound
        soundController.ApplySelectSound();

        //Message Sound
        soundController.ApplyMessageSound();

        int status = GameManager.playerDecals[processIdx];
        if (status.Equals(1))
        {
            GameManager.playerDecal = playerDecal;
        }
        else
        {
            processMessageStr = price + " " + GameManager.price;
            ShowMessage(Enums.MessageType.Selling, processMessageStr, true);
        }
    }

    /// <summary>
    /// Asks to buy +5 speed while speed is below its maximum; at the maximum it only sets the
    /// label. Braking and handling below work the same way with indices 1 and 2.
    /// </summary>
    public void UpgradeButton0Click()
    {
        if (GameManager.playerSpeeds[GameManager.playerIndex] < GameManager.playerMaximumSpeeds[GameManager.playerIndex])
        {
            UpgradeButtonClick(0);
        }
        else
        {
            lblUpgradeSpeedRate.text = GameManager.max;
        }
    }

    public void UpgradeButton1Click()
    {
        if (GameManager.playerBraking[GameManager.playerIndex] < GameManager.playerMaximumBraking[GameManager.playerIndex])
        {
            UpgradeButtonClick(1);
        }
        else
        {
            lblUpgradeBrakingRate.text = GameManager.max;
        }
    }

    public void UpgradeButton2Click()
    {
        if (GameManager.playerHandling[GameManager.playerIndex] < GameManager.playerMaximumHandling[GameManager.playerIndex])
        {
            UpgradeButtonClick(2);
        }
        else
        {
            lblUpgradeHandlingRate.text = GameManager.max;
        }
    }

    /// <summary>
    /// Opens the prompt at playerUpgradePrice[buttonIdx]. The charge and the +5 happen in
    /// isValidAmount when Yes is pressed, and isBuy is left unchanged.
    /// </summary>
    private void UpgradeButtonClick(int buttonIdx)
    {
        //Play Sound
        soundController.ApplySelectSound();

        //Message Sound
        soundController.ApplyMessageSound();

        processType = ProcessType.upgrade;
        processIdx = buttonIdx;
        processMessageStr = GameManager.playerUpgradePrice[buttonIdx] + " " + GameManager.price;
        ShowMessage(Enums.MessageType.Selling, processMessageStr, true);
    }

    /// <summary>
    /// Handler for the Buy button. Vehicle and upgrade purchases open their prompt from their own
    /// handlers instead.
    /// </summary>
    public void BuyOnClick()
    {
        switch (processType)
        {
            case ProcessType.color:
                BuyColor();
                break;
            case ProcessType.wheel:
                BuyWheel();
                break;
            case ProcessType.decal:
                BuyDecal();
                break;
        }
    }

    /// <summary>
    /// Drops the preview for the current category by reloading the committed choice from
    /// GameManager. Vehicle and upgrade have nothing previewed to undo.
    /// </summary>
    public void CancelOnClick()
    {
        switch (processType)
        {
            case ProcessType.color:
                SetColor();
                isBuy = false;
                showColorPicker = false;
                break;
            case ProcessType.wheel:
                SetWheel();
                isBuy = false;
                break;
            case ProcessType.decal:
                SetDecal();
                isBuy = false;
                break;
        }
    }

    /// <summary>
    /// Checks that the balance covers the pending choice and, when isPayment is true, charges it
    /// and records the result in GameManager and PlayerPrefs. It returns false when money is short,
    /// when an upgrade is already at its maximum, or when anything throws, such as an index past an
    /// array's end. Each paid branch subtracts the price, saves TotalAmount and refreshes the
    /// balance label.
    /// </summary>
    private bool isValidAmount(bool isPayment)
    {    
        bool isValid = false;
        try
        {
            switch (processType)
            {
                case ProcessType.color:

                    // For example, a balance of 1200 and a price of 500 passes (1200 >= 500), so
                    // the balance becomes 700 and is saved.
                    if (GameManager.totalAmount >= price)
                    {
                        if (isPayment)
                        {
                            //Decrease Amount
                            GameManager.totalAmount -= price;
                            PlayerPrefs.SetInt("TotalAmount", GameManager.totalAmount);
                            lblAmount.text = string.Empty + GameManager.totalAmount;

                            // Write as Shared
                            if (processIdx != 9)
                            {
                                // Presets are recorded as owned; the custom color 9 is not, so
                                // every new custom color is paid for again.
                                GameManager.playerColors[processIdx] = 1;
                                PlayerPrefsX.SetIntArray("PlayerColors", GameManager.playerColors);
                            }

                            // The bought color becomes the committed one, so a later Cancel keeps
                            // it.
                            GameManager.playerColorR = playerColorR;
                            GameManager.playerColorG = playerColorG;
                            GameManager.playerColorB = playerColorB;
                            GameManager.playerColorA = playerColorA;
                        }
                        isValid = true;
                    }

                    break;
                case ProcessType.vehicle:

                    if (GameManager.totalAmount >= price)
                    {
                        if (isPayment)
                        {
                            //Decrease Amount
                            GameManager.totalAmount -= price;
                            PlayerPrefs.SetInt("TotalAmount", GameManager.totalAmount);
                            lblAmount.text = string.Empty + GameManager.totalAmount;

                            //PlayerStatus
                            GameManager.playerVehileStatus[GameManager.playerIndex] = 1;
                            // Owning the vehicle lets PlayOnClick proceed and makes FixedUpdate
                            // hide the lock badge.
                            PlayerPrefsX.SetIntArray("PlayerVehileStatus", GameManager.playerVehileStatus);
                        }

                        isValid = true;
                    }

                    break;
                    
                case ProcessType.upgrade:

                    // Upgrades take their price here from processIdx, overwriting whatever earlier
                    // clicks left in the field.
                    price = GameManager.playerUpgradePrice[processIdx];

                    if (GameManager.totalAmount >= price)
                    {
                        switch (processIdx)
                        {
                            case 0:
                                // The maximum is checked again at payment time, so a stat below
                                // its maximum gains exactly 5. For example, speed 130 with a
                                // maximum of 150 becomes 135.
                                if (GameManager.playerSpeeds[GameManager.playerIndex] < GameManager.playerMaximumSpeeds[GameManager.playerIndex])
                                {
                                    if (isPayment)
                                    {
                                        //Increase
                                        GameManager.playerSpeeds[GameManager.playerIndex] += 5;

                                        //Decrease Amount
                                        GameManager.totalAmount -= price;
                                        PlayerPrefs.SetInt("TotalAmount", GameManager.totalAmount);
                                        lblAmount.text = string.Empty + GameManager.totalAmount;

                                        PlayerPrefsX.SetIntArray("PlayerSpeeds", GameManager.playerSpeeds);

                                        // Refreshes the bars and percentage labels with the new
                                        // stat value.
                                        GetPlayerPercent();
                                    }
                                    isValid = true;
                                }
                                break;
                            case 1:
                                if (GameManager.playerBraking[GameManager.playerIndex] < GameManager.playerMaximumBraking[GameManager.playerIndex])
                                {
                                    if (isPayment)
                                    {
                                        //Increase
                                        GameManager.playerBraking[GameManager.playerIndex] += 5;

                                        //Decrease Amount
                                        GameManager.totalAmount -= price;
                                        PlayerPrefs.SetInt("TotalAmount", GameManager.totalAmount);
                                        lblAmount.text = string.Empty + GameManager.totalAmount;

                                        PlayerPrefsX.SetIntArray("PlayerBraking", GameManager.playerBraking);

                                        GetPlayerPercent();
                                    }
                                    isValid = true;
                                }
                                break;
                            case 2:
                                if (GameManager.playerHandling[GameManager.playerIndex] < GameManager.playerMaximumHandling[GameManager.playerIndex])
                                {
                                    if (isPayment)
                                    {
                                        //Increase
                                        GameManager.playerHandling[GameManager.playerIndex] += 5;

                                        //Decrease Amount
                                        GameManager.totalAmount -= price;
                                        PlayerPrefs.SetInt("TotalAmount", GameManager.totalAmount);
                                        lblAmount.text = string.Empty + GameManager.totalAmount;

                                        PlayerPrefsX.SetIntArray("PlayerHandling", GameManager.playerHandling);

                                        GetPlayerPercent();
                                    }
                                    isValid = true;
                                }
                                break;
                        }
                    }

                    break;
                case ProcessType.wheel:

                    if (GameManager.totalAmount >= price)
                    {
                        if (isPayment)
                        {
                            //Decrease Amount
                            GameManager.totalAmount -= price;
                            PlayerPrefs.SetInt("TotalAmount", GameManager.totalAmount);
                            lblAmount.text = string.Empty + GameManager.totalAmount;

                            //Write As Shared
                            GameManager.playerWheels[processIdx] = 1;
                            PlayerPrefsX.SetIntArray("PlayerWheels", GameManager.playerWheels);
                            // A bought wheel also becomes the committed wheel.
                            GameManager.playerWheel = playerWheel;
                        }
                        isValid = true;
                    }

                    break;
                case ProcessType.decal:

                    if (GameManager.totalAmount >= price)
                    {
                        if (isPayment)
                        {
                            //Decrease Amount
                            GameManager.totalAmount -= price;
                            PlayerPrefs.SetInt("TotalAmount", GameManager.totalAmount);
                            lblAmount.text = string.Empty + GameManager.totalAmount;

                            //Write As Shared
                            GameManager.playerDecals[processIdx] = 1;
                            PlayerPrefsX.SetIntArray("PlayerDecals", GameManager.playerDecals);
                            // A bought decal also becomes the committed decal.
                            GameManager.playerDecal = playerDecal;
                        }
                        isValid = true;
                    }

                    break;
            }
        }
        catch
        {
            isValid = false;
        }

        return isValid;
    }

    /// <summary>
    /// Coroutine that turns the flares on after one second, but only those whose parent is active;
    /// waitingFlare keeps FixedUpdate from doing it first. It reads the flare fields after the
    /// wait, so if the vehicle changed in the meantime, it lights the new vehicle's flares.
    /// </summary>
    IEnumerator WaitAndOpenFlare()
    {
        waitingFlare = true;
        yield return new WaitForSeconds(1f);

        if (headLightFlare.parent.gameObject.activeSelf)
        {
            headLightFlare.gameObject.SetActive(true);
        }
        if (backLightFlare.parent.gameObject.activeSelf)
        {
            backLightFlare.gameObject.SetActive(true);
        }
        waitingFlare = false;
        yield return null;
    }            

    /// <summary>
    /// Shows only the vehicle at GameManager.playerIndex among Body's children and takes its
    /// Wheels, decal and flare references. It then repaints the vehicle and reapplies the decal and
    /// wheel from the preview fields. It returns at once when no player is assigned.
    /// </summary>
    private void GetPlayer()
    {
        //Is Player Exist
        if (!player)
        {
            return;
        }

        //Lock Vehicle
        lblVehicleLock.text = GameManager.playerVehilePrice[GameManager.playerIndex] + " $";

        int i = 0;
        // Child order under Body is the vehicle index; for example, playerIndex 2 activates the
        // third child and deactivates all the others.
        foreach (Transform individualPlayer in playerBody)
        {
            individualPlayer.gameObject.SetActive(i == GameManager.playerIndex);
            // Set References
            if (i == GameManager.playerIndex)
            {
                wheels = individualPlayer.FindChild("Wheels").GetComponent<Wheels>();

                decal = individualPlayer.FindChild("Decal");
                decalLeft = decal.FindChild("DecalLeft");
                decalRight = decal.FindChild("DecalRight");
                
                // With no decal chosen, the Decal object is hidden right away instead of waiting
                // for FixedUpdate.
                if (playerDecal.Equals(0))
                {
                    decal.gameObject.SetActive(false);
                }

                headLightFlare = individualPlayer.FindChild("HeadLightFlare");
                backLightFlare = individualPlayer.FindChild("BackLightFlare");

                // Close Flares
                headLightFlare.gameObject.SetActive(false);
                backLightFlare.gameObject.SetActive(false);

                // Open Flares
                StartCoroutine(WaitAndOpenFlare());
            }
            i++;
        }
        ChangeCarColor();
        // Reapplies the texture to the decal renderers just found for this vehicle, and the wheel.
        SetDecalTexture();
        wheels.UpdateWheels(playerWheel);
    }

    /// <summary>
    /// Reloads the shown vehicle's materials from Resources under Player/High, named by playerId
    /// (index plus one), and tints the body with the preview color. For example, playerIndex 2
    /// loads P3_Body, P3_Glass, P3_Other and P3_Stop, while the headlight uses the shared Headlight
    /// material.
    /// </summary>
    private void ChangeCarColor()
    {
        int playerId = GameManager.playerIndex + 1;
        // For the listed ids, the else branch paints parts on child objects and walks the children
        // of each vehicle under Body. Every other id uses the materials array of the vehicle's own
        // renderer, and only on the active vehicle.
        if (playerId != 7 && playerId != 8 && playerId != 10 && playerId != 11 && playerId != 12 &&
            playerId != 16 && playerId != 17 && playerId != 18 && playerId != 19 && playerId != 20 &&
            playerId != 21 && playerId != 22 && playerId != 23 && playerId != 24)
        {
            foreach (Transform individualPlayer in playerBody)
            {
                if (individualPlayer.gameObject.activeInHierarchy)
                {
                    // renderer.materials returns a copy of the array, so the changes only take
                    // effect once it is assigned back after the loop.
                    Material[] materials = individualPlayer.renderer.materials;
                    for (int i = 0; i < materials.Count(); i++)
                    {
                        if (materials[i].name.Contains("Body"))
                        {
                            Material newmaterial = (Material)Resources.Load("Player/High/P" + playerId + "_Body");
                            materials[i] = newmaterial;
                            Color color = new Color(playerColorR, playerColorG, playerColorB, playerColorA);
                            materials[i].SetColor("_Color", color);
                        }
                        if (materials[i].name.Contains("Glass"))
                        {
                            Material material = (Material)Resources.Load("Player/High/P" + playerId + "_Glass");
                            materials[i] = material;
                        }
                        // Headlight needs an exact name match, while the other parts match by
                        // substring.
                        if (materials[i].name == "Headlight")
                        {
                            Material material = (Material)Resources.Load("Player/High/Headlight");
                            materials[i] = material;
                        }
                        if (materials[i].name.Contains("Other"))
                        {
                            Material material = (Material)Resources.Load("Player/High/P" + playerId + "_Other");
                            materials[i] = material;
                        }
                        if (materials[i].name.Contains("Stop"))
                        {
                            Material material = (Material)Resources.Load("Player/High/P" + playerId + "_Stop");
                            materials[i] = material;
                        }
                    }
                    individualPlayer.renderer.materials = materials;
                }
            }
        }
        else
        {
            foreach (Transform individualPlayer in playerBody)
            {
                // GetComponentsInChildren includes the vehicle's own transform and, with default
                // arguments, skips inactive children.
                Transform[] trans = individualPlayer.GetComponentsInChildren<Transform>();

                foreach (Transform tran in trans)
                {
                    if (tran.name.Contains("Body"))
                    {
                        Material newmaterial = (Material)Resources.Load("Player/High/P" + playerId + "_Body");
                        // Assigning renderer.material and then reading it back tints this
                        // renderer's own instance of the loaded body material.
                        tran.renderer.material = newmaterial;
                        Color color = new Color(playerColorR, playerColorG, playerColorB, playerColorA);
                        tran.renderer.material.SetColor("_Color", color);
                    }
                    if (tran.name.Contains("Glass"))
                    {
                        Material material = (Material)Resources.Load("Player/High/P" + playerId + "_Glass");
                        tran.renderer.material = material;
                    }
                    if (tran.name == "Headlight")
                    {
                        Material material = (Material)Resources.Load("Player/High/Headlight");
                        tran.renderer.material = material;
                    }
                    if (tran.name.Contains("Other"))
                    {
                        Material material = (Material)Resources.Load("Player/High/P" + playerId + "_Other");
                        tran.renderer.material = material;
                    }
                    if (tran.name.Contains("Stop"))
                    {
                        Material material = (Material)Resources.Load("Player/High/P" + playerId + "_Stop");
                        tran.renderer.material = material;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes the stat arrays, the previewed color, wheel and decal, and the current vehicle index
    /// to PlayerPrefs, and copies the previews into GameManager. Whatever the preview fields hold
    /// at that moment is what gets stored.
    /// </summary>
    private void SaveSettings()
    {
        //Vehicle             
        PlayerPrefsX.SetIntArray("PlayerSpeeds", GameManager.playerSpeeds);
        PlayerPrefsX.SetIntArray("PlayerBraking", GameManager.playerBraking);
        PlayerPrefsX.SetIntArray("PlayerHandling", GameManager.playerHandling);

        //Colors
        GameManager.playerColorR = playerColorR;
        GameManager.playerColorG = playerColorG;
        GameManager.playerColorB = playerColorB;
        GameManager.playerColorA = playerColorA;
        PlayerPrefs.SetFloat("PlayerColorR", GameManager.playerColorR);
        PlayerPrefs.SetFloat("PlayerColorG", GameManager.playerColorG);
        PlayerPrefs.SetFloat("PlayerColorB", GameManager.playerColorB);
        PlayerPrefs.SetFloat("PlayerColorA", GameManager.playerColorA);

        //Wheel
        GameManager.playerWheel = playerWheel;
        PlayerPrefs.SetInt("PlayerWheel", GameManager.playerWheel);

        //Decal
        GameManager.playerDecal = playerDecal;
        PlayerPrefs.SetInt("PlayerDecal", GameManager.playerDecal);

        PlayerPrefs.SetInt("PlayerIndex", GameManager.playerIndex);
    }

    /// <summary>
    /// Each bar shows the stat above its base, divided by 100; the base is 100 for speed, 15 for
    /// braking and 20 for handling. For example, speed 135 gives a bar of 0.35 and the label "% 35
    /// ", and braking 40 gives 0.25 and "% 25 ".
    /// </summary>
    private void GetPlayerPercent()
    {
        speedSlider.value = (GameManager.playerSpeeds[GameManager.playerIndex] - 100f) / 100;
        // The int subtraction runs first, and dividing by 100f keeps the fraction. Speed gets the
        // same result by subtracting 100f.
        brakingSlider.value = (GameManager.playerBraking[GameManager.playerIndex] - 15) / 100f;
        handlingSlider.value = (GameManager.playerHandling[GameManager.playerIndex] - 20) / 100f;

        lblSpeedValue.text = "% " + (GameManager.playerSpeeds[GameManager.playerIndex] - 100) + " ";
        lblBrakingValue.text = "% " + (GameManager.playerBraking[GameManager.playerIndex] - 15) + " ";
        lblHandlingValue.text = "% " + (GameManager.playerHandling[GameManager.playerIndex] - 20) + " ";
    }

    /// <summary>
    /// Confirms the prompt. If isValidAmount charges successfully, the prompt closes and the
    /// pending purchase ends. Otherwise the prompt becomes an OK notice with
    /// GameManager.NotEnoughMoney and isBuy stays set, so OkOnClick reverts the preview later. For
    /// example, an unowned wheel 3 that the balance cannot cover ends with SetWheel restoring the
    /// committed wheel.
    /// </summary>
    public void YesOnClick()
    {
        //Play Sound
        soundController.ApplySelectSound();

        if (isValidAmount(true))
        {
            ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);

            NGUITools.SetActive(WindowPanel.gameObject, true);
            CheckPlayerButtons();
            isBuy = false;
        }
        else
        {
            ShowMessage(Enums.MessageType.OK, GameManager.NotEnoughMoney, true);
        }
    }

    /// <summary>
    /// Closes the prompt and, if an unowned item was being previewed, reverts it through
    /// CancelOnClick.
    /// </summary>
    public void NoOnClick()
    {
        //Play Sound
        soundController.ApplySelectSound();

        ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);

        NGUITools.SetActive(WindowPanel.gameObject, true);
        CheckPlayerButtons();

        if (isBuy)
        {
            CancelOnClick();
            isBuy = false;
        }
    }

    /// <summary>
    /// Closes a notice. A purchase that failed for lack of money is reverted here, because isBuy is
    /// still true.
    /// </summary>
    public void OkOnClick()
    {
        ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);

        NGUITools.SetActive(WindowPanel.gameObject, true);

        //Play Sound
        soundController.ApplySelectSound();

        if (isBuy)
        {
            CancelOnClick();
            isBuy = false;
        }
    }

    /// <summary>
    /// Starts a rewarded video only when none is running, no prompt is open and the manager reports
    /// one as available. The free-video button hides, and isWatchVideo freezes Update and
    /// FixedUpdate until a reward callback clears it.
    /// </summary>
    public void FreeVideoOnClick()
    {
        if (isWatchVideo || pnlMessage.gameObject.activeSelf)
        {
            return;
        }

        if (videoManager && videoManager.isVideoAvailable())
        {
            isWatchVideo = true;
            videoManager.ShowVideo();
            NGUITools.SetActive(btnFreeMovie.gameObject, false);                       
        }
    }

    /// <summary>
    /// Adds GameManager.freeVideoAmount to the balance and saves it; the money argument only fills
    /// %1 in the reward text. The text is split on '+' into lines, each ending in a newline. For
    /// example, a template "Got %1+coins" with money 50 shows "Got 50" and "coins" on two lines.
    /// </summary>
    public void ShowRewardMessage(float money)
    {
        isWatchVideo = false;
        GameManager.totalAmount += GameManager.freeVideoAmount;
        PlayerPrefs.SetInt("TotalAmount", GameManager.totalAmount);
        lblAmount.text = string.Empty + GameManager.totalAmount;
        string resourceStr = GameManager.Reward.Replace("%1", money + string.Empty);
        
        string[] lines = resourceStr.Split('+');
        
        var sb = new System.Text.StringBuilder();
        foreach (string line in lines)
        {
            sb.Append(line + System.Environment.NewLine);
        }
        // The notice is closed by OkOnClick, whose ShowMessage call shows the free-video button
        // again.
        ShowMessage(Enums.MessageType.OK, sb.ToString(), true);
    }

    /// <summary>
    /// Ends the video state without paying anything and shows GameManager.NoReward as an OK notice.
    /// </summary>
    public void ShowNoRewardMessage()
    {
        isWatchVideo = false;
        ShowMessage(Enums.MessageType.OK, GameManager.NoReward, true);
    }
}
