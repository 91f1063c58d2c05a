using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MainMenuTests : HostTest
{
	/// <summary>
	/// Plays level 1 and returns through the pause screen's MenuButton, which opens the main menu
	/// once more.
	/// </summary>
	private const string REOPEN_MENU = "wait 1|click PlayButton|wait 1.5|level 1|pause|wait 2|click MenuButton|wait 1";

	private MainMenuHandler Menu { get { return Object.FindObjectOfType<MainMenuHandler>(); } }

	[Fact]
	public void OpeningInitialisesThePlatformFadesTheBeamInAndSettles()
	{
		// The platform must be initialised before the bottom banner is shown.
		Assert.True(mStrOpening.IndexOf("platform Initialize") < mStrOpening.IndexOf("platform Show_Banner_Bottom_Ads"));
		Assert.Contains("platform background ads Activate", mStrOpening);
		Assert.Contains("music MenuMusic", mStrOpening);
		Assert.Contains("SoundButton shows SoundOn", mStrOpening);
		Assert.Contains("MusicButton shows MusicOn", mStrOpening);
		Assert.Equal(eGUI_ITEMS_MANAGER_STATE.Entry, Menu.meState);

		string output = Run("wait 1");
		Assert.Equal(1, Count(output, "sound PlayText 1"));
		Assert.Equal(1, Count(output, "sound Character 1"));
		// After one second the 0.5-second fade-in is complete.
		Assert.Equal(1f, Object.FindObjectOfType<Beam>().renderer.material.color.a);
		Assert.Equal(eGUI_ITEMS_MANAGER_STATE.Settled, Menu.meState);
	}

	[Fact]
	public void ReopenedMenuShowsStoredSettingsAndHidesShopWhenAdsAreRemoved()
	{
		DataHandler.SetSoundStatus(false);
		DataHandler.SetMusicStatus(false);
		DataHandler.SetAdsRemoved(true);
		string output = Run(REOPEN_MENU.Split('|'));

		Assert.Contains("SoundButton shows SoundOff", output);
		Assert.Contains("MusicButton shows MusicOff", output);
		Assert.DoesNotContain("music MenuMusic", output);
		Assert.Null(GameObject.Find("ShopButton"));
	}

	[Fact]
	public void RatingIsAskedOnEveryFifthOpening()
	{
		// The constructor's opening is the first; the fifth asks for a rating and resets the
		// counter to 0.
		for (int iOpening = 2; iOpening <= 5; iOpening++)
		{
			string output = Run(REOPEN_MENU.Split('|'));
			Assert.Equal(iOpening == 5 ? 1 : 0, Count(output, "platform RateApplication"));
		}
		Assert.Equal(0, Game.MainMenuCounter);
	}

	[Fact]
	public void ClicksAreDroppedBeforeTheMenuSettlesAndWhileItCloses()
	{
		Assert.Equal(string.Empty, Run("click PlayButton"));

		Run("wait 1", "click PlayButton");
		// Once PlayButton closes the menu, further clicks are dropped and the tutorial never
		// opens.
		Assert.Equal(string.Empty, Run("click HelpButton", "click PlayButton"));
		Assert.Contains("+ LevelSelectionScreen", Run("wait 2"));
		Assert.Null(GameObject.Find("TutorialScreen"));
	}

	[Fact]
	public void PlayFadesTheBeamOutClosesTheMenuAndOpensLevelSelection()
	{
		string output = Run("wait 1", "click PlayButton");
		Assert.Contains("sound Click 1", output);

		// 0.7 seconds after the click the beam is gone but level selection has not yet opened; it
		// opens by 0.8.
		output = Run("wait 0.7");
		Assert.Contains("- Beam", output);
		Assert.DoesNotContain("LevelSelectionScreen", output);

		output = Run("wait 0.1");
		Assert.Contains("+ LevelSelectionScreen", output);
		Assert.Contains("- MainMenuScreen", Run("wait 0.5"));
	}

	[Fact]
	public void PlayWhileTheBeamFadesInFadesItOutAndLeavesItAlone()
	{
		// With a two-second fade-in, the click at one second comes mid-fade; the beam must still
		// fade out to alpha 0.
		Menu._fFadeInTime = 2f;
		Run("wait 1", "click PlayButton");
		Beam oBeam = Object.FindObjectOfType<Beam>();

		Assert.Contains("- Beam", Run("wait 0.8"));
		Assert.Equal(0f, oBeam.renderer.material.color.a);
	}

	[Fact]
	public void StarEffectCameraGoesItsDelayAfterTheBeam()
	{
		Run("wait 1", "click PlayButton", "wait 0.5");
		Assert.Null(Object.FindObjectOfType<Beam>());
		Assert.NotNull(GameObject.Find("BeamCamera"));

		// BeamCamera goes 0.5 seconds, its _fDelay, after the beam.
		Assert.Contains("- BeamCamera", Run("wait 0.6"));
	}

	[Fact]
	public void HelpClosesTheMenuAndOpensTheTutorial()
	{
		string output = Run("wait 1", "click HelpButton", "wait 1");

		Assert.Contains("+ TutorialScreen", output);
		Assert.Contains("- Beam", output);
		Assert.Contains("- MainMenuScreen", output);
	}

	[Fact]
	public void SettingButtonOpensAndClosesThePopupAndOnlyAnOpenPopupTakesToggleClicks()
	{
		// A toggle click while the settings popup is closed must not store Sound.
		Run("wait 1", "click SoundOn");
		Assert.Equal(-1, Stored("Sound"));

		Run("click SettingButton", "wait 1");
		Assert.Equal(0.4f, GameObject.Find("ButtonHolderBG").transform.localScale.y);
		Assert.Equal(0.44f, GameObject.Find("MusicOn").transform.position.y);
		Run("click SoundOn");
		Assert.Equal(0, Stored("Sound"));

		Run("click SettingButton", "wait 1", "click SoundOff");
		Assert.Equal(0f, GameObject.Find("ButtonHolderBG").transform.localScale.y);
		// Closing the popup must leave the exit animation's end scale as Host set it.
		Assert.Equal(new Vector3(0.1f, 0f, 1f), GameObject.Find("ButtonHolderBG").GetComponent<MenuItemExitAnim>()._EndScale);
		Assert.Equal(0, Stored("Sound"));
		Assert.NotNull(GameObject.Find("SoundOff"));
	}

	[Fact]
	public void SoundAndMusicTogglesStoreAndActOnTheSetting()
	{
		Run("wait 1", "click SettingButton", "wait 1");
		AudioSource oMusic = Game.GetComponent<AudioSource>();

		Assert.Contains("sound Click 1", Run("click MusicOn"));
		Assert.Equal(0, Stored("Music"));
		Assert.False(oMusic.isPlaying);
		Assert.Contains("music MenuMusic", Run("click MusicOff"));
		Assert.True(oMusic.isPlaying);

		// Switching sound off plays no click; switching it on plays one.
		Assert.DoesNotContain("sound Click", Run("click SoundOn"));
		Assert.False(DataHandler.GetSoundStatus());
		Assert.Contains("sound Click 1", Run("click SoundOff"));
		Assert.Equal(1, Stored("Sound"));
	}

	[Fact]
	public void UnpaidShopPurchaseGrantsNothing()
	{
		string output = Run("wait 1", "click ShopButton");

		Assert.Contains("platform InAppNonConsumable 1", output);
		Assert.NotNull(GameObject.Find("ShopButton"));
		Assert.False(DataHandler.GetAdsRemoved());
		Assert.Equal(-1, Stored("dudeAds"));
	}

	[Fact]
	public void PaidShopPurchaseRemovesAdsAndHidesTheShop()
	{
		ExternalInterfaceHandler.Instance.mbPurchasePaid = true;
		Run("wait 1", "click ShopButton");

		Assert.Null(GameObject.Find("ShopButton"));
		Assert.True(DataHandler.GetAdsRemoved());
		Assert.Equal(1, Stored("dudeAds"));
	}

	[Fact]
	public void AchievementButtonShowsAchievements()
	{
		Assert.Contains("platform Show_Achievement", Run("wait 1", "click AchievementButton"));
	}

	[Fact]
	public void EscapeAsksThePlatformToQuit()
	{
		Assert.Contains("platform ApplicationQuit", Run("key escape"));
		Assert.True(Application.HasQuit);
	}
}
