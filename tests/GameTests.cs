using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the example's scene frame by frame, with no saved values.
public class GameTests
{
	Manager m;

	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		m = Start();
	}

	static Manager Start()
	{
		// Without Clear, GameObject.Find would return the previous scene's object first. Killed
		// objects compare equal to null, so the Singleton caches look again and find the new
		// scene's ones.
		Engine.Clear();
		return Example.Build();
	}

	static void Run(int frames)
	{
		for(int i = 0; i < frames; i++)
			Engine.Frame(1f / 60f);
	}

	bool Booster => m.BoosterBtn.gameObject.activeSelf;
	static Vector3 CameraAt => Camera.main.transform.position;

	[Fact]
	public void StartShowsTheSavedGameAndOpensTheMainMenu()
	{
		// These values are saved after the constructor has built the scene, so Start is called
		// again to rebuild a scene that reads them.
		PlayerPrefs.SetInt("totalcoin", 7);
		PlayerPrefs.SetInt("highScore", 5);
		PlayerPrefs.SetInt("currentCar", 1);
		m = Start();
		Assert.Equal("7", m.totalcoin_txt.text);
		Assert.Equal(5, m.highScore);
		Assert.Equal(1, m.currentCar);
		Assert.True(GameObject.Find("Car"));
		Assert.Equal("MainMenuCanvas", Example.Open(m));
		Assert.Equal(Manager.GameStates.MainMenu, m.currentGameState);
	}

	[Fact]
	public void PlayStartsARunOnlyFromTheMainMenu()
	{
		m.PlayClick();
		Assert.Equal(Manager.GameStates.InGame, m.currentGameState);
		Assert.Equal("GamePlayCanvas", Example.Open(m));
		Assert.True(m.BoostParticle1.transform.parent.gameObject == GameObject.Find("Car"));
		Assert.False(m.BoostParticle1.activeSelf || m.BoostParticle2.activeSelf);
		m.Pause_Click();
		m.PlayClick();
		Assert.Equal(Manager.GameStates.pause, m.currentGameState);
		Assert.Equal("GamePlayCanvas", Example.Open(m));
	}

	[Theory]
	[InlineData("default", false, 20)]
	[InlineData("fast", false, 10)]
	[InlineData("slow", false, 30)]
	[InlineData("fast", true, 30)]
	public void OnePointComesPerFramesOfTheSpeed(string speed, bool boost, int frames)
	{
		m.PlayClick();
		m.obstacleSpeed = speed == "fast" ? m.fastSpeed : speed == "slow" ? m.slowSpeed : m.defaultSpeed;
		m.IsBooster = boost;
		// Six points are expected from frames*6+1 frames, that is one point per frames frames: 121
		// at default speed, 61 fast, 181 slow and 181 boosting at fast speed.
		Run(frames * 6 + 1);
		Assert.Equal("6", m.ScoreText.text);
	}

	[Fact]
	public void FogBlendsToEachColourAndCyclesBack()
	{
		// With fogChangeScore set to 2, each 80-frame step (four points at one per 20 frames) must
		// end within 0.01 summed RGB of the listed colour. The fourth step comes back to the first
		// colour.
		m.fogChangeScore = 2;
		m.PlayClick();
		foreach(int i in new[] { 0, 1, 2, 0 })
		{
			Run(80);
			Color fog = RenderSettings.fogColor, want = m.allFogColors[i];
			Assert.True(Math.Abs(fog.r - want.r) + Math.Abs(fog.g - want.g) + Math.Abs(fog.b - want.b) < 0.01f);
		}
	}

	[Fact]
	public void TheBoosterShowsAt150PointsAndEndsWhenItsBarDrains()
	{
		m.PlayClick();
		// 149*20+1 = 2981 frames reach 149 points and the button stays hidden; 20 more frames make
		// 150 and it shows.
		Run(149 * 20 + 1);
		Assert.False(Booster);
		Run(20);
		Assert.True(Booster);
		Vector3 rest = CameraAt;
		m.BoosterClick();
		Assert.True(m.IsBooster && m.BoostParticle1.activeSelf && m.BoostParticle2.activeSelf);
		Assert.Equal(m.fastSpeedBooster, m.obstacleSpeed);
		Run(60);
		// A second click mid-boost comes before checking that the boost still runs with the bar
		// below 0.3 at 150 frames. By 210 frames everything is back at rest.
		m.BoosterClick();
		Run(90);
		Assert.NotEqual(rest, CameraAt);
		Assert.True(m.IsBooster);
		Assert.True(m.BoostFillImage.fillAmount < 0.3f);
		Run(60);
		Assert.False(Booster);
		Assert.Equal(1f, m.BoostFillImage.fillAmount);
		Assert.False(m.IsBooster || m.BoostParticle1.activeSelf || m.BoostParticle2.activeSelf);
		Assert.Equal(m.defaultSpeed, m.obstacleSpeed);
		Assert.Equal(rest, CameraAt);
	}

	[Fact]
	public void ARestartDuringABoostLeavesTheNextBoostWorking()
	{
		m.PlayClick();
		// 3001 frames are 150 points at one per 20 frames, plus one, the point where the booster
		// appears.
		Run(3001);
		Vector3 rest = CameraAt;
		m.BoosterClick();
		Run(10);
		// Restarting 10 frames into a boost must restore the camera within one frame. The next
		// boost must then move the camera and finish within 210 frames.
		m.Restart_Btn();
		Run(1);
		Assert.Equal(rest, CameraAt);
		Assert.False(m.IsBooster);
		Run(3000);
		Assert.True(Booster);
		m.BoosterClick();
		Run(1);
		Assert.NotEqual(rest, CameraAt);
		Run(210);
		Assert.Equal(rest, CameraAt);
		Assert.False(m.IsBooster);
	}

	[Fact]
	public void PauseStopsTheRunAndContinueResumesIt()
	{
		m.PlayClick();
		// 21 frames give one point. The 60 paused frames add none, and 20 more after Continue make
		// two.
		Run(21);
		m.Pause_Click();
		Run(60);
		Assert.Equal(Manager.GameStates.pause, m.currentGameState);
		Assert.Equal("GamePlayCanvas,PausePanel", Example.Open(m));
		Assert.Equal("1", m.ScoreText.text);
		m.Continue_Btn();
		Run(20);
		Assert.Equal(Manager.GameStates.InGame, m.currentGameState);
		Assert.Equal("GamePlayCanvas", Example.Open(m));
		Assert.Equal("2", m.ScoreText.text);
	}

	[Fact]
	public void TheBackDialogStopsMusicAndTime()
	{
		AudioSource music = Singleton<SoundManager>.Instance.bgMusic;
		m.PlayClick();
		m.Pause_BackDialog();
		Assert.False(music.isPlaying);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(Manager.GameStates.pause, m.currentGameState);
		m.Continue_BackDialog();
		Assert.True(music.isPlaying);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(Manager.GameStates.InGame, m.currentGameState);
	}

	[Fact]
	public void RestartClearsTheRun()
	{
		m.PlayClick();
		Run(50);
		Example.Touch(true);
		m.Pause_Click();
		m.Restart_Btn();
		// Restart is pressed from the pause panel. One frame later the run and coin count are
		// reset, AllObstacles has no children and RedLine can no longer be found.
		Run(1);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(Manager.GameStates.InGame, m.currentGameState);
		Assert.Equal("GamePlayCanvas", Example.Open(m));
		Assert.Equal("0", m.ScoreText.text);
		Assert.Equal("0", m.coincount_text.text);
		Assert.Equal(0, PlayerControl.instance.CoinCount);
		Assert.Empty(GameObject.Find("AllObstacles").transform);
		Assert.Null(GameObject.Find("RedLine"));
		Assert.Equal(m.defaultSpeed, m.obstacleSpeed);
	}

	[Fact]
	public void ACoinCountsForTheRunAndTheTotal()
	{
		PlayerPrefs.SetInt("totalcoin", 5);
		m.PlayClick();
		Example.Touch(true);
		// The coin is destroyed only at the frame's end, so one frame runs before checking that it
		// is gone.
		Run(1);
		Assert.Equal(1, PlayerControl.instance.CoinCount);
		Assert.Equal(6, PlayerPrefs.GetInt("totalcoin"));
		Assert.Equal("1", m.coincount_text.text);
		Assert.Null(GameObject.Find("Coin"));
	}

	[Fact]
	public void ACrashEndsTheRunAndSavesABeatenBest()
	{
		PlayerPrefs.SetInt("highScore", 3);
		m = Start();
		m.PlayClick();
		// 81 frames give four points, beating the saved best of 3, so 4 is saved. The coin shows
		// as one for the run and, from a total of 0, one in all.
		Run(81);
		Example.Touch(true);
		Example.Touch(false);
		GameOverMenu menu = m.gameOverCanvas.GetComponent<GameOverMenu>();
		Assert.Equal(Manager.GameStates.GameOver, m.currentGameState);
		Assert.Equal("gameOverCanvas,GamePlayCanvas", Example.Open(m));
		Assert.Equal(4, PlayerPrefs.GetInt("highScore"));
		Assert.Equal("4", menu.scoreText.text);
		Assert.Equal("4", menu.bestText.text);
		Assert.Equal("1", m.GameoverCurrentCoin_text.text);
		Assert.Equal("1", m.GameOverTotalCoin_txt.text);
		Assert.Equal(m.gameOverSpeed, m.obstacleSpeed);
	}

	[Fact]
	public void RestartAfterACrashStartsANewRunAndKeepsAHigherBest()
	{
		m.PlayClick();
		Run(81);
		Example.Touch(true);
		Example.Touch(false);
		m.Restart_Btn();
		Assert.Equal("GamePlayCanvas", Example.Open(m));
		Assert.Equal(Manager.GameStates.InGame, m.currentGameState);
		Assert.Equal(m.defaultSpeed, m.obstacleSpeed);
		Assert.Equal(0, PlayerControl.instance.CoinCount);
		// The second run reaches only one point in 21 frames, so the best of 4 from the first run
		// stays.
		Run(21);
		Example.Touch(false);
		Assert.Equal(4, PlayerPrefs.GetInt("highScore"));
		Assert.Equal("4", m.gameOverCanvas.GetComponent<GameOverMenu>().bestText.text);
	}

	[Fact]
	public void HomeGoesBackToTheMenuAndSpawnsANewCar()
	{
		GameObject truck = GameObject.Find("ObstacleTruckController");
		Vector3 truckStart = truck.transform.position;
		GameObject car = GameObject.Find("Car");
		m.PlayClick();
		Run(50);
		m.Pause_Click();
		m.Home_Btn();
		// One frame lets the end-of-frame Destroy remove the old car, which then compares equal to
		// null.
		Run(1);
		Assert.True(car == null);
		Assert.Empty(GameObject.Find("AllObstacles").transform);
		Assert.Equal(truckStart, truck.transform.position);
		Assert.Equal(Manager.GameStates.MainMenu, m.currentGameState);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("0", m.ScoreText.text);
		Assert.Equal("MainMenuCanvas", Example.Open(m));
		Assert.True(Singleton<SoundManager>.Instance.bgMusic.isPlaying);
		Run(12);
		Assert.True(m.BoostParticle1.transform.parent.gameObject == GameObject.Find("Car"));
		Assert.False(m.BoostParticle1.activeSelf || m.BoostParticle2.activeSelf);
	}

	[Fact]
	public void RemoveAdsSavesNoadsAndHidesTheBanner()
	{
		GameObject add = GameObject.Find("Add");
		m.RemoveAds();
		Assert.Equal(2, PlayerPrefs.GetInt("Noads"));
		Assert.False(add.GetComponent<GoogleAdMobTab>().bannerShown);
		// With the banner object destroyed, the second RemoveAds passes only if it does not throw.
		UnityEngine.Object.Destroy(add);
		Run(1);
		m.RemoveAds();
	}

	[Fact]
	public void RateUsPaysFiftyCoinsOnceEver()
	{
		PlayerPrefs.SetInt("totalcoin", 10);
		m.RateUs();
		Assert.Equal(60, PlayerPrefs.GetInt("totalcoin"));
		Assert.Equal("60", m.totalcoinFreecoins_txt.text);
		Assert.False(MyGameCenter.instance.RateUsBtn.interactable);
		// The second call pays nothing. After a rebuild the third call still pays nothing because
		// the claim is saved, and the new button starts interactable.
		m.RateUs();
		m = Start();
		m.RateUs();
		Assert.Equal(60, PlayerPrefs.GetInt("totalcoin"));
		Assert.True(MyGameCenter.instance.RateUsBtn.interactable);
	}

	[Fact]
	public void TheFreeCoinScreenShowsTotalsAndTheLikeButton()
	{
		PlayerPrefs.SetInt("totalcoin", 4);
		// The like button follows fbonetime each time the screen opens: 1 disables it and 0
		// enables it.
		PlayerPrefs.SetInt("fbonetime", 1);
		m.FreeCoin_BtnClick();
		Assert.Equal("FreeCoinCanvas,MainMenuCanvas", Example.Open(m));
		Assert.Equal("4", m.totalcoinFreecoins_txt.text);
		Assert.Equal("4", m.totalcoin_txt.text);
		Assert.False(MyGameCenter.instance.fblikeBtn.interactable);
		m.FreeCoin_Back();
		Assert.Equal("MainMenuCanvas", Example.Open(m));
		PlayerPrefs.SetInt("fbonetime", 0);
		m.FreeCoin_BtnClick();
		Assert.True(MyGameCenter.instance.fblikeBtn.interactable);
	}

	[Fact]
	public void TheCoinShopOpensWithTotalsAndCloses()
	{
		PlayerPrefs.SetInt("totalcoin", 9);
		m.PurchaseCoin_Btn();
		Assert.Equal("PurchaseCoinCanvas,MainMenuCanvas", Example.Open(m));
		Assert.Equal("9", m.totalcoin_txt.text);
		Assert.Equal("9", m.totalcoinFreecoins_txt.text);
		m.PurchaseCoin_Back();
		Assert.Equal("MainMenuCanvas", Example.Open(m));
	}

	[Fact]
	public void TheNoCoinPanelLeadsToTheCoinShop()
	{
		m.NoCoinPanel.SetActive(true);
		m.NocoinPurchase_Click();
		Assert.Equal("PurchaseCoinCanvas", Example.Open(m));
		m.NoCoinPanel.SetActive(true);
		m.NocoinPurchase_Close();
		Assert.Equal("PurchaseCoinCanvas", Example.Open(m));
	}
}
