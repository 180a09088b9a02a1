/*
 * Keeps the last awoken GameManager in a static field, and shows the complete or fail panel with
 * its sound and SoundManager's WaitForPlayMainMenuSound coroutine.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public static GameManager instance;
	public GameObject levelComplete, levelFail;
	
	void Awake()
	{
		instance=this;
	}
	
	public void displayLevelComplete()
	{
		levelComplete.SetActive(true);
		SoundManager.instance.playCompleteSound();
		SoundManager.instance.StartCoroutine("WaitForPlayMainMenuSound");
	}
	
	public void displayLevelFail()
	{
		levelFail.SetActive(true);
		SoundManager.instance.playLevelFailBGSound();
		SoundManager.instance.StartCoroutine("WaitForPlayMainMenuSound");
	}
}
