/*
 * Runs the pause screen. Start finds children by name, shows the level's target score, sets the
 * sound and music buttons from stored settings, and schedules a popup sound at each entry
 * animation delay plus a decaying wobble of the "paused" image after 0.7 s. Clicks reach
 * OnSelectedEvent, which acts only while the state is Settled and dispatches on the object's name
 * to resume, retry, return to the menu, or toggle sound and music. Each leaving action sets
 * mbResumeButtonClicked so Escape cannot resume again, and schedules popup sounds at the exit
 * animation delays.
 */
using UnityEngine;

public class PausedSceneHandler : GUIItemsManager 
{

	#region private Fields
	
	private GameManager mGameManager;
	
	private GameObject moSoundButton;
	private GameObject moMusicButton;

	private GameObject moPausedTextImage;
	
	private GUIToggleButton mscrMusicToggleButton;
	private GUIToggleButton mscrSoundToggleButton;
	
	private GUIText	mgtTargetText;
	
	private bool mbTextAnimation;
    /// <summary>
    /// Set by every leaving button, so a later Escape press does not call OnPlayButtonClicked a
    /// second time.
    /// </summary>
    private bool mbResumeButtonClicked;
	
	#endregion //private Fields

	#region public Fields	
	
	/// <summary>
	/// Initial wobble amplitude, added to both axes of the image's base scale.
	/// </summary>
	public  float		_fTextDScale;
	/// <summary>
	/// Divides the per-frame phase step: with 10, the sine phase advances 0.1 rad every frame,
	/// independent of frame time.
	/// </summary>
	public  float		_fTextSmooth;
	/// <summary>
	/// Decay rate: each frame the amplitude moves toward 0 by the fraction deltaTime *
	/// _fTextDumping, which Lerp clamps to at most 1.
	/// </summary>
	public  float	    _fTextDumping;
	
	#endregion //public Fields
		
	#region private Variable
	
	private float 	mfScale;
	private float 	mfX;
	/// <summary>
	/// Base scale captured in Start; the wobble oscillates around it and snaps back to it at the
	/// end.
	/// </summary>
	private Vector2 mv2TextScale;
	
	#endregion //private variable

	#region reference

	private MenuItemEntryAnim mscrEntryTextImage;
	private MenuItemEntryAnim mscrEntrySoundImage;
	private MenuItemEntryAnim mscrEntryMusicImage;
	private MenuItemEntryAnim mscrEntryTargetImage;
	private MenuItemEntryAnim mscrEntryMenuBtn;

	private MenuItemExitAnim mscrExitTextImage;
	private MenuItemExitAnim mscrExitSoundImage;
	private MenuItemExitAnim mscrExitMusicImage;
	private MenuItemExitAnim mscrExitTargetImage;
	private MenuItemExitAnim mscrExitMenuBtn;
	
	#endregion //reference

	#region Unity Functions
	
	// Use this for initialization
	void Start () 
	{
        mGameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

        mgtTargetText = transform.Find("TargetText").GetComponent<GUIText>();
		
		// Concatenating with an empty string turns the integer score into display text.
		mgtTargetText.text = string.Empty + mGameManager.ScoreNeededToCompleteTheLevel;
        
        Init();

		ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Activate;

		moSoundButton = transform.Find("SoundButton").gameObject;
		moMusicButton = transform.Find("MusicButton").gameObject;

		moPausedTextImage = transform.Find("PausedTextImage").gameObject;

		mscrMusicToggleButton = moMusicButton.GetComponent<GUIToggleButton>();
		mscrSoundToggleButton = moSoundButton.GetComponent<GUIToggleButton>();
		
		#region Reference

		GameObject oTemp = transform.Find("PausedTextImage").gameObject;
		mscrEntryTextImage = oTemp.GetComponent<MenuItemEntryAnim>();
	    mscrExitTextImage = oTemp.GetComponent<MenuItemExitAnim>();

		oTemp = transform.Find("SoundTextImage").gameObject;
		mscrEntrySoundImage = oTemp.GetComponent<MenuItemEntryAnim>();
		mscrExitSoundImage = oTemp.GetComponent<MenuItemExitAnim>();
        
		oTemp = transform.Find("MusicTextImage").gameObject;
        mscrEntryMusicImage = oTemp.GetComponent<MenuItemEntryAnim>();
	    mscrExitMusicImage = oTemp.GetComponent<MenuItemExitAnim>();
       
        oTemp = transform.Find("TargetTextImage").gameObject;
        mscrEntryTargetImage = oTemp.GetComponent<MenuItemEntryAnim>();
	    mscrExitTargetImage = oTemp.GetComponent<MenuItemExitAnim>();

		oTemp = transform.Find("MenuButton").gameObject;
        mscrEntryMenuBtn = oTemp.GetComponent<MenuItemEntryAnim>();
	    mscrExitMenuBtn = oTemp.GetComponent<MenuItemExitAnim>();

		#endregion //Reference

		// Captured before the wobble begins at 0.7 s, so it holds the resting scale.
		mv2TextScale = moPausedTextImage.transform.localScale;

		SetMusicButtonState();
		SetSoundButtonState();

		// Invoke takes a method name, so the same sound method is queued once for each animation
		// delay.
		Invoke("PlayTextAnimation",0.7f);
		Invoke("PlayPopUpSound",mscrEntryTextImage._InitialStartDelay);
		Invoke("PlayPopUpSound",mscrEntrySoundImage._InitialStartDelay);
		Invoke("PlayPopUpSound",mscrEntryMusicImage._InitialStartDelay);
		Invoke("PlayPopUpSound",mscrEntryTargetImage._InitialStartDelay);
		Invoke("PlayPopUpSound",mscrEntryMenuBtn._InitialStartDelay);

        mGameManager.ShowTopBannerAds();
	}
	
