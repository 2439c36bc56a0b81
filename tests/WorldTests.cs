/*
 * Tests that drive the game scene frame by frame and check coins, platforms, sound buttons, ads,
 * animation and console output. Each test finds objects by tag or name, advances time with Frames,
 * and asserts on positions, component state, PlayerPrefs and static fields of GameController, Game
 * and Player. Two tests reload through Program.Load to check that saved settings are read again on
 * the next start.
 */
using System;
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using DragonBones;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class WorldTests : Scene
{
	[Fact]
	public void CoinsSpawnFallFasterAtAHigherScoreAndAreCaught()
	{
		GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
		// The scene starts with exactly two coins, and the object named marker3 no longer exists.
		Assert.Equal(2, coins.Length);
		Assert.Null(GameObject.Find("marker3"));
		Assert.All(coins, coin => Assert.Same(GameObject.Find("Level").transform, coin.transform.parent));
		Assert.All(coins, coin => Assert.Contains(coin.name, new[] { "coin", "coin_x2", "coin_x4", "coin_x6" }));
		Transform high = coins[1].transform;
		Frames(10);
		float y = high.position.y;
		Frames(1);
		// After ten frames to settle, the per-frame drop at the starting score is 0.003, compared
		// to four decimal places.
		Assert.Equal(0.003f, y - high.position.y, 4);
		GameController.SetPlayerScore(300);
		Frames(10);
		y = high.position.y;
		Frames(1);
		// At score 300 the same coin falls ten times as far per frame, 0.03.
		Assert.Equal(0.03f, y - high.position.y, 4);
		high.position = new Vector3(0, Game.camera.position.y - 15.1f, 0);
		Frames(1);
		// A coin placed 15.1 below the camera is gone one frame later; Unity's bool operator
		// reports false for a destroyed object.
		Assert.False(coins[1]);

		float before = GameController.AllCoins;
		Tap();
		// Waits at most 600 frames for the coin counter to leave zero, so a missed catch fails the
		// test instead of hanging.
		for (int i = 0; i < 600 && Player.achiv_counter_coins == 0; i++) Frames(1);
		Assert.False(coins[0]);
		Assert.Equal(before + 1, GameController.AllCoins);
		Assert.Equal("Coins: " + GameController.AllCoins, GameController.coinsText.text);
	}

	[Fact]
	public void MarkersSpawnTheirPlatformsAndAFallingPlatformReturns()
	{
		Assert.Equal(new[] { "platform", "platform", "platform_vertical", "platform", "platform_horizontal" },
			GameObject.FindGameObjectsWithTag("Platform").Select(p => p.name));
		Assert.Null(GameObject.Find("marker0"));
		GameObject platform = GameObject.FindGameObjectsWithTag("PlatformFall")[0];
		Assert.Same(GameObject.Find("Level").transform, platform.transform.parent);
		Falling_Platform fall = platform.GetComponent<Falling_Platform>();
		PolygonCollider2D collider = platform.GetComponent<PolygonCollider2D>();
		Rigidbody2D body = platform.GetComponent<Rigidbody2D>();

		// Starts the fall as the platform itself would, after timeToFall seconds.
		fall.Invoke("startFall", fall.timeToFall);
		Frames(28);
		Assert.True(collider.enabled);
		Frames(4);
		// The collider turns off between frame 28 and frame 32 after the call.
		Assert.False(collider.enabled);
		Assert.True(platform.transform.position.y < 30);
		Frames(185);
		// After 185 more frames the body is kinematic and has stopped.
		Assert.True(body.isKinematic);
		Assert.Equal(0, body.velocity.y);
		Frames(290);
		Assert.False(collider.enabled);
		Frames(10);
		// The collider comes back between 290 and 300 frames later, before the platform has risen
		// to y 30.
		Assert.True(collider.enabled);
		Assert.True(platform.transform.position.y < 30);
		Frames(310);
		// After 310 more frames the platform is back at y 30, to three decimal places.
		Assert.Equal(30, platform.transform.position.y, 3);
	}

	[Fact]
	public void SoundButtonsTurnMusicAndSoundOverAndTheNextStartReadsThem()
	{
		SoundController sound = GameObject.Find("SoundController").GetComponent<SoundController>();
		playSound music = GameObject.Find("music_bt").GetComponent<playSound>();
		Click("music_bt", "PlaySound");
		Assert.Contains("PlayOneShot click", logs);
		Assert.True(sound._AudioSource_for_Musick.mute);
		Assert.Equal(1, PlayerPrefs.GetInt("StateMusick"));
		Assert.Same(music.allStateBt[1], music._selfImage.sprite);
		Click("sound_bt", "PlaySound");
		Assert.Equal(1, PlayerPrefs.GetInt("stateSoundPlay"));
		// The second sound click turns sound back on; no click sound is logged for it.
		logs.Clear();
		Click("sound_bt", "PlaySound");
		Assert.DoesNotContain("PlayOneShot click", logs);
		Assert.Equal(0, PlayerPrefs.GetInt("stateSoundPlay"));

		// The reload replaces the scene, so button and controller references are looked up again.
		Program.Load();
		music = GameObject.Find("music_bt").GetComponent<playSound>();
		Assert.Same(music.allStateBt[1], music._selfImage.sprite);
		Assert.True(GameObject.Find("SoundController").GetComponent<SoundController>()._AudioSource_for_Musick.mute);
	}

	[Fact]
	public void TheNoAdsReceiptTurnsAdsOffWithinASecond()
	{
		Frames(120);
		Assert.False(Game.state_ad);
		CodelessIAPStoreListener.Instance.GetProduct("no_ads").hasReceipt = true;
		// The receipt takes effect within 61 frames.
		Frames(61);
		Assert.True(Game.state_ad);
	}

	[Fact]
	public void AdCallbacksHideABannerInPlayAndRecoverFromFailures()
	{
		Tap();
		Appodeal.hide(8);
		Appodeal.show(8);
		Assert.Contains("banner opened", logs);
		// The show callback fires, yet banner bit 8 stays clear while playing.
		Assert.Equal(0, Appodeal.shown & 8);
		Game.onRewardedVideoFailedToLoad();
		Assert.True(Game.text_ads_error.activeSelf);
		Frames(50);
		Vector2 velocity = Player.rb.velocity;
		Game.onInterstitialFailedToLoad();
		// An interstitial failure during play leaves the player's velocity unchanged.
		Assert.Equal(velocity, Player.rb.velocity);

		// With countRestart at 4 the reloaded game starts paused; a load failure must not unpause
		// it.
		PlayerPrefs.SetInt("countRestart", 4);
		Program.Load();
		Assert.Equal(0, Time.timeScale);
		Game.onInterstitialFailedToLoad();
		Assert.Equal(0, Time.timeScale);
		Assert.True(Player.rb.isKinematic);
		Assert.Equal(0.5f, Game._SoundController._AudioSource_for_Musick.volume);
	}

	[Fact]
	public void TheAnimatorStateFadesTheArmatureInAndCoinsSpin()
	{
		AnimationState state = Player.GetComponent<UnityArmatureComponent>().animation.lastAnimationState;
		Assert.Equal("jump", state.name);
		Assert.Equal(1.5f, state.timeScale);
		Transform coin = GameObject.FindGameObjectsWithTag("Coin")[0].transform;
		Frames(1);
		float angle = coin.eulerAngles.y;
		Frames(60);
		// Sixty frames turn the coin's yaw by 100 degrees.
		Assert.Equal(angle + 100, coin.eulerAngles.y, 2);
	}

	[Fact]
	public void TheLogViewerDrawsWhatTheGamePrints()
	{
		TextWriter console = Console.Out;
		var screen = new StringWriter();
		Console.SetOut(screen);
		Game.onBannerClicked();
		Frames(1);
		// The console is restored before asserting, so a failure cannot leave output redirected.
		Console.SetOut(console);
		Assert.Contains("banner clicked", screen.ToString());
	}

	[Fact]
	public void TheBorderIsHalfTheViewAndBackgroundsRunFrom0To3()
	{
		Assert.Equal(5.625f, GameController.Border);
		// Background indexes run from 0 to 3 inclusive.
		Assert.InRange(Game.GetNewBG(), 0, 3);
	}
}
