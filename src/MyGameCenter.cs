/*
 * Each Awake stores that instance in a static field; it also holds two buttons.
 */
using UnityEngine;
using UnityEngine.UI;
public class MyGameCenter : MonoBehaviour
{
	public static MyGameCenter instance;
	public Button RateUsBtn;
	public Button fblikeBtn;

	void Awake()
	{
		instance = this;
	}
}
