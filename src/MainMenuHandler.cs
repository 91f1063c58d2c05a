/*
 * Runs the main menu screen. On Start it finds child objects by name and caches their entry/exit
 * animation and toggle components. It also spawns a beam sprite with its own camera and fades that
 * sprite in, sets the sound and music buttons from stored settings, and schedules sounds and ad
 * requests. Clicks reach OnSelectedEvent, which acts only while the manager state is Settled and
 * dispatches on the clicked object's name. Update drives three flag-guarded animations: beam
 * fade-in, beam fade-out, and the settings popup opening or closing. Purchase results come back
 * through Receiver.
 */
using UnityEngine;

public class MainMenuHandler : GUIItemsManager 
{
	#region private Fields

	private GameManager mGameManager;

	#endregion //private Fields

    #region public Fields

    [HideInInspector]
    public static MainMenuHandler mMainMenuHandler;

	/// <summary>
	/// Prefab instantiated 0.8 s after Play is clicked, through Invoke("InstantiateLevelManager").
	/// </summary>
	public GameObject _oLevelSelectionmanager;
    /// <summary>
    /// Beam prefab, spawned in Start at the main camera's x and y with z fixed at 10.
    /// </summary>
    public GameObject _oBeam;

	#endregion // public Fields

	#region Menu Object

	private GameObject moSettingButton;
	private GameObject moButtonHolder;
	private GameObject moMusicButton;
	private GameObject moSoundButton;
    private GameObject moRemoveAdsButton;

    /// <summary>
    /// Entry animation of the settings button. Its _EndPos x is the column the music and sound
    /// buttons slide along, and its _EndPos y is where they start when the popup opens and return
    /// to when it closes.
    /// </summary>
    private MenuItemEntryAnim mscrEntrySettingBtn;

    private MenuItemEntryAnim mscrPlayImage;
    private MenuItemEntryAnim mscrPlayerImage;

	private GUIToggleButton mscrMusicToggleButton;
	private GUIToggleButton mscrSoundToggleButton;

	/// <summary>
	/// These exit animations get their end position and scale rewritten by SetOpenPositionScale and
	/// SetClosePositionScale whenever the popup opens or closes.
	/// </summary>
	private MenuItemExitAnim mscrExitMusicBtn;
	private MenuItemExitAnim mscrExitSoundBtn;
	private MenuItemExitAnim mscrExitBtnHolder;
	
	#endregion //Menu Object

	#region Beam

	public  Camera  _cBeamCamera;
 
	/// <summary>
	/// Seconds for the beam's alpha to go from 0 to 1. With _fFadeInTime 0.5 at 60 fps, each frame
	/// adds (1/60)/0.5 = 1/30, so the fade takes 30 frames.
	/// </summary>
	public  float	_fFadeInTime;
	public  float	_fFadeOutTime;
	
	private GameObject		moBeam;
	private Camera			moBeamCamera;
	private SpriteRenderer	msBeam;
	
	/// <summary>
	/// The two fade flags never both stay true: StartFadeOut clears the fade-in flag before setting
	/// the fade-out flag.
	/// </summary>
	private bool	   mbFadeIn;
	private bool	   mbFadeOut;	
	
	#endregion //BEAM

	#region Sound Button Popup

	/// <summary>
	/// Records whether the popup was last opened, so the settings button alternates between open
	/// and close.
	/// </summary>
	private bool   mbIsOpen;
	/// <summary>
	/// The two animation flags guard each other: an open cannot start while a close runs, and a
	/// close cannot start while an open runs.
	/// </summary>
	private bool   mbOpenSetting;
	private bool   mbCloseSetting;

	/// <summary>
	/// Current animated values: the holder's y-scale (0 to 0.4) and the music (0.44 when open) and
	/// sound (0.325 when open) button y positions.
	/// </summary>
	private float  mfBtnHolder;
	private float  mfMusicBtn;
	private float  mfSoundBtn;
	
