/*
 * Plays the game's sounds through a static instance, each gated by isSoundOn, which is saved in
 * PlayerPrefs under Sound as 1 or 0. The main menu, game and fail tracks call stopSound first,
 * halting the other background and result tracks, while effect sounds play over them.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {
	public static SoundManager instance;
	
	public AudioSource gameBG;
	public AudioSource bombBlast;
	public AudioSource enemydie;
	public AudioSource shootBomb;
	public AudioSource civillianDie;
	public AudioSource buttonClicked;
	public AudioSource complete;
	public AudioSource fail;
	public AudioSource mainMenuBG;
	
	public bool isSoundOn;
	public bool isRestart;
	void Awake()
	{
		instance=this;
		SetSoundStatus();
		
	}
	
	/// <summary>
	/// Saves the choice at once; turning on starts the main menu track, and turning off stops the
	/// background and result tracks.
	/// </summary>
	public void SetSound(bool isOn)
	{
		if(isOn)
		{
			isSoundOn = true;
			PlayerPrefs.SetInt("Sound", 1);
			playmainMenuBGSound();
		}
		else
		{
			isSoundOn = false;
			PlayerPrefs.SetInt("Sound", 0);
			stopSound();
		}
	}
	
	public void SetSoundStatus()
	{
		// With no saved key, sound defaults to on and that default is stored.
		if (PlayerPrefs.HasKey("Sound"))
		{
			if (PlayerPrefs.GetInt("Sound") == 1)
			{
				isSoundOn = true;


			}
			else
			{
				isSoundOn = false;
			}
		}
		else
		{
			isSoundOn = true;
			PlayerPrefs.SetInt("Sound", 1);
		}

	}
	
	public void stopSound()
	{
		gameBG.Stop();
		mainMenuBG.Stop();
		complete.Stop();
		fail.Stop();
	}
	
	public void playmainMenuBGSound(){
		stopSound();
		if(isSoundOn){
			mainMenuBG.Play();
		}
	}
	public void playGameBGSound()
	{
		stopSound();
		if(isSoundOn){
			gameBG.Play();
		}
	}
	
	public void playShootBombSound()
	{
		if(isSoundOn){
			shootBomb.Play();
		}
	}
	
	public void playBombBlastSound()
	{
		if(isSoundOn){
			bombBlast.Play();
		}
	}
	public void playEnemyBlastSound()
	{
		if(isSoundOn){
			enemydie.Play();
		}
	}
	
	public void playCivillianBlastSound()
	{
		if(isSoundOn){
			civillianDie.Play();
		}
	}
	
	public void playCompleteSound()
	{
		if(isSoundOn){
			complete.Play();
		}
	}
	
	public void playLevelFailBGSound()
	{
		stopSound();
		if(isSoundOn){
			fail.Play();
		}
		
	}
	
	public void playButtonClickedSound()
	{
		if(isSoundOn){
			buttonClicked.Play();
		}
	}
	
	IEnumerator WaitForPlayMainMenuSound()
	{
		// After four seconds the main menu track starts, unless isRestart has been set in the
		// meantime.
		yield return new WaitForSeconds(4);
		if (!isRestart)
		{
			playmainMenuBGSound();
		}
		StopCoroutine("WaitForPlayMainMenuSound");
	}
}
