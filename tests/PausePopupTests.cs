/*
 * Each test drives the game through Run, which takes command strings such as level, pause, wait,
 * click and key and returns a text log, then checks that log with Count or Contains and reads game
 * state directly. The tests cover the pause popup's opening animation, the Escape, Retry and Menu
 * actions, and its sound and music toggles.
 */
using UnityEngine;
using Xunit;

public class PausePopupTests : HostTest
{
	/// <summary>
	/// The lookup by name runs on every access, so each read gets the title object in the current
	/// scene.
	/// </summary>
	private Transform Title { get { return GameObject.Find("PausedTextImage").transform; } }

	[Fact]
	public void OpeningShowsTargetAndStoredStatesThenWobblesTheTitleUntilItSettles()
	{
		// Sound is stored off first, so the popup must show SoundOff from storage while music
		// stays at MusicOn.
		DataHandler.SetSoundStatus(false);
		string output = Run("level 1", "pause");

		Assert.Contains("text TargetText: 100", output);
		Assert.Contains("platform background ads Activate", output);
		Assert.Contains("SoundButton shows SoundOff", output);
		Assert.Contains("MusicButton shows MusicOn", output);
		Assert.Contains("platform Show_Banner_Top_Ads", output);

		Run("wait 0.8");
		// At 0.8 seconds the title is still wobbling; after 3 more seconds its scale must be back
		// to exactly 1 on both axes.
		Assert.NotEqual(1f, Title.localScale.x);
		Run("wait 3");
		Assert.Equal(1f, Title.localScale.x);
		Assert.Equal(1f, Title.localScale.y);
	}

	[Fact]
	public void EachItemPopsWithASound()
	{
		Assert.Equal(5, Count(Run("level 1", "pause", "wait 1"), "sound Popup 1"));
	}

	[Fact]
	public void EscapeResumesOnceAndClosesThePopup()
	{
		Run("wait 1", "click PlayButton", "wait 1.5", "level 1", "pause", "wait 1");
		// Escape is pressed twice, but the log must show only one Deactivate.
		string output = Run("key escape", "key escape", "click PlayButton", "wait 1");

		Assert.Equal(1, Count(output, "platform background ads Deactivate"));
		Assert.Contains("- PausedScreen", output);
		Assert.NotNull(BallInPlay);

		Run("pause", "wait 1");
		output = Run("click RetryButton", "key escape", "wait 1");
		Assert.Equal(5, Count(output, "sound Popup 1"));
		Assert.Equal(1, Count(output, "platform background ads Deactivate"));

		Run("pause", "wait 1");
		// Leaving through Menu and then pressing Escape must log no Deactivate at all.
		output = Run("click MenuButton", "key escape");
		Assert.DoesNotContain("platform background ads Deactivate", output);
	}

	[Fact]
	public void RetryLoadsTheLevelAgain()
	{
		Run("level 1", "throw 1 1", "hit Car 20", "pause", "wait 1");
		string output = Run("click RetryButton", "wait 1");

		Assert.Contains("platform Show_FullScreen_Ads 1", output);
		Assert.Contains("- PausedScreen", output);
		Assert.Contains("+ Ball (-6.0, 1.0, 0.0)", output);
		Assert.Equal(0, Game.Score);
		Assert.Equal(0, Game.BallThrown);
		Assert.False(Game.IsForceApplied);
	}

	[Fact]
	public void MenuLeavesTheGameForTheMainMenu()
	{
		Run("level 1", "pause", "wait 1");
		string output = Run("click MenuButton", "wait 1");

		Assert.Contains("- Level1", output);
		Assert.Contains("- Ball", output);
		// The full-screen ad must be logged before the main menu appears.
		Assert.True(output.IndexOf("platform Show_FullScreen_Ads 1") < output.IndexOf("+ MainMenuScreen"));
		Assert.Equal(2, Count(output, "platform Show_Banner_Bottom_Ads"));
		Assert.Contains("- PausedScreen", output);
	}

	[Fact]
	public void MusicToggleThereResumesTheLevelMusic()
	{
		Run("level 1", "pause", "wait 1");

		Assert.Contains("music paused", Run("click MusicOn"));
		Assert.Contains("music SceneMusic", Run("click MusicOff"));
		Run("click SoundOn");
		// Clicking SoundOn stores Sound as 0.
		Assert.Equal(0, Stored("Sound"));
	}
}
