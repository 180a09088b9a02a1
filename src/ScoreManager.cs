/*
 * Holds bombs and score in a singleton, resetting to 5 bombs and 0 score on each enable and
 * writing them, with the selected level, to text meshes.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {
	public static ScoreManager instance;
	public tk2dTextMesh txtBomb;
	public tk2dTextMesh txtScore;
	public tk2dTextMesh txtLevel;
	public int score,totalBombs;
	void OnEnable()
	{
		instance=this;
		totalBombs=5;
		score=0;
		DisplayScore();
		
		
	}
	public void DisplayScore(){
		txtBomb.text=""+totalBombs;
		txtLevel.text = "" + LevelSelection.instance.selectedLevel;
		txtScore.text=""+score;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
