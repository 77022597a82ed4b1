using UnityEngine;
using System.Collections;
public class CameraFollow : MonoBehaviour
{
	public enum CameraStates
	{
		follow,
		startSendFar,
	}

	[HideInInspector]
	public CameraStates currentState;
	[HideInInspector]
	public bool isCoroutineRunning;
	//how far back the camera goes during a boost
	public Vector3 sendFarOffset = new Vector3(0f, 2f, -6f);

	void Update()
	{
		// The booster asks for startSendFar. One send-far runs at a time; restart and home clear
		// isCoroutineRunning so the next boost is taken again.
		if(currentState == CameraStates.startSendFar && !isCoroutineRunning)
		{
			currentState = CameraStates.follow;
			StartCoroutine("SendFar");
		}
	}

	IEnumerator SendFar()
	{
		isCoroutineRunning = true;
		Manager manager = Singleton<Manager>.Instance;
		Vector3 restPosition = transform.position;
		transform.position = restPosition + sendFarOffset;
		// The booster button hides when its bar has drained, or on restart and home.
		while(manager.BoosterBtn.gameObject.activeSelf)
		{
			yield return null;
		}
		manager.IsBooster = false;
		manager.obstacleSpeed = manager.defaultSpeed;
		manager.BoostParticle1.SetActive(false);
		manager.BoostParticle2.SetActive(false);
		transform.position = restPosition;
		isCoroutineRunning = false;
	}
}
