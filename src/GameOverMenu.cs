/*
 * Copies the shared Manager's score and high score into its two texts on each UpdateScore call.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameOverMenu : MonoBehaviour
{
	public Text scoreText;
	public Text bestText;

	public void UpdateScore()
	{
		scoreText.text = Singleton<Manager>.Instance.score.ToString();
		bestText.text = Singleton<Manager>.Instance.highScore.ToString();
	}
}
