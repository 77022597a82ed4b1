using UnityEngine;
public class PlayerControl : MonoBehaviour
{
	public static PlayerControl instance;
	[HideInInspector]
	public int CoinCount;

	void Awake()
	{
		instance = this;
	}

	//starts the run again after a game over or from the pause panel
	public void RestartGameOver()
	{
		Singleton<Manager>.Instance.obstacleSpeed = Singleton<Manager>.Instance.defaultSpeed;
		Singleton<Manager>.Instance.gameOverCanvas.SetActive(false);
	}

	public void ShowGameOverHomeClick()
	{
		Singleton<Manager>.Instance.obstacleSpeed = Singleton<Manager>.Instance.defaultSpeed;
	}

	void OnTriggerEnter(Collider other)
	{
		Manager manager = Singleton<Manager>.Instance;
		if(other.tag == "Coin")
		{
			CoinCount ++;
			PlayerPrefs.SetInt("totalcoin", PlayerPrefs.GetInt("totalcoin") + 1);
			manager.coincount_text.text = CoinCount.ToString();
			Destroy(other.gameObject);
		}
		// Anything else is a crash, but only during a run.
		else if(manager.currentGameState == Manager.GameStates.InGame)
		{
			manager.currentGameState = Manager.GameStates.GameOver;
			manager.obstacleSpeed = manager.gameOverSpeed;
			manager.ShowGameOver();
		}
	}
}
