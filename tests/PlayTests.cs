/*
 * Plays the example scene through Program's commands and checks the tutorial, the bounce, the
 * score and camera, the fall and its countdown, continues, restarts with their ads, and pause.
 * Each test starts from the fresh scene that the Scene base class loads.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayTests : Scene
{
	[Fact]
	public void TheTutorialHoldsThePlayerUntilTheTap()
	{
		// 60 frames is one second of game time, with the tutorial still up.
		Frames(60);
		Assert.True(Game.tutor_panel.activeSelf);
		Assert.True(Player.rb.isKinematic);
		Tap();
		Assert.False(Game.tutor_panel.activeSelf);
		Frames(60);
		// After the tap the player falls from height 3 onto the platform at 0, landing once and
		// rising.
		Assert.Equal(1, Player.achiv_counter_meduza);
		Assert.True(Player.movementUP);
		Assert.True(Player.rb.velocity.y > 0);
	}

	[Fact]
	public void TheScoreIsTheBestHeightAndTheCameraOnlyRises()
	{
		Tap();
		float camera = 0, best = 0;
		for (int i = 0; i < 600; i++)
		{
			Frames(1);
			Assert.True(Game.camera.position.y >= camera);
			camera = Game.camera.position.y;
			best = Math.Max(best, Player.transform.position.y);
		}
		// Ten seconds of climbing must carry the camera above 10, past the first few platforms.
		Assert.True(camera > 10);
		Assert.Equal(Mathf.Round(best) + " m", Game.scoreText.text);
		Assert.Equal(Mathf.Round(best), GameController.PlayerScore);
	}

	[Fact]
	public void AFallPausesAndCountsDownToTheGameOverPanel()
	{
		FallOut();
		Game.onInterstitialFailedToLoad();
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("PlayOneShot fall", logs);
		// The falling platform at the top fell from under the player after its landing.
		Assert.False(GameObject.FindGameObjectsWithTag("PlatformFall")[0].GetComponent<PolygonCollider2D>().enabled);
		// Time.deltaTime is zero at timeScale 0, so the countdown can only run on unscaled time.
		// 298 frames is about 4.97 s, and a fill near 0.5 puts the whole countdown near 10 s,
		// ending between frame 596 and 600.
		Frames(298);
		Assert.Equal(0.5f, Game.bgBtRestartFillAmount.fillAmount, 2);
		Frames(298);
		Assert.False(Game.PanelGameOver.activeSelf);
		Frames(4);
		Assert.True(Game.PanelGameOver.activeSelf);
		Assert.False(Game.PanelRestart.activeSelf);
		Assert.Equal("2", Game.scoreP_text_coins.text);
		Assert.Equal("6", Game.scoreP_text_meduz.text);
		Assert.Equal(Mathf.Round(Game.score).ToString(), Game.scoreP_text_height.text);
	}

	[Fact]
	public void AFreePlayerContinuesAfterTheRewardedVideo()
	{
		FallOut();
		Click("GameController", "Continue");
		Assert.Contains("Video shown", logs);
		Assert.False(Game.PanelRestart.activeSelf);
		Assert.Equal(1, Time.timeScale);
		// Above the platform nearest the camera, the horizontal one at (3, 28).
		Assert.Equal(3, Player.transform.position.x);
		// 38 is the horizontal platform's 28 plus 10.
		Assert.Equal(38, Player.transform.position.y);
		Frames(11);
		Assert.True(Player.death);
		Frames(2);
		Assert.False(Player.death);
		Assert.True(Player.transform.position.y < 38);
	}

	[Fact]
	public void WithNoPlatformNearTheCameraThePlayerRespawnsThere()
	{
		FallOut();
		Game.camera.position = new Vector3(0, 80, 0);
		Click("GameController", "Continue");
		Assert.Equal(80, Player.transform.position.y);
	}

	[Fact]
	public void APayingPlayerContinuesFourTimesWithoutAVideo()
	{
		// Set before the reload, so the new scene's GameController starts as a paying game.
		PlayerPrefs.SetInt("isPayGame", 1);
		Program.Load();
		FallOut();
		Assert.Same(Game.for_bt_Without_text, Game.contiune_bt.sprite);
		for (int left = 4; left > 0; left--)
		{
			// The button text counts the continues left: 4, 3, 2, 1.
			Assert.Equal(left.ToString(), Game.contiune_bt_text.text);
			Click("GameController", "Continue");
			Assert.False(Game.PanelRestart.activeSelf);
			Game.ShowRestartPanel();
		}
		Assert.Equal("0", Game.contiune_bt_text.text);
		// With none left, the click leaves the restart panel up and its timer running.
		Click("GameController", "Continue");
		Assert.True(Game.PanelRestart.activeSelf);
		Assert.True(Game.startTimer);
		Assert.DoesNotContain("Video shown", logs);
	}

	[Fact]
	public void RestartReportsTheScoreAndEveryFifthStartShowsAnInterstitial()
	{
		Tap();
		Frames(300);
		GameController first = Game;
		Click("GameController", "Restart");
		Assert.Contains("ReportScore " + GameController.PlayerScore + " to YOUR_LEADERBOARD_ID", logs);
		Assert.NotSame(first, Game);
		// The constructor's load counted 1 and Restart counts 2. Two more loads make 4 with no
		// interstitial, and the fifth shows one and resets the count to 0.
		Assert.Equal(2, PlayerPrefs.GetInt("countRestart"));
		Program.Load();
		Program.Load();
		Assert.DoesNotContain("Appodeal. Interstitial opened", logs);
		Program.Load();
		Assert.Contains("Appodeal. Interstitial opened", logs);
		Assert.Equal(0, PlayerPrefs.GetInt("countRestart"));
		Assert.Equal(0, Time.timeScale);
		Tap();
		Assert.Equal(1, Time.timeScale);
		Click("GameController", "GoToMainMenu");
		Assert.False(GameObject.Find("SoundController"));
		Assert.False(GameObject.Find("GameController"));
		Assert.Equal(5, PlayerPrefs.GetInt("countRestart"));
	}

	[Fact]
	public void PauseStopsThePlayerAndGivesItsVelocityBack()
	{
		Tap();
		Frames(50);
		Vector2 velocity = Player.rb.velocity;
		float height = Player.transform.position.y;
		Click("GameController", "setPause_BT");
		Game.onInterstitialFailedToLoad();
		Assert.Equal(0, Time.timeScale);
		Assert.True(Game.panel_with_sound_bt.activeSelf);
		Frames(30);
		// Paused at timeScale 0, deltaTime is zero, so Engine.Step moves nothing for these 30
		// frames.
		Assert.Equal(height, Player.transform.position.y);
		Click("GameController", "setPause_BT");
		Assert.False(Game.panel_with_sound_bt.activeSelf);
		Assert.True(velocity.y > 0);
		Assert.Equal(velocity, Player.rb.velocity);
		Assert.False(Player.rb.isKinematic);
	}
}