	#endregion //Sound Button Popup

	#region health
	
	private int miLevel;
	
	#endregion //Health

	#region ButtonObject Scale and position
	
	/// <summary>
	/// The open layout is fixed in Start. The close layout is copied from the exit animations'
	/// configured values before anything overwrites them.
	/// </summary>
	private Vector3 mv3PosBtnHolderOpen;
	private Vector3 mv3ScaleBtnHolderOpen;
	
	private Vector3 mv3PosMusicBtnOpen;
	private Vector3 mv3PosSoundBtnOpen;
	
	private Vector3 mv3PosBtnHolderClose;
	private Vector3 mv3ScaleBtnHolderClose;
	
	private Vector3 mv3PosMusicBtnClose;
	private Vector3 mv3PosSoundBtnClose;
	
	#endregion // ButtonObject Scale and position

	#region Unity Functions

	void Awake()
    {
        // Awake runs before this object's Start, so the external interface receives Initialize
        // before Start asks it to show a banner.
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Initialize, "", null);
    }
	// Use this for initialization
	void Start () 
	{
        ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Activate;


		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Banner_Bottom_Ads, "", null);
        mMainMenuHandler = this;

        // Requires an object named exactly "GameManager" in the scene, with a GameManager
        // component.
        mGameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        mGameManager.PlayMusic();
        // Incremented on each menu Start; the check at the end of Start acts on this count.
        mGameManager.MainMenuCounter++;

        #region menu step

        moButtonHolder = transform.Find("ButtonHolderBG").gameObject;

        moMusicButton = transform.Find("MusicButton").gameObject;
        moSoundButton = transform.Find("SoundButton").gameObject;

        moSettingButton = transform.Find("SettingButton").gameObject;
        moRemoveAdsButton = transform.Find("ShopButton").gameObject;

        mscrEntrySettingBtn = moSettingButton.GetComponent<MenuItemEntryAnim>();

        mscrMusicToggleButton = moMusicButton.GetComponent<GUIToggleButton>();
        mscrSoundToggleButton = moSoundButton.GetComponent<GUIToggleButton>();

        mscrExitMusicBtn = moMusicButton.GetComponent<MenuItemExitAnim>();
        mscrExitSoundBtn = moSoundButton.GetComponent<MenuItemExitAnim>();
        mscrExitBtnHolder = moButtonHolder.GetComponent<MenuItemExitAnim>();
        
        
		mscrPlayImage = transform.Find("PlayImage").gameObject.GetComponent<MenuItemEntryAnim>();
		mscrPlayerImage = transform.Find("PlayerImage").gameObject.GetComponent<MenuItemEntryAnim>();
        #endregion //Menu step
    	
        #region Setting position scale

        // Must run before any SetOpenPositionScale call, because that method overwrites the very
        // fields read here and the closed layout would be lost.
        mv3PosBtnHolderClose = mscrExitBtnHolder._EndPos;
        mv3ScaleBtnHolderClose = mscrExitBtnHolder._EndScale;

        mv3PosMusicBtnClose = mscrExitMusicBtn._EndPos;
        mv3PosSoundBtnClose = mscrExitSoundBtn._EndPos;

        // Hard-coded open layout written into the exit animations when the popup opens.
        mv3PosBtnHolderOpen = new Vector3(-0.07f, 0.25f, 0.5f);
        mv3ScaleBtnHolderOpen = new Vector3(0.1f, 0.34f, 1f);

        mv3PosMusicBtnOpen = new Vector3(-0.07f, 0.34f, 0.9f);
        mv3PosSoundBtnOpen = new Vector3(-0.07f, 0.22f, 0.9f);
        #endregion // Setting position scale

        #region Beam & Camera
        Vector3 v3CameraPos = Camera.main.transform.position;
		
		Init();
		
		// A separate camera is created at the main camera's position to render the beam.
		moBeamCamera = (Camera)Instantiate(_cBeamCamera, v3CameraPos, Quaternion.identity);
		
 		moBeam = (GameObject)Instantiate(_oBeam, new Vector3(v3CameraPos.x, v3CameraPos.y, 10f), Quaternion.identity);
       
        msBeam = moBeam.GetComponent<SpriteRenderer>();
        
        // Only the alpha is changed. The result goes into the renderer's material colour, which is
        // the value Update reads and fades.
        Color oCurrColor = msBeam.color;
        
        oCurrColor.a = 0.0f;
        
        msBeam.gameObject.renderer.material.color = oCurrColor;

		#endregion //Beam & Camera

		// Fading starts right away; Update raises the alpha every frame until it reaches 1.
		StartFadeIn();

        #region Sound button state update
        // The toggles start untouchable because the popup starts closed; OpenSoundPopUp re-enables
        // them.
        DisableToggleButtonClick();
        SetSoundButtonState();
		SetMusicButtonState();
		if( DataHandler.GetAdsRemoved() )
        {
			DisableRemoveAdsButton();
		}
        // Premium and Custom builds hide the shop button 1.1 s after Start. DisableRemoveAdsButton
        // also stores the ads-removed flag, so these builds end up with it set.
        if (ExternalInterfaceHandler.Instance.BuildType == eEXTERNAL_Build_Type.Premium || ExternalInterfaceHandler.Instance.BuildType == eEXTERNAL_Build_Type.Custom)
        {
            Invoke("DisableRemoveAdsButton", 1.1f);
        }
		#endregion //Sound button state update

		// Each sound is timed to the start delay of its image's entry animation.
		Invoke("PlayPlayImageSound", mscrPlayImage._InitialStartDelay);
        Invoke("PlayPlayerSound", mscrPlayerImage._InitialStartDelay);

        // The counter goes 1, 2, 3, 4, 5; at 5 a rating request is sent and the counter resets to
        // 0, so the request repeats on every fifth menu Start.
        if( mGameManager.MainMenuCounter == 5) {

            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.RateApplication, "", null);

            mGameManager.MainMenuCounter = 0;
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Checked every frame, even while other animations run.
		if(Input.GetKeyDown(KeyCode.Escape)) 
		{
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ApplicationQuit, "", null);
		}
        if (mbFadeIn)
        {

            Color oCurrColor = msBeam.renderer.material.color;

            // MoveTowards never overshoots its target, so the exact comparison with 1 is reached
            // and the fade stops.
            oCurrColor.a = Mathf.MoveTowards(oCurrColor.a, 1f, Time.deltaTime/_fFadeInTime);

            msBeam.renderer.material.color = oCurrColor;

            if ( msBeam.renderer.material.color.a == 1f ) 
				mbFadeIn  = false;
        }
        
        if ( mbFadeOut )
		{
            Color oCurrColor = msBeam.renderer.material.color;

            oCurrColor.a = Mathf.MoveTowards(oCurrColor.a, 0f, Time.deltaTime/_fFadeOutTime);

            msBeam.renderer.material.color = oCurrColor;

			// When alpha reaches exactly 0, the flag is cleared first, so the Beam component's
			// DestroySelfWithCamera is called only once.
			if ( msBeam.renderer.material.color.a == 0f ) 
			{
				mbFadeOut  = false;
			
				moBeam.GetComponent<Beam>().DestroySelfWithCamera(); 
			}
		}
		
		if(mbOpenSetting)
		{
			// The holder grows 1.5 units/s toward 0.4, taking about 0.27 s from 0. Its centre is
			// placed at 0.1 + scaleY/2 so its bottom edge stays at y 0.1: at scale 0.4 the centre
			// is 0.3 and the top is 0.5.
			mfBtnHolder = Mathf.MoveTowards(mfBtnHolder, 0.4f, Time.deltaTime * 1.5f);
			moButtonHolder.transform.localScale = new Vector3(0.1f, mfBtnHolder, 1f);
			moButtonHolder.transform.position = new Vector3(0.07f, 0.1f + moButtonHolder.transform.localScale.y /2,0f);
			// Both buttons rise at 1 unit/s along the settings button's x, the music button to
			// 0.44 and the sound button to 0.325.
			mfMusicBtn = Mathf.MoveTowards(mfMusicBtn,0.44f, Time.deltaTime);
			moMusicButton.transform.position = new Vector3(mscrEntrySettingBtn._EndPos.x,mfMusicBtn,0.9f);
			
			mfSoundBtn = Mathf.MoveTowards(mfSoundBtn,0.325f, Time.deltaTime);
			moSoundButton.transform.position = new Vector3(mscrEntrySettingBtn._EndPos.x,mfSoundBtn,0.9f);
			
			// Opening ends when the music button arrives, whatever values the holder and sound
			// button have reached by then.
			if(mfMusicBtn == 0.44f) mbOpenSetting = false;
		}
		if(mbCloseSetting)
		{
			// Closing shrinks the holder at 1 unit/s, taking 0.4 s from 0.4, and moves both
			// buttons back to the settings button's y. It ends when the holder scale reaches
			// exactly 0.
			mfBtnHolder = Mathf.MoveTowards(mfBtnHolder, 0f, Time.deltaTime);
			moButtonHolder.transform.localScale = new Vector3(0.1f, mfBtnHolder, 1f);
			moButtonHolder.transform.position = new Vector3(0.07f, 0.1f + moButtonHolder.transform.localScale.y /2,0f);
			mfMusicBtn = Mathf.MoveTowards(mfMusicBtn,mscrEntrySettingBtn._EndPos.y, Time.deltaTime);
			moMusicButton.transform.position = new Vector3(mscrEntrySettingBtn._EndPos.x,mfMusicBtn,0.9f);
			
			mfSoundBtn = Mathf.MoveTowards(mfSoundBtn,mscrEntrySettingBtn._EndPos.y, Time.deltaTime);
			moSoundButton.transform.position = new Vector3(mscrEntrySettingBtn._EndPos.x,mfSoundBtn,0.9f);

			if(mfBtnHolder==0f) mbCloseSetting = false;
		}
	}

	#endregion	//Unity Functions
	
	#region private functions

	private void StartFadeIn()
	{
	    mbFadeIn     = true;
	}
	
	private void StartFadeOut()
	{
	    mbFadeIn     = false;
	    mbFadeOut 	 = true;
	}
	
	

	#endregion //private Method

	#region overriden function
	
	public override void OnSelectedEvent(GUIItem item)
	{
		// Clicks are ignored until the manager state is Settled.
		if(meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            // Dispatch compares the clicked object's name. SetSoundButtonState and
            // SetMusicButtonState rename the toggle objects to match their state, so the name
            // carries that state into the handlers below.
            if (item.name == "PlayButton")
            {
                OnPlayButtonClicked();
            }
            else if (item.name == "SettingButton")
            {
                OnSettingButtonClicked();
            }
            else if (item.name == "ShopButton")
            {
                OnShopButtonClicked();
            }
            else if (item.name == "HelpButton")
            {
                OnHelpButtonClicked();
            }
            else if(item.name == "SoundOn")
			{
				OnSoundButtonClicked(item.name);
			}
			else if(item.name == "SoundOff")
			{
				OnSoundButtonClicked(item.name);
			}
			else if(item.name == "MusicOn")
			{
				OnMusicButtonClicked(item.name);
			}
			else if(item.name == "MusicOff")
			{
				OnMusicButtonClicked(item.name);
			}
            else if (item.name == "AchievementButton")
            {
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Achievement, "", null);
            }
        }
	}

    #endregion overriden function


    #region In-app

    /// <summary>
    /// Callback passed with the shop request. It only acts when the status string is "true";
    /// "false", or any other value, does nothing beyond the log line.
    /// </summary>
    private void Receiver(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        print("reqType: " + reqType + ",requestedId: " + requestedId + ",receivedStatus: " + receivedStatus);

        if (receivedStatus == "false")
        {
        }
        else if (receivedStatus == "true")
        {

            switch (reqType)
            {
                case eEXTERNAL_REQ_TYPE.InAppConsumable:
                    {
                        switch (requestedId)
                        {
                            default:
                                {

                                }
                                break;

                        }
                    }
                    break;

                case eEXTERNAL_REQ_TYPE.InAppNonConsumable:
                    {
                        switch (requestedId)
                        {
                            // Product "1" matches the id sent by OnShopButtonClicked: ads are
                            // marked removed, the button is hidden, and PlayerPrefs key "dudeAds"
                            // is set to 1.
                            case "1":
                                {
                                    DataHandler.SetAdsRemoved(true);
                                    DisableRemoveAdsButton();
                                    PlayerPrefs.SetInt("dudeAds", 1);
                                }
                                break;

                            // Product "2" unlocks levels and passes the GameManager's level count
                            // to SetLevelCompleted.
                            case "2":
                                {
                                    DataHandler.SetLevelLocked(false);
                                    DataHandler.SetLevelCompleted(mGameManager.NumberOfLevels);
                                }
                                break;

                            default:
                                {

                                }
                                break;
                        }
                    }
                    break;

                default:
                    {

                    }
                    break;

            }
        }
    }

    #endregion //In-App
    

    #region menu button event handler

    /// <summary>
    /// The screen manager is closed and the beam starts fading at once, while the level selection
    /// prefab appears 0.8 s later through Invoke.
    /// </summary>
    private void OnPlayButtonClicked()
    {
        mGameManager.PlayClickSound();
        Invoke("InstantiateLevelManager", 0.8f);
        StartFadeOut();
        _screenManager.closeScreenManager();
    }

    private void InstantiateLevelManager()
    {
        Instantiate(_oLevelSelectionmanager);
    }

    /// <summary>
    /// The click sound plays every time. The open or close request is dropped if the opposite
    /// animation is still running.
    /// </summary>
    private void OnSettingButtonClicked()
    {
        mGameManager.PlayClickSound();

        if(!mbIsOpen)
        {
			OpenSoundPopUp();
        }
        else
        {
			CloseSoundPopUp();
        }
    }

    private void OnShopButtonClicked()
    {
        mGameManager.PlayClickSound();

        // Id "1" selects the ads-removal branch in Receiver.
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppNonConsumable, "1", Receiver);
    }

    private void OnHelpButtonClicked()
    {
        mGameManager.PlayClickSound();

        StartFadeOut();
        _screenManager.LoadScreen("TutorialScreen");
    }

	private void OnSoundButtonClicked(string pStrName)
	{
		// Only the exact name "SoundOn" stores true; any other name stores false.
		DataHandler.SetSoundStatus(pStrName == "SoundOn");
		mGameManager.PlayClickSound();
		Debug.Log(pStrName);	
	}

	private void OnMusicButtonClicked(string pStrName)
	{
		// The stored flag is written before PlayMusic is called when turning on, and after
		// PauseMusic when turning off.
		if(pStrName == "MusicOn")
		{
			DataHandler.SetMusicStatus(true);
            mGameManager.PlayMusic();
		}
		else
		{
            mGameManager.PauseMusic();
			DataHandler.SetMusicStatus(false);
		}
		mGameManager.PlayClickSound();
	}

	/// <summary>
	/// The popup starts from the collapsed values (holder 0, both buttons at the settings button's
	/// y), so every opening animates the full distance.
	/// </summary>
	private void OpenSoundPopUp()
	{
       
        if (!mbCloseSetting)
		{
			SetOpenPositionScale();
			mbIsOpen = true;
			mfBtnHolder = 0f;
			mfMusicBtn = mscrEntrySettingBtn._EndPos.y;
			mfSoundBtn = mscrEntrySettingBtn._EndPos.y;
            mbOpenSetting = true;
			EnableToggleButtonClick();
		}
	}
	
	/// <summary>
	/// The popup starts from the fully open values 0.4, 0.44 and 0.325, and the toggles are
	/// disabled at once so they cannot be clicked while they slide away.
	/// </summary>
	private void CloseSoundPopUp()
	{
        if (!mbOpenSetting)
		{
			SetClosePositionScale();
			mfBtnHolder = 0.4f;
			mfMusicBtn = 0.44f;
			mfSoundBtn = 0.325f;
			mbIsOpen = false;
            mbCloseSetting = true;
			DisableToggleButtonClick();
		}
        
	}

    private void DisableToggleButtonClick()
    {
        mscrMusicToggleButton.TouchDisabled = true;
        mscrSoundToggleButton.TouchDisabled = true;
    }

    private void EnableToggleButtonClick()
    {
        mscrMusicToggleButton.TouchDisabled = false;
        mscrSoundToggleButton.TouchDisabled = false;
    }

    /// <summary>
    /// Start and end scale are set to the same value, so the holder keeps the open size through its
    /// exit animation.
    /// </summary>
    private void SetOpenPositionScale()
	{
		mscrExitMusicBtn._EndPos = mv3PosMusicBtnOpen;
		mscrExitSoundBtn._EndPos = mv3PosSoundBtnOpen;
		mscrExitBtnHolder._EndPos = mv3PosBtnHolderOpen;
		mscrExitBtnHolder._StartScale = mv3ScaleBtnHolderOpen;
		mscrExitBtnHolder._EndScale = mv3ScaleBtnHolderOpen;
	}
	
	private void SetClosePositionScale()
	{
   		mscrExitMusicBtn._EndPos = mv3PosMusicBtnClose;
		mscrExitSoundBtn._EndPos = mv3PosSoundBtnClose;
		mscrExitBtnHolder._EndPos = mv3PosBtnHolderClose;
		mscrExitBtnHolder._StartScale = mv3ScaleBtnHolderClose;
		mscrExitBtnHolder._EndScale = mv3ScaleBtnHolderClose;
    }

	/// <summary>
	/// Texture index 0 means on and index 1 means off. The object is renamed so that
	/// OnSelectedEvent dispatches it by state.
	/// </summary>
	private void SetSoundButtonState()
	{
		if (DataHandler.GetSoundStatus()) 
		{
			moSoundButton.GetComponent<GUITexture>().texture = mscrSoundToggleButton._TextureForState[0];
			moSoundButton.name = "SoundOn";
		} 
		else 
		{
            moSoundButton.GetComponent<GUITexture>().texture = mscrSoundToggleButton._TextureForState[1];
			moSoundButton.name = "SoundOff";
		}	
	}

	private void SetMusicButtonState()
	{
		if (DataHandler.GetMusicStatus()) 
		{
            moMusicButton.GetComponent<GUITexture>().texture = mscrMusicToggleButton._TextureForState[0];
			moMusicButton.name = "MusicOn";
		} 
		else 
		{
            moMusicButton.GetComponent<GUITexture>().texture = mscrMusicToggleButton._TextureForState[1];
			moMusicButton.name = "MusicOff";
		}	
	}

    /// <summary>
    /// Public, and also persists the ads-removed flag each time it runs.
    /// </summary>
    public void DisableRemoveAdsButton()
    {
        DataHandler.SetAdsRemoved(true);
        moRemoveAdsButton.SetActive(false);
    }

 	/// <summary>
 	/// Called by name through Invoke from Start.
 	/// </summary>
 	private void PlayPlayImageSound() {
		
		mGameManager.PlayPlayTextSound();
	 
	}
	
	private void PlayPlayerSound() {
		
		mGameManager.PlayCharacterSound();
	}
    private void PlayTitleSound()
    {
        mGameManager.PlayTitleSound();
    }

	#endregion //menu button event handler
}
