/*
 * Central game controller kept as a scene singleton. On Awake it reads saved coins, car index and
 * high score from PlayerPrefs, spawns the chosen car prefab and shows only the main menu. Button
 * handlers switch canvases and move currentGameState between MainMenu, InGame, pause and the
 * game-over flow; pausing sets Time.timeScale to 0. While the state is InGame, Update counts
 * frames to raise score at a rate chosen by comparing obstacleSpeed with the speed presets, shows
 * the booster button every 150 booster points and starts a fog colour fade every fogChangeScore
 * points. The restart and home handlers clear score, booster state and spawned obstacles before a
 * new run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
public class Manager : Singleton<Manager>
{
	/// <summary>
	/// Main menu coin label, refreshed from the "totalcoin" PlayerPrefs key on Awake and whenever a
	/// shop panel opens or closes.
	/// </summary>
	public UnityEngine.UI.Text totalcoin_txt;
	/// <summary>
	/// Coin label inside the free coin panel; RateUs also updates it after adding its reward.
	/// </summary>
	public UnityEngine.UI.Text totalcoinFreecoins_txt;
	//global variables
	[HideInInspector]
	public Manager.GameStates currentGameState;
	[HideInInspector]
	public int highScore;
	[HideInInspector]
	public float score;
	[HideInInspector]
	public float scoreForBooster;
	[HideInInspector]
	public int currentCar;
	[HideInInspector]
	public bool isMainMenuButtonPressed;
	[HideInInspector]
	public bool inShop;
	//all canvas
	[Header("AllCanvas")]
	public GameObject gameOverCanvas;
	public GameObject GamePlayCanvas;
	public GameObject FreeCoinCanvas;
	public GameObject PurchaseCoinCanvas;
	public GameObject MainMenuCanvas;
	public GameObject PausePanel;
	public GameObject NoCoinPanel;
	//speed of obstacles and road
	[HideInInspector]
	public Vector3 obstacleSpeed = new Vector3(0f,0f,-30f);
	[HideInInspector]
	public Vector3 buildingsSpeed = new Vector3(0f,0f,-1.3f);
	/// <summary>
	/// Each preset getter builds a new vector on every call, so callers cannot change the preset by
	/// editing the returned value.
	/// </summary>
	public Vector3 buildingSlowSpeed
	{
		get
		{
			return new Vector3(0f, 0f, -0.4f);
		}
	}
	
	public Vector3 buildingDefaultSpeed
	{
		get
		{
			return new Vector3(0f, 0f, -1.3f);
		}
	}
	
	public Vector3 buildingsFastSpeed
	{
		get
		{
			return new Vector3(0f, 0f, -1.8f);
		}
	}
	
	public Vector3 defaultSpeed
	{
		get
		{
			return new Vector3(0f, 0f, -60f);
		}
	}
	
	public Vector3 slowSpeed
	{
		get
		{
			return new Vector3(0f, 0f, -1f);
		}
	}
	
	public Vector3 fastSpeed
	{
		get
		{
			return new Vector3(0f, 0f, -100f);
		}
	}
	public Vector3 fastSpeedBooster
	{
		get
		{
			return new Vector3(0, 0, -150);
		}
	}
	/// <summary>
	/// The only preset with a positive z component, so it points the opposite way to the driving
	/// presets.
	/// </summary>
	public Vector3 gameOverSpeed
	{
		get
		{
			return new Vector3(0f, 0f, 20f);
		}
	}
	public Vector3 buildingpausespeed
	{
		get
		{
			return new Vector3(0, 0, 0);
		}
	}
	
	public int defaultHealth
	{
		get
		{
			return 3;
		}
	}

	/// <summary>
	/// A fog fade starts each time score lands on a multiple of this value, for example at 20, 40
	/// and 60.
	/// </summary>
	public int fogChangeScore = 20;
	//fog management
	[Header("Fog Colors")]
	public Color[] allFogColors;

	//Cars
	[Header("Player Cars")]
	public GameObject[] allCarPrefabs;

	//Score Increment
	[Header("Score")]
	public Text ScoreText;
	[Header("Score Increment")]
	public int scoreFrameCount = 20;

	[Header("coincounting")]
	public Text coincount_text;

	public Text GameoverCurrentCoin_text;
	public Text GameOverTotalCoin_txt;

	[Header("AwakeAfter24Hours")]
	public MyGameCenter mygamecenter;
	public MyUnityads unityads;
	public Facebookmanager fbmanager;

	//enums
	public enum GameStates
	{
		MainMenu = 0,
		InGame = 1,
		GameOver = 2,
		pause = 3,
	}
	
	public enum SwipeStates
	{
		Idle,
		Left,
		Right,
		Up,
		Down
	}

	/// <summary>
	/// True while a fade is running; it stops Update from resetting t on every frame that score
	/// stays on a multiple of fogChangeScore.
	/// </summary>
	bool changeFogColor;
	/// <summary>
	/// Lerp parameter advanced by Time.deltaTime, so a fade lasts about one second of scaled time.
	/// </summary>
	float t;
	Color lerpedColor;
	/// <summary>
	/// Index of the next target colour in allFogColors; it wraps back to 0 after the last one.
	/// </summary>
	int fogIndex;
	int frameCount;
	float totalTimeElapsed;

	bool showAds = true;

	public Manager.SwipeStates moveDir;

	public Image BoostFillImage;
	public Button BoosterBtn;
	public GameObject BoostParticle1;
	public GameObject BoostParticle2;
	/// <summary>
	/// Cached in Awake from Camera.main; the booster and reset handlers use it.
	/// </summary>
	CameraFollow cameraFollow;
	public bool IsBooster;

	/// <summary>
	/// Stopping by name before starting restarts the fill drain instead of running two drains at
	/// once.
	/// </summary>
	public void BoosterClick()
	{
		IsBooster = true;
		BoostParticle1.SetActive(true);
		BoostParticle2.SetActive(true);
		StopCoroutine("DecreseImageFill");
		StartCoroutine("DecreseImageFill");
		cameraFollow.currentState = CameraFollow.CameraStates.startSendFar;
		Singleton<Manager>.Instance.obstacleSpeed = Instance.fastSpeedBooster;

	}

	/// <summary>
	/// Drains 0.01 about every 0.033 s, so a full bar of 1 empties in about 100 steps, roughly 3.3
	/// s. It then hides the booster button and refills the bar for next time. WaitForSeconds uses
	/// scaled time, so a pause freezes the drain.
	/// </summary>
	IEnumerator DecreseImageFill()
	{
		while(BoostFillImage.fillAmount > 0)
		{
			yield return new WaitForSeconds(0.033f);
			BoostFillImage.fillAmount -= 0.01f;
			
		if(BoostFillImage.fillAmount < 0)
			{
				BoostFillImage.fillAmount -= 0.01f;
				break;
			}
		}
		BoosterBtn.gameObject.SetActive(false);
		BoostFillImage.fillAmount = 1;
		StopCoroutine("DecreseImageFill");
	}
		
	/// <summary>
	/// Protected so the class is not built with new outside subclasses; the instance comes through
	/// Singleton&lt;Manager&gt;.
	/// </summary>
	protected Manager()
	{
	}

	/// <summary>
	/// GetInt returns 0 for a missing key, so a first launch shows 0 coins and spawns prefab 0. The
	/// saved car index must fall within allCarPrefabs. The car is named "Car" because Home_Btn
	/// finds it by that name.
	/// </summary>
	void Awake()
	{
		totalcoin_txt.text =  PlayerPrefs.GetInt("totalcoin").ToString();
		currentCar = PlayerPrefs.GetInt("currentCar",0);
		highScore = PlayerPrefs.GetInt("highScore");
		//show cars
		GameObject player = Instantiate(allCarPrefabs[PlayerPrefs.GetInt("currentCar")]);
		player.name = "Car";
        //set menu and game play
		MainMenuCanvas.SetActive(true);
		gameOverCanvas.gameObject.SetActive(false);
		GamePlayCanvas.gameObject.SetActive(false);
		FreeCoinCanvas.SetActive(false);
		PurchaseCoinCanvas.SetActive(false);
		PausePanel.SetActive(false);
		NoCoinPanel.SetActive(false);
		currentGameState = GameStates.MainMenu;
		buildingsSpeed = buildingDefaultSpeed;
		// Needs a camera tagged MainCamera that has CameraFollow on it; otherwise the booster and
		// reset handlers fail on a null cameraFollow.
		cameraFollow = Camera.main.GetComponent<CameraFollow>();
	}

	/// <summary>
	/// Adds one point per second of scaled time while the state is InGame.
	/// </summary>
	IEnumerator ScoreCounting()
	{
		yield return new WaitForSeconds(0f);		
		while(true)
		{
			yield return new WaitForSeconds(1f);
			if(Instance.currentGameState == Manager.GameStates.InGame)
			{
				score ++;
				ScoreText.text = (int)score  + "";
			}
			else
			{
				yield return null;
			}
		}
	}

	void Update()
	{
		//screen frames
		if(Instance.currentGameState == Manager.GameStates.InGame)
		{
			//speed according to score
			int multiFactor = scoreFrameCount;
			// With scoreFrameCount 20: 20 frames per point by default, 10 at fastSpeed without the
			// booster, and 30 at fastSpeed with the booster or at slowSpeed.
			if(obstacleSpeed == fastSpeed)
			{
				if(IsBooster)
				{
					multiFactor = scoreFrameCount + 10;
				}
				else
				{
					multiFactor = scoreFrameCount/2;
				}
			}
			else if (obstacleSpeed == slowSpeed)
			{
				multiFactor = scoreFrameCount + 10;
			}


			//increase score according to screen frames
			if(frameCount % multiFactor == 0 && frameCount != 0)
			{
				score ++;
				scoreForBooster++;
				frameCount = 0;
			}
			
			frameCount ++;
			
			totalTimeElapsed += Time.deltaTime;
			
			ScoreText.text = score.ToString();
			// Each 150 points shows the booster button once, because the counter restarts from
			// zero.
			if(scoreForBooster >= 150)
			{
				BoosterBtn.gameObject.SetActive(true);
				scoreForBooster = 0;
			}

			//change the fog color
			if(score % fogChangeScore == 0 && score != 0  && !changeFogColor)
			{
				t = 0.0f;
				changeFogColor = true;
			}
		}
		// Outside the InGame block, so a fade already under way finishes after game over or on the
		// menu unless timeScale is 0.
		if(changeFogColor)
		{
			ChangeFog();	
		}
	}
	
	/// <summary>
	/// Blends from the current fog colour rather than a fixed start, so each frame covers a
	/// fraction t of the remaining gap. When t reaches 1, the else branch does not write the fog
	/// colour, so the fog keeps the last value written while t was below 1.
	/// </summary>
	void ChangeFog()
	{
		lerpedColor = Color.Lerp(RenderSettings.fogColor, allFogColors[fogIndex], t);
		
		if(t < 1f)	
		{
			t += Time.deltaTime ;
			RenderSettings.fogColor = lerpedColor;
		}				
		else
		{
			changeFogColor = false;
			t = 0.0f;
			fogIndex ++;
			// allFogColors must hold at least one colour, or the Lerp call reads past the array.
			if(fogIndex == allFogColors.Length)
				fogIndex = 0;
			
		}
		
	}
	//restart game
	public void RestartGame()
	{
		// Run by Home_Btn after a 0.2 s delay, after the old car has been destroyed.
		// GameObject.Find skips inactive objects, so the flame objects must be active when this
		// runs.
		score = 0;
		scoreForBooster = 0;
		BoosterBtn.gameObject.SetActive(false);
		IsBooster = false;
		cameraFollow.isCoroutineRunning = false;
		ScoreText.text = "0" ;
		totalTimeElapsed = 0;
		coincount_text.text = "0";
		// An "AllObstacles" object must exist. Destroy takes effect at the end of the frame, so
		// removing children while looping over them does not disturb the loop.
		GameObject allObstaclesParent = GameObject.Find("AllObstacles");
		foreach (Transform child in allObstaclesParent.transform)
		{
			Destroy(child.gameObject);
		}
		GameObject player = Instantiate(allCarPrefabs[PlayerPrefs.GetInt("currentCar")]);
		player.name = "Car";
		
		BoostParticle1 = GameObject.Find("BoostFlames1");
		BoostParticle2 = GameObject.Find("BoostFlames2");
		BoostParticle1.SetActive(false);
		BoostParticle2.SetActive(false);
	}
	
	public void ShowGameOver()
	{
		// The high score is saved only when beaten; the float score is truncated to int, so 12.0
		// is stored as 12.
		if(score > highScore)
		{
			highScore = (int)score;
			PlayerPrefs.SetInt("highScore",highScore);
		}
		gameOverCanvas.GetComponent<GameOverMenu>().UpdateScore();
		GameOverTotalCoin_txt.text =  PlayerPrefs.GetInt("totalcoin").ToString();
		// Coins from the current run come from PlayerControl; the total comes from PlayerPrefs.
		GameoverCurrentCoin_text.text = "" + PlayerControl.instance.CoinCount;
		gameOverCanvas.gameObject.SetActive(true);

	}
	//remove Add Coin
	public void RemoveAds()
	{
		Singleton<SoundManager>.Instance.PlayButtonPress();
		 PlayerPrefs.SetInt("Noads",2);
		// Writes 2 under "Noads", then calls SmartBannerShow on a GoogleAdMobTab only if an object
		// named "Add" carrying one exists.
		GameObject addObj = GameObject.Find("Add");
		if (addObj) 
		{
			GoogleAdMobTab addComp = addObj.GetComponent<GoogleAdMobTab>();
			if (addComp)
			{
				addComp.SmartBannerShow ();
			}
		}
	}
	public void RateUs()
	{
		Singleton<SoundManager>.Instance.PlayButtonPress();
		// One-time reward: the "RateOnetime" flag is set after 50 coins are added and the store
		// page opens, so later taps do nothing.
		if( PlayerPrefs.GetInt("RateOnetime") == 0)
		{
		
			int AddValue  = PlayerPrefs.GetInt("totalcoin") + 50;
			PlayerPrefs.SetInt("totalcoin", AddValue );
			totalcoinFreecoins_txt.text =  PlayerPrefs.GetInt("totalcoin").ToString();
			
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.talrafen.citytrafficrider");
			MyGameCenter.instance.RateUsBtn.interactable = false;
			PlayerPrefs.SetInt("RateOnetime", 1);
		}
	}
	public void PlayClick()
	{
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendView("Play Button Hit");
		// The state changes only from the main menu and only outside the shop, but the gameplay
		// canvas is shown either way.
		if( Instance.currentGameState == Manager.GameStates.MainMenu && !Instance.inShop)
		{
			
			MainMenuCanvas.SetActive(false);
			Singleton<SoundManager>.Instance.PlaySwipeUpDown();
			Instance.currentGameState = Manager.GameStates.InGame;
		}
		gameOverCanvas.gameObject.SetActive(false);
		GamePlayCanvas.gameObject.SetActive(true);
		FreeCoinCanvas.SetActive(false);
		PurchaseCoinCanvas.SetActive(false);
		PausePanel.SetActive(false);
		NoCoinPanel.SetActive(false);
		// The flame objects are looked up only while the reference is still null and hidden right
		// away, so BoosterClick can switch them on later.
		if(BoostParticle1 == null)
		{
			BoostParticle1 = GameObject.Find("BoostFlames1");
			BoostParticle2 = GameObject.Find("BoostFlames2");
			BoostParticle1.SetActive(false);
			BoostParticle2.SetActive(false);
		}
	}
	/// <summary>
	/// Same canvas and state switch as PlayClick, without the analytics view or the flame lookup.
	/// </summary>
	void LoadingEnable()
	{
		if( Instance.currentGameState == Manager.GameStates.MainMenu && !Instance.inShop)
		{
			
			MainMenuCanvas.SetActive(false);
			Singleton<SoundManager>.Instance.PlaySwipeUpDown();
			Instance.currentGameState = Manager.GameStates.InGame;
		}
		gameOverCanvas.gameObject.SetActive(false);
		GamePlayCanvas.gameObject.SetActive(true);
		FreeCoinCanvas.SetActive(false);
		PurchaseCoinCanvas.SetActive(false);
		PausePanel.SetActive(false);
		NoCoinPanel.SetActive(false);
	}
	//////////////////////////////////////////////////freecoins script////////////////////////////////////////////
	public void FreeCoin_BtnClick()
	{
		Singleton<SoundManager>.Instance.PlayButtonPress();
		totalcoin_txt.text =  PlayerPrefs.GetInt("totalcoin").ToString();
		totalcoinFreecoins_txt.text =  PlayerPrefs.GetInt("totalcoin").ToString();
		FreeCoinCanvas.SetActive(true);
		// A stored "fbonetime" of 1 disables the like button; any other value enables it.
		if(PlayerPrefs.GetInt("fbonetime") == 1)
		{
			MyGameCenter.instance.fblikeBtn.interactable = false;
		}
		else
		{
			MyGameCenter.instance.fblikeBtn.interactable = true;
		}
	}
	
	public void FreeCoin_Back()
	{
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendView("Free Coin Button Hit");
		Singleton<SoundManager>.Instance.PlayButtonPress();
		totalcoin_txt.text =  PlayerPrefs.GetInt("totalcoin").ToString();
		totalcoinFreecoins_txt.text =  PlayerPrefs.GetInt("totalcoin").ToString();
		FreeCoinCanvas.SetActive(false);
	}
	///////////////////////////////////////////////coin purchase scene//////////////////////////////////
	public void PurchaseCoin_Btn()
	{
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendView("Coin Shop Button Hit");
		Singleton<SoundManager>.Instance.PlayButtonPress();
		PurchaseCoinCanvas.SetActive(true);
		totalcoin_txt.text =  PlayerPrefs.GetInt("totalcoin").ToString();
		totalcoinFreecoins_txt.text =  PlayerPrefs.GetInt("totalcoin").ToString();
	}
	
	public void PurchaseCoin_Back()
	{
		Singleton<SoundManager>.Instance.PlayButtonPress();
		totalcoin_txt.text =  PlayerPrefs.GetInt("totalcoin").ToString();
		totalcoinFreecoins_txt.text =  PlayerPrefs.GetInt("totalcoin").ToString();
		PurchaseCoinCanvas.SetActive(false);
	}
	///////////////////////////////////////BackButtonScript//////////////////////////////////////////
	public void Pause_BackDialog()
	{
		Singleton<SoundManager>.Instance.StopBgMusic();
		currentGameState = GameStates.pause;
		// With timeScale 0, Time.deltaTime and WaitForSeconds stop, so the fog fade and booster
		// drain halt; the pause state keeps Update from scoring.
		Time.timeScale = 0f;
		
	}
	public void Continue_BackDialog()
	{
		Singleton<SoundManager>.Instance.StartMusic();
		Time.timeScale = 1f;
		currentGameState = GameStates.InGame;
	}
	
	////////////////////////////////////PauseGameplay//////////////////////////////////////////////
	public void Pause_Click()
	{
		Singleton<SoundManager>.Instance.PlayButtonPress();
		PausePanel.SetActive(true);
		currentGameState = GameStates.pause;
		Time.timeScale = 0f;
		
	}
	
	public void Continue_Btn()
	{
		Singleton<SoundManager>.Instance.PlayButtonPress();
		Time.timeScale = 1f;
		currentGameState = GameStates.InGame;
		PausePanel.SetActive(false);
	}
	/// <summary>
	/// Resets the same run fields as RestartGame, and also clears PlayerControl's coin count and
	/// hides "RedLine" if it is active.
	/// </summary>
	public void Restart_Btn()
	{
		Singleton<SoundManager>.Instance.PlayButtonPress();
		Time.timeScale = 1f;
		currentGameState = GameStates.InGame;
		PausePanel.SetActive(false);
		score = 0;
		scoreForBooster = 0;
		BoosterBtn.gameObject.SetActive(false);
		IsBooster = false;
		cameraFollow.isCoroutineRunning = false;
		ScoreText.text = "0" ;
		totalTimeElapsed = 0;
		coincount_text.text = "0";
		PlayerControl.instance.CoinCount = 0;
		GameObject allObstaclesParent = GameObject.Find("AllObstacles");
		foreach (Transform child in allObstaclesParent.transform)
		{
			Destroy(child.gameObject);
		}
		PlayerControl.instance.RestartGameOver();
			GameObject redLine = GameObject.Find("RedLine");
			if (redLine) 
			{
				redLine.SetActive(false);
			}
	}
	
	public void Home_Btn()
	{
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendView("Home Button Hit");
		Singleton<SoundManager>.Instance.StartMusic();
		Singleton<SoundManager>.Instance.PlayButtonPress();
		totalcoin_txt.text =  PlayerPrefs.GetInt("totalcoin").ToString();
		currentGameState = Manager.GameStates.MainMenu;
		GameObject allObstaclesParent = GameObject.Find("AllObstacles");
		foreach (Transform child in allObstaclesParent.transform)
		{
			Destroy(child.gameObject);
		}
		GameObject player = GameObject.Find("Car");
		Destroy(player.gameObject);
		GameObject truck = GameObject.Find("ObstacleTruckController");
		truck.GetComponent<ObstacleTruck>().ResetTruck();
		// Invoke uses scaled time; setting timeScale back to 1 below lets the 0.2 s delay run out
		// even when called from pause. By then the destroyed "Car" is gone before RestartGame
		// spawns a new one.
		Invoke("RestartGame",0.2f);
		currentGameState = Manager.GameStates.MainMenu;
		Time.timeScale = 1f;
		
		PlayerControl.instance.ShowGameOverHomeClick();
		score = 0;
		ScoreText.text = "0";
		scoreForBooster = 0;
		BoosterBtn.gameObject.SetActive(false);
		IsBooster = false;
		cameraFollow.isCoroutineRunning = false;
		totalTimeElapsed = 0;
		coincount_text.text = "0";
		PlayerControl.instance.CoinCount = 0;
		gameOverCanvas.gameObject.SetActive(false);
		GamePlayCanvas.gameObject.SetActive(false);
		FreeCoinCanvas.SetActive(false);
		PurchaseCoinCanvas.SetActive(false);
		PausePanel.SetActive(false);
		MainMenuCanvas.SetActive(true);
	}

	//NocoinPurchaseFunction
	public void NocoinPurchase_Click()
	{
		// Closes the no-coin panel and every other canvas, including the main menu, leaving only
		// the coin purchase canvas shown.
		Singleton<SoundManager>.Instance.PlayButtonPress();
		NoCoinPanel.SetActive(false);
		gameOverCanvas.gameObject.SetActive(false);
        GamePlayCanvas.gameObject.SetActive(false);
		FreeCoinCanvas.SetActive(false);
		PurchaseCoinCanvas.SetActive(true);
		PausePanel.SetActive(false);
		MainMenuCanvas.SetActive(false);
		
	}
	public void NocoinPurchase_Close()
	{
		Singleton<SoundManager>.Instance.PlayButtonPress();
		NoCoinPanel.SetActive(false);
		
	}
}
