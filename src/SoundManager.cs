/*
 * Plays or stops three audio sources, which must be assigned before use. The one instance is
 * reached through Singleton<SoundManager>.Instance.
 */
using UnityEngine;
public class SoundManager : Singleton<SoundManager>
{
	public AudioSource buttonPress;
	public AudioSource swipeUpDown;
	public AudioSource bgMusic;

	public void PlayButtonPress()
	{
		buttonPress.Play();
	}

	public void PlaySwipeUpDown()
	{
		swipeUpDown.Play();
	}

	public void StartMusic()
	{
		bgMusic.Play();
	}

	public void StopBgMusic()
	{
		bgMusic.Stop();
	}
}
