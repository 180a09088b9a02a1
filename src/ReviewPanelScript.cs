/*
 * Swaps the level-complete screen between its normal buttons and a review prompt.
 * ActiveReviewPanel hides the replay, next, menu and stars objects and shows SendReview, and
 * DeactivatateReviewButtonsFromDialogueBox reverses this. Each of the two rewires the
 * googleReviewMainButton click message to the other, so one button toggles between the states.
 * Objects are found by scene path and cached, because GameObject.Find cannot return them once they
 * are inactive.
 */
using UnityEngine;

public class ReviewPanelScript: MonoBehaviour
{
	
	GameObject BackButton;
	GameObject RetryButton;
	GameObject NextLevelButton;
	GameObject stars;
	GameObject reviewStar1;
	GameObject reviewStar2;
	GameObject reviewStar3;
	GameObject reviewStar4;
	GameObject reviewStar5;
	GameObject SendReviewButton;
	GameObject dialogueBG;
	GameObject toggleReview;
	
	float yOfScore_Box;
	float	yOfGoogleRiviewMainButton;
	
	GameObject level_complete;
    GameObject menu;
    GameObject next;
    GameObject replay;
	GameObject googleReviewMainButton;
	
	
	private void mainReviewButtonToggle(){
		
	}
	
	// Use this for initialization
	void Start () 
	{
		// Cached here because ActiveReviewPanel deactivates these objects, and the restore method
		// must reach them afterwards.
		level_complete = GameObject.Find("GameManager/LevelComplete/level_complete");
        menu = GameObject.Find("GameManager/LevelComplete/menu");
        next = GameObject.Find("GameManager/LevelComplete/next");
        replay = GameObject.Find("GameManager/LevelComplete/replay");
		googleReviewMainButton = GameObject.Find("GameManager/LevelComplete/googleReviewMainButton");
	}
	
	
	void Awake ()
	{
		// Looked up before it is hidden, since Find would no longer return it once inactive; both
		// panel methods reuse this reference.
		SendReviewButton = GameObject.Find("SendReview");
		if(SendReviewButton != null)
		{
			SendReviewButton.SetActive(false);
		}
	}
	
	public void DeactivatateReviewButtons()
	{
		// Only caches the particle object; the panel methods toggle stars only if this ran before
		// them.
		if(GameObject.Find("UIParent/LevelCompletePanel/Stars/LevelCompleteStarFilled2/CFX4 Secret Place Loop 1") != null)
		{
			stars = GameObject.Find("UIParent/LevelCompletePanel/Stars/LevelCompleteStarFilled2/CFX4 Secret Place Loop 1");
		}
		
	}
	
	public void DeactivatateReviewButtonsFromDialogueBox()
	{
		if(SendReviewButton != null)
		{
			SendReviewButton.SetActive(false);
		}
		if(RetryButton != null)
		{
			RetryButton.SetActive(true);
		}
		if(NextLevelButton != null)
		{
			NextLevelButton.SetActive(true);
		}
		if(stars != null)
		{
			stars.SetActive(true);
		}

		if(googleReviewMainButton != null)
		{
			googleReviewMainButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName ="ActiveReviewPanel";
		}

		level_complete.SetActive(true);
        menu.SetActive(true);
        next.SetActive(true);
        replay.SetActive(true);
		googleReviewMainButton.SetActive(true);
		
	}
	public void ActiveReviewPanel()
	{
		SendReviewButton.SetActive(true);
		
		
		// Found while still active; these cached references let the restore method show them
		// again.
		RetryButton = GameObject.Find("ReplayBtn");
		NextLevelButton = GameObject.Find("NextBtn");
		if(RetryButton != null)
		{
			RetryButton.SetActive(false);
		}
		if(NextLevelButton != null)
		{
			NextLevelButton.SetActive(false);
		}
		if(stars != null)
		{
			stars.SetActive(false);
		}
		
		
		if(googleReviewMainButton != null)
		{
			// Points the button at the restore method, so its next click closes the prompt.
			googleReviewMainButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName ="DeactivatateReviewButtonsFromDialogueBox";
		}

		level_complete.SetActive(false);
        menu.SetActive(false);
        next.SetActive(false);
        replay.SetActive(false);
		googleReviewMainButton.SetActive(false);
		
	}
	
	public void reactiveReviewDialogue()
	{
		if(SendReviewButton != null)
		{
			SendReviewButton.SetActive(true);
		}
	}
}
