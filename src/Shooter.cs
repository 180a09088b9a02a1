/*
 * Aims a launcher at the pointer, fills a power bar from the pointer's distance, and fires a bomb
 * prefab when the mouse button is released. Each frame Update checks win and loss from the child
 * counts of the enemies and civilians containers. Once either is reached, it stops aiming and, two
 * seconds later, asks GameManager to show the complete or fail screen. Shots spend
 * ScoreManager.instance.totalBombs, so ScoreManager must be enabled before firing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Shooter : MonoBehaviour {
	public static Shooter instance;
	public tk2dClippedSprite pbSprite;
	public GameObject bombPrefeb;
	public Transform bombPosObj;
	public GameObject enemies,civilians,particleEffect;
	public int totalCivilians;
	RaycastHit hit;
	
	Vector3 startPosition;
	Vector3 endPosition;
	Vector3 bombPos;
	public GameObject bomb;
	public bool isComplete;
	bool isFail, isGameOver;
	public int totalEnemies;
	bool setTutOnlyOnce = true;
	GameObject tutorial2;
	public GameObject GUITouch;
	LevelSelection levelNumber;
	void Start()
	{
	
		tutorial2 = GameObject.Find("tutorial2");
		if (tutorial2 != null) {
			tutorial2.SetActive(false);
		}
		
		if(particleEffect!=null)
		particleEffect.SetActive(false);
		
		if(GameObject.Find("Level1(Clone)/Shooter/Player") != null )
		{
			GameObject.Find("Shooter/Player/Shooter").transform.localRotation = Quaternion.Euler(0,-90,-100);
		}else if(GameObject.Find("Level2(Clone)/Shooter/Player") != null)
		{
			GameObject.Find("Shooter/Player").transform.localRotation = Quaternion.Euler(3,90,0);
		}else
		{
			GameObject.Find("Shooter/Player").transform.localRotation = Quaternion.Euler(3,90,0);
		}
	}
	
	void OnEnable() {
		instance = this;
		isFail=false;
		isGameOver=false;
		isComplete=false;
		// The counts taken at enable are the baseline: losing any civilian child fails the level.
		totalEnemies=enemies.transform.childCount;
		totalCivilians=civilians.transform.childCount;
		startPosition = pbSprite.transform.position;
		
		bomb=null;
		GUITouch = GameObject.FindWithTag("GUITouch");
		transform.GetChild(0).gameObject.SetActive(true);
		
	}

    void Update() {
		if(bomb!=null){
			
		}
		
		// isGameOver makes the result coroutine start only once, and the early return below then
		// stops aiming and shooting.
		if (isComplete || isFail) {
			if(!isGameOver){
				isGameOver=true;
				StartCoroutine("displayCompleteScene");	
			}
		}
		if(isComplete || isFail){
			return;
		}
		checkForLevelComplete();
		transform.GetChild(0).gameObject.SetActive(true);
		Vector3 aimPos=Camera.main.ScreenToWorldPoint(Input.mousePosition);
		aimPos.z= transform.position.z;
		// The launcher follows the pointer only at or above y -3.1 and right of x -7.1.
		if(aimPos.y>=-3.1f && aimPos.x>=-7.1f)
			transform.LookAt(aimPos);
		// Instantiate names copies with a (Clone) suffix, so a new shot waits until the previous
		// bomb object is gone.
		if(GameObject.Find("bomb(Clone)") == null)
			DetectTouch();
	}
	
	public void RestartLevel()
	{
		if(bomb!=null)
		Destroy(bomb);
		
	}
	IEnumerator displayCompleteScene(){
		yield return new WaitForSeconds(2);
		if(isFail ){
			GameManager.instance.displayLevelFail();
		}
		if(isComplete){
			GameManager.instance.displayLevelComplete();
		}
	}
	void checkForLevelComplete(){
		// The order sets priority: a lost civilian fails the level even with no enemies left, and
		// running out of bombs fails only after the last bomb is gone.
		if(civilians.transform.childCount != totalCivilians)
		{
			isFail=true;
			
		}
		else if(totalEnemies == 0 && civilians.transform.childCount == totalCivilians)
		{
			
			isComplete=true;
			
			
		}
		else if(ScoreManager.instance.totalBombs==0 && GameObject.Find("bomb(Clone)") == null)
		{	
	
			isFail=true;
			
		}	
			
	}
    void changeTut()
    {
        if (tutorial2 != null)
        {
            tutorial2.SetActive(true);
        }

        if(particleEffect!=null)
        particleEffect.SetActive(true);

        setTutOnlyOnce = false;
    }
    void changeTut2()
    {
        if (GameObject.Find("tutorial") != null)
        {
            GameObject.Find("tutorial").SetActive(false);
        }
    }
    void DetectTouch()
    {
        // changeTut clears the flag, so the tutorial swap and the delayed hiding of tutorial
        // happen on the first aiming frame only.
        if(setTutOnlyOnce){
            Invoke("changeTut2", 2.0f);
		    changeTut();
        }
		
		Vector3 touchPosition = GetTouchPosition();
		float dist = Vector3.Distance(pbSprite.transform.parent.parent.position,Camera.main.ScreenToWorldPoint(touchPosition));
		
		// A distance of 9 or less gives an empty bar; 12 gives (3*2)/7, about 0.86; 12.5 or more
		// fills it.
		float scaleMultiplier=(dist-9.0f)*2.0f;
		
		if(scaleMultiplier>0)
			scaleMultiplier/=7.0f;
		else if(scaleMultiplier<0)
			scaleMultiplier=0;
		
		if(scaleMultiplier>1f)
			scaleMultiplier=1;
		pbSprite.ClipRect=new Rect(0f, 0f,1f, scaleMultiplier);
			if(Input.GetMouseButtonUp(0))
			{
				// The release point in world space: the touch's, or the mouse's without a touch.
				endPosition = new Vector2(Camera.main.ScreenToWorldPoint(touchPosition).x,Camera.main.ScreenToWorldPoint(touchPosition).y);
				shootBomb();
			}	
	}
	
	public Vector3 GetTouchPosition () {
		Vector3 touchPosition=Input.mousePosition;
		if(Input.touchCount>0){
			touchPosition= Input.GetTouch(0).position;
		}
        return touchPosition;
	}
	
	
	
	
	public void shootBomb()
	{
		if(tutorial2!=null)
			tutorial2.SetActive(false);
		
		if(particleEffect!=null)
		particleEffect.SetActive(false);
		
		SoundManager.instance.playShootBombSound();
		ScoreManager.instance.totalBombs--;
		ScoreManager.instance.DisplayScore();
		
		Vector2 start = new Vector2(startPosition.x,startPosition.y);
		Vector2 end = new Vector2(endPosition.x,endPosition.y);
		
		// Half the drag distance, capped at 5: a distance of 6 gives 3, and 14 gives 5.
		float  force = (Vector2.Distance(start,end))/2;
		if(force>5.0f)
			force=5.0f;
		
		Vector3 aimPos=Camera.main.ScreenToWorldPoint(Input.mousePosition);
		aimPos.z= transform.position.z;
		Vector2 direction;
		// Outside the aiming zone, the direction is offset by (3,7) before normalising.
		if(aimPos.y>=-3.1f && aimPos.x>=-7.1f)
 			direction = end - start;
		else
			direction = end - start + new Vector2(3,7);
		
		bombPos=bombPosObj.position;
		bomb=Instantiate(bombPrefeb,bombPos,Quaternion.identity);
        // Normalising keeps only the angle, so the push strength comes from force times 25.
        bomb.GetComponent<Rigidbody2D>().AddForce(direction.normalized * force * 25f, ForceMode2D.Force);
	}
}
