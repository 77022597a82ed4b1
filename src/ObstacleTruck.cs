/*
 * While the Manager's state is InGame, each frame moves the object by obstacleSpeed scaled by
 * deltaTime. ResetTruck puts it back where Awake found it.
 */
using UnityEngine;
public class ObstacleTruck : MonoBehaviour
{
	Vector3 startPosition;

	void Awake()
	{
		startPosition = transform.position;
	}

	void Update()
	{
		//moves with the obstacles during a run
		if(Singleton<Manager>.Instance.currentGameState == Manager.GameStates.InGame)
		{
			transform.position += Singleton<Manager>.Instance.obstacleSpeed * Time.deltaTime;
		}
	}

	public void ResetTruck()
	{
		transform.position = startPosition;
	}
}
