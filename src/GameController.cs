/*
 * Runs one play session. It tracks the highest height reached as the score, drives the fall,
 * continue and game-over flow, and shows Appodeal ads unless no-ads was bought or the paid flag is
 * stored. Start freezes the player behind the tutorial and may show an interstitial;
 * hideTutorPanel starts play. ShowRestartPanel pauses and starts an unscaled countdown. Continue
 * either plays a rewarded video, whose close callback respawns the player, or respawns at once. A
 * countdown that reaches zero shows the game-over panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class GameController : MonoBehaviour,IInterstitialAdListener,IBannerAdListener,IRewardedVideoAdListener 
{
	public float score;
	public Text scoreText;
	public Transform player;
	public Transform camera;
	public PlayerController _PC;
	public GameObject PanelRestart;
	public GameObject PanelGameOver;

	/// <summary>
	/// These are static so other scripts, such as CoinController, can read the score and coins
	/// without a reference.
	/// </summary>
	public static Text coinsText;
	public static float AllCoins;
	public static float PlayerScore=0;
	public string nameScene;
	public float curIdBG;
	public Image bgBtRestartFillAmount;
	/// <summary>
	/// Seconds left on the continue countdown. Update lowers it only while startTimer is set.
	/// </summary>
	public float CurCoolDown = 10f;
	public float MaxCoolDown = 10f;
	public Text curTimerText;
	public bool startTimer;
	public GameObject text_ads_error;
	/// <summary>
	/// Scene loads since the last interstitial, persisted under the key countRestart.
	/// </summary>
	public int countRestart;

	private const string appKey = "YOUR_APPODEAL_APP_KEY";
	private const string leaderBoardID="YOUR_LEADERBOARD_ID";

	private const int adTypeInterstitial = 3;
	private const int adTypeBanner = 8;
	private const int adTypeRewardedVideo = 128;
	/// <summary>
	/// 207 contains every bit of 3, 8 and 128, so one initialize call covers all three types.
	/// </summary>
	private const int adTypesInit = 207;

	/// <summary>
	/// Continues left. Only the paid or no-ads branch of Continue enforces the limit.
	/// </summary>
	public int cur_count_restarts=5;
	/// <summary>
	/// onBannerShown hides any banner that appears while this is true.
	/// </summary>
	public bool stateGameplay=false;
	/// <summary>
	/// True means ads are suppressed.
	/// </summary>
	public bool state_ad=false;

	public Sprite for_bt_Without_text;
	public Sprite for_bt_With_text;
	public Image contiune_bt;
	public Text contiune_bt_text;

	public int is_pay_game;

	public GameObject tutor_panel;
	/// <summary>
	/// Registering this object as listener routes the ad events to the on* methods below.
	/// </summary>
	void InitAds()
	{
		Appodeal.disableNetwork("appnext");
		Appodeal.disableNetwork("yandex");
		Appodeal.disableNetwork("startapp");
		Appodeal.disableNetwork("ogury");
		Appodeal.disableNetwork("mobvista");
		Appodeal.disableNetwork("amazon_ads", 4);
		Appodeal.disableLocationPermissionCheck();
		Appodeal.disableWriteExternalStoragePermissionCheck();
		Appodeal.initialize(appKey, adTypesInit);
		Appodeal.setBannerCallbacks(this);
		Appodeal.setInterstitialCallbacks(this);
		Appodeal.setRewardedVideoCallbacks(this);
	}
	
	public GameObject _SC;
	public SoundController _SoundController;
	public static bool pauseState=false;
	Vector2 tempVelocity;
	void Start () 
	{
		#region tutor
		{
			// Freezes the player until hideTutorPanel: the body becomes kinematic, and its
			// velocity is saved and zeroed.
			tutor_panel.SetActive(true);
			_PC.rb.isKinematic=true;
			tempVelocity=_PC.rb.velocity;
			_PC.rb.velocity=Vector2.zero;
		}
		#endregion
		is_pay_game=PlayerPrefs.GetInt("isPayGame");

		_SC = GameObject.Find("SoundController");
		_SoundController = _SC.GetComponent<SoundController>();
		// Either stored flag equal to 1 suppresses ads and skips Appodeal initialization entirely.
		// A missing key reads as 0.
		if (PlayerPrefs.GetInt("stateBuyerNoAds") == 1 ||is_pay_game ==1 )
		{
			state_ad=true;
			cur_count_restarts=5;
		}else
		{
			InitAds();
		}

		// This is re-bound on every load because the static otherwise still points at the previous
		// scene's Text.
		coinsText = GameObject.Find("coins_text").GetComponent<Text>();
		GenerationNewBG();

		if (Appodeal.isLoaded(adTypeBanner))
        {
			if (!state_ad)
			{
				Appodeal.hide(adTypeBanner);
			}
        }

		// GoToMainMenu stores 5, so the first game from the menu reads 5, increments to 6 and
		// qualifies. If no interstitial is loaded, the count keeps growing and the next load tries
		// again.
		countRestart=PlayerPrefs.GetInt("countRestart");
		countRestart++;
		stateGameplay=true;
		if (countRestart>=5)
		{
			if (Appodeal.isLoaded(adTypeInterstitial))
			{
				if (!state_ad)
				{
					Appodeal.show(adTypeInterstitial);
					_SoundController._AudioSource_for_Musick.volume=0;
					countRestart=0;
					// Pauses under the ad. hideTutorPanel resumes.
					SetPause(true);
				}
			}
		}
		PlayerPrefs.SetInt("countRestart",countRestart);
		PlayerPrefs.Save();

		StartCoroutine(checkNoads());
	}

	/// <summary>
	/// Ends both the tutorial and the interstitial pause. SetPause restores the saved velocity,
	/// which is then zeroed so the player starts from rest.
	/// </summary>
	public void hideTutorPanel()
	{
		SetPause(false);
		tutor_panel.SetActive(false);
		SoundController.startGame = false;
		_PC.rb.isKinematic=false;
		startTimer=false;
		_PC.movementUP=false;
		_PC.rb.velocity = Vector2.zero;
		PanelRestart.SetActive(false);
		_SoundController._AudioSource_for_Musick.volume = 0.5f;
	}

	/// <summary>
	/// WaitForSeconds runs on scaled time, so polling stalls while timeScale is 0. The loop ends
	/// only on the pass that sets state_ad itself; every other pass starts a new coroutine.
	/// </summary>
	IEnumerator checkNoads()
	{
		yield return new WaitForSeconds(1f);
		if (!state_ad && PurchaseManager.CheckBuyState("no_ads"))
		{
			state_ad = true;
		}else
		{
			StartCoroutine(checkNoads());
		}
	}


	
	public GameObject panel_with_sound_bt;
	/// <summary>
	/// The panel's state is set from pauseState before the toggle, so pausing shows it and resuming
	/// hides it.
	/// </summary>
	public void setPause_BT()
	{
		panel_with_sound_bt.SetActive(!pauseState);
		SetPause(!pauseState);
	}
	/// <summary>
	/// A second pause in a row saves the already-zeroed velocity, so the next resume restores zero.
	/// </summary>
	public void SetPause(bool _state)
	{
		pauseState = _state;
	if (!pauseState)
		{
            _PC.rb.isKinematic=pauseState;
			_PC.rb.velocity = tempVelocity;
			Time.timeScale = 1; 
		}else
		{
			_PC.rb.isKinematic=pauseState;
			tempVelocity = _PC.rb.velocity;
			_PC.rb.velocity = Vector2.zero;
			Time.timeScale = 0;
			
		}
	}

	void PurchaseManager_OnPurchaseNonConsumable(PurchaseEventArgs args)
	{
	}

	void LateUpdate()
	{
		
		// The score is the maximum height ever reached; a y of 12.4 shows "12 m" and sets
		// PlayerScore to 12.
		if (player.position.y > score)
		{
			score = player.position.y;
			scoreText.text = string.Empty + Mathf.Round(score)+ " m";
			SetPlayerScore(Mathf.Round(score));
		}
	}

	public Text scoreP_text_coins;
	public Text scoreP_text_meduz;
	public Text scoreP_text_height;
	void Update()
	{
		// Unscaled time is needed because ShowRestartPanel sets timeScale to 0. The fill shows the
		// fraction left, for example 7.5/10 = 0.75.
		if (CurCoolDown <= MaxCoolDown  && startTimer)
		{
				CurCoolDown -= Time.unscaledDeltaTime;
				bgBtRestartFillAmount.fillAmount = CurCoolDown / MaxCoolDown;
		}

		// Once the countdown hits zero, startTimer stays set, so this block runs every frame and
		// keeps refreshing the game-over texts.
		if (CurCoolDown <=0 )
		{
			PanelGameOver.SetActive(true);
			scoreP_text_coins.text = string.Empty + _PC.achiv_counter_coins;
			scoreP_text_meduz.text = string.Empty + _PC.achiv_counter_meduza;
			scoreP_text_height.text = string.Empty + Mathf.Round(score);
			if (Appodeal.isLoaded(adTypeBanner))
			{
				if (!state_ad)
				{
					Appodeal.show(adTypeBanner);
				}
			}
			PanelRestart.SetActive(false);
		}
	}

	/// <summary>
	/// This overwrites the score, so an AddScore bonus is replaced the next time LateUpdate sees a
	/// new height.
	/// </summary>
	public static void SetPlayerScore(float _score)
	{		
			PlayerScore = _score;
	}


	public void ShowRestartPanel()
	{
		PanelRestart.SetActive(true);
		if (PlayerPrefs.GetInt("stateBuyerNoAds") == 1 || is_pay_game == 1)
		{
			// The text shows cur_count_restarts-1, the continues left after this one: 5 shows 4.
			if (cur_count_restarts>0)
			{
				contiune_bt_text.gameObject.SetActive(true);
				contiune_bt.sprite = for_bt_Without_text;
				contiune_bt_text.text = string.Empty+(cur_count_restarts-1);
			}
		}
		stateGameplay=false;
		if (Appodeal.isLoaded(adTypeBanner))
		{
			if (!state_ad)
			{
				Appodeal.show(adTypeBanner);
			}
		}
		// Resetting the countdown before pausing means Update starts counting from full.
		CurCoolDown=MaxCoolDown;
		startTimer=true;

		SetPause(true);

		if (_PC._SoundController)
		{
			_PC._SoundController.PlaySound(_PC.fall);
		}
	} 

	/// <summary>
	/// In paid or no-ads mode, reaching 0 returns before the timer stops, so the panel stays up and
	/// the countdown runs on to game over.
	/// </summary>
	public void Continue()
	{
				stateGameplay=true;
				cur_count_restarts--;
			if (PlayerPrefs.GetInt("stateBuyerNoAds") == 1 || is_pay_game == 1)
			{
				if (cur_count_restarts<=0)
				{
					return;
				}
			}
					startTimer=false;
					if (Appodeal.isLoaded(adTypeBanner))
					{
						if (!state_ad)
						{
							Appodeal.hide(adTypeBanner);
						}
					}
					if (Appodeal.isLoaded(adTypeRewardedVideo))
					{
						// A video still plays when only no-ads was bought (state_ad true,
						// is_pay_game 0). Only the pair with is_pay_game 1 respawns directly.
						if (!state_ad || is_pay_game==0)
						{
							_SoundController._AudioSource_for_Musick.volume=0;
							Appodeal.show(adTypeRewardedVideo);
						}else
						{
							SetPause(false);
							_PC.movementUP=false;
							_PC.gameObject.transform.position = getPosMeduza();
							_PC.rb.velocity = Vector2.zero;
							_PC.rb.isKinematic=false;
							PanelRestart.SetActive(false);
						}
					}else
					{
						SetPause(false);
						_PC.movementUP=false;
						_PC.gameObject.transform.position = getPosMeduza();
						_PC.rb.velocity = Vector2.zero;
						_PC.rb.isKinematic=false;
						PanelRestart.SetActive(false);
					}
	}

	public Vector2 tempVec2;

	/// <summary>
	/// Picks the platform, among the three tags, nearest the camera and under 20 units away, and
	/// returns a point 10 units along its up axis. With no platform that close, it returns the
	/// camera's x and y.
	/// </summary>
	public Vector2 getPosMeduza()
	{
		tempVec2 = new Vector2(Camera.main.transform.position.x,Camera.main.transform.position.y);
		// This holds the running minimum, so it is reset each call: platforms at 15 and 8 units
		// leave 8.
		maxDistanse=20f;
		GameObject[] PlatformArray = GameObject.FindGameObjectsWithTag("Platform");
		GameObject[] PlatformFallArray = GameObject.FindGameObjectsWithTag("PlatformFall");
		GameObject[] PlatformX2Array = GameObject.FindGameObjectsWithTag("platformX2");
		allPlatform=PlatformArray.Concat(PlatformFallArray).Concat(PlatformX2Array).ToArray();
		for (int i = 0; i < allPlatform.Length; i++) 
		{
			float dist = Vector3.Distance(allPlatform[i].transform.position, camera.transform.position);
			if (dist < maxDistanse)
			{
				maxDistanse=dist;
				tempVec2= allPlatform[i].transform.position+(allPlatform[i].transform.up*10);
			}
		}
		// This runs on scaled time, so it fires 0.2 s after play resumes and clears the player's
		// death flag.
		Invoke("setdeath",0.2f);
		return tempVec2; 
	}
	public GameObject[] allPlatform;
	float maxDistanse=50;
    void setdeath()
	{
		_PC.death=false;
	}

	public void Restart()
	{
		startTimer=false;
		// Time.timeScale survives the scene load, so it is restored here first.
		SetPause(false);
		PanelRestart.SetActive(false);
		// Truncates the score to a whole number, and the result of the report is ignored.
		Social.ReportScore((long)(PlayerScore), leaderBoardID, (bool success) => {});
		SceneManager.LoadScene(nameScene);
	}
	public void GoToMainMenu()
	{
		Destroy(_SC);
		// Storing 5 makes the next game's Start show an interstitial if one is loaded.
		PlayerPrefs.SetInt("countRestart",5);
		PlayerPrefs.Save();
        SetPause(false);
		SceneManager.LoadScene("Start");
	}

	private static float border=0;
	/// <summary>
	/// Half the orthographic view width, computed once and kept across scenes. A 16:9 aspect with
	/// size 5 gives about 8.89; 0 means not yet computed.
	/// </summary>
	public static float Border
	{
		get
		{
			if (border == 0)
			{
				Camera cam = Camera.main;
				border = cam.aspect * cam.orthographicSize;
			}
			return border;
		}
	}

	public static void AddCoin()
	{
		// Depends on Start having bound coinsText.
		AllCoins ++ ;
		coinsText.text = "Coins: " + AllCoins;
	}

	public static void AddScore(float count)
	{
		PlayerScore += count;
	}

	int idBG;
	public void GenerationNewBG()
	{
        // Yields an integer from 0 to 3.
        idBG=Random.Range(0,4);
	}
	/// <summary>
	/// Returns the current id and schedules a new pick in 10 s. Each call adds another pending
	/// Invoke.
	/// </summary>
	public int GetNewBG()
	{
		Invoke("GenerationNewBG", 10f);
		return idBG;
	}
	public void onBannerLoaded(bool precache)
	{
		print("banner loaded");
	}

	public void onBannerFailedToLoad()
	{
		print("banner failed");
	}

	public void onBannerShown()
	{
		print("banner opened");
		if (stateGameplay)
		{
			Appodeal.hideBannerView();
			Appodeal.hide(adTypeBanner);
		}
	}

	public void onBannerClicked()
	{
		print("banner clicked");
	}

	public void onBannerExpired()
	{
		print("banner expired");
	}






	public void onMrecLoaded(bool precache)
	{
		print("mrec loaded");
	}

	public void onMrecFailedToLoad()
	{
		print("mrec failed");
	}

	public void onMrecShown()
	{
		print("mrec opened");
	}

	public void onMrecClicked()
	{
		print("mrec clicked");
	}

	public void onMrecExpired()
	{
		print("mrec expired");
	}


	public void onInterstitialLoaded(bool isPrecache)
	{
		print("Appodeal. Interstitial loaded");
	}

	public void onInterstitialFailedToLoad()
	{
		print("Appodeal. Interstitial failed");
		// Otherwise the mute from Start would stay. Every pause is held by a shown panel, which resumes it.
		_SoundController._AudioSource_for_Musick.volume=0.5f;
	}

	public void onInterstitialShown()
	{
		print("Appodeal. Interstitial opened");
		_SoundController._AudioSource_for_Musick.volume=0.5f;
	}

	public void onInterstitialClosed()
	{
	}

	public void onInterstitialClicked()
	{
		print("Appodeal. Interstitial clicked");
	}

	public void onInterstitialExpired()
	{
		print("Appodeal. Interstitial expired");
	}





	public void onRewardedVideoLoaded(bool isPrecache)
	{
		print("Appodeal. Video loaded");
	}

	public void onRewardedVideoFinished(int amount, string name)
	{
		print("Appodeal. Reward: " + amount + " " + name);
	}

	public void onRewardedVideoLoaded()
	{
		print("Video loaded");
	}
	public void onRewardedVideoShown()
	{
		print("Video shown");
	}
	public void onRewardedVideoFailedToLoad()
	{
		// The restart panel stays open, so the countdown continues.
		text_ads_error.SetActive(true);
	}
	/// <summary>
	/// The finished flag is ignored, so closing a video early still respawns the player.
	/// </summary>
	public void onRewardedVideoClosed(bool finished)
	{
		_SoundController._AudioSource_for_Musick.volume=0.5f;
		SetPause(false);
		_PC.rb.isKinematic=false;
		startTimer=false;
		_PC.movementUP=false;
		_PC.gameObject.transform.position = getPosMeduza();
		_PC.rb.velocity = Vector2.zero;
		PanelRestart.SetActive(false);
	}
	public void onRewardedVideoExpired()
	{
		print("Appodeal. Video expired");
		_SoundController._AudioSource_for_Musick.volume=0.5f;
	}
}
