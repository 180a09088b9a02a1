/*
 * Holds the chosen level number and the last awoken instance.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour {
	public static LevelSelection instance;
	public int selectedLevel;
	
	void Awake()
	{
		instance=this;
	}
}