	// Update is called once per frame
	void Update () 
	{

        // Escape acts as resume only until a leaving button has been clicked.
        if (Input.GetKeyDown(KeyCode.Escape) && !mbResumeButtonClicked)
        {
            OnPlayButtonClicked();
        }

        if ( mbTextAnimation )
		{	
			 // Example: with damping 5 at 60 fps, the amplitude keeps 11/12 of itself each frame.
			 mfScale = Mathf.Lerp(mfScale, 0f, Time.deltaTime*_fTextDumping);
				 mfX += 1f/_fTextSmooth;
			
			  moPausedTextImage.transform.localScale = new Vector3( mv2TextScale.x + mfScale * Mathf.Sin(mfX), 
			                                                        mv2TextScale.y + mfScale * Mathf.Sin(mfX),
			                                                     				1);
			// Below this threshold the wobble is invisible, so the scale snaps exactly to the base
			// value and the animation stops.
			if ( mfScale <= 0.00005f )
			{
				moPausedTextImage.transform.localScale = new Vector3( mv2TextScale.x, 
		                                              				   mv2TextScale.y, 1);
			mbTextAnimation = false; 
			}
		
		}
	}

	#endregion //Unity Functions

	#region overriden function

	public override void OnSelectedEvent(GUIItem item)
	{
        if(meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
			if(item.name == "MenuButton")
			{
				OnMenuButtonClicked();
			}
			else if(item.name == "RetryButton")
			{
				OnRetryButtonClicked();
			}
			else if(item.name == "PlayButton")
			{
				OnPlayButtonClicked();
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
		}
	 
	}

	#endregion overriden function
	
	 #region Private Methods
	
	/// <summary>
	/// Resets the phase and restores the full amplitude, so each call restarts the wobble from its
	/// strongest swing.
	/// </summary>
	private void PlayTextAnimation()
	{
		mfX 	 = 0f;	
		mfScale  = _fTextDScale;
		mbTextAnimation = true;
	}
	
	#endregion //Private Methods
	
	 #region Button Event Handler
	
	/// <summary>
	/// A full-screen ad request and a return to the main menu; the bottom banner is shown for that
	/// menu.
	/// </summary>
	private void OnMenuButtonClicked()
	{
        mbResumeButtonClicked = true;
        mGameManager.DestroyGamePlayScreen();

		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, "1", null);
		
		_screenManager.LoadScreen("MainMenuScreen");
		
		mGameManager.ShowBottomBannerAds();
		
		PlaySoundOnExit();
	}
	
	/// <summary>
	/// Reloads the current level number, then closes this screen and deactivates background ads.
	/// </summary>
	private void OnRetryButtonClicked()
	{
        mbResumeButtonClicked = true;
		mGameManager.LoadLevel(mGameManager.LevelNumber);
		
		PlaySoundOnExit();
		
		_screenManager.closeScreenManager();
		
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, "1", null);
		
		ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Deactivate;
	}
	
	/// <summary>
	/// Closes the pause screen, resumes play through GameManager.Play, and deactivates background
	/// ads.
	/// </summary>
	private void OnPlayButtonClicked()
	{
        mbResumeButtonClicked = true;
		_screenManager.closeScreenManager();
		
		mGameManager.Play();

		PlaySoundOnExit();
		
		ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Deactivate;
	}
	
	private void OnSoundButtonClicked(string pStrName)
	{
		// Only the exact name "SoundOn" stores true.
		DataHandler.SetSoundStatus(pStrName == "SoundOn");
		mGameManager.PlayClickSound();
	}

	private void OnMusicButtonClicked(string pStrName)
	{	
		// The click sound plays before music is paused, so it is heard either way.
		mGameManager.PlayClickSound();

		if(pStrName == "MusicOn")
		{
			DataHandler.SetMusicStatus(true);
			mGameManager.PlaySceneMusic();
		}
		else
		{
            mGameManager.PauseMusic();
			DataHandler.SetMusicStatus(false);
		}
	}

	/// <summary>
	/// Index 0 is the on texture and index 1 the off texture; the rename keeps OnSelectedEvent's
	/// name dispatch in step.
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
	/// Each exit animation's start delay schedules one popup sound, five in all.
	/// </summary>
	private void PlaySoundOnExit()
	{
		Invoke("PlayPopUpSound",mscrExitTextImage._InitialStartDelay);
		Invoke("PlayPopUpSound",mscrExitSoundImage._InitialStartDelay);
		Invoke("PlayPopUpSound",mscrExitMusicImage._InitialStartDelay);
		Invoke("PlayPopUpSound",mscrExitTargetImage._InitialStartDelay);
		Invoke("PlayPopUpSound",mscrExitMenuBtn._InitialStartDelay);
	}

	private void PlayPopUpSound()
	{
        mGameManager.PlayPopupSound();
	}

	#endregion //Button Event Handler

	/// <summary>
	/// Overridden with an empty body, so this screen does nothing extra when its entry animation
	/// completes.
	/// </summary>
	public override void OnEntryAnimationCompleted ()
	{
 	}
}
