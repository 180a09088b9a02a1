using UnityEngine;

/// <summary>
/// Holds a counter and flag but no behaviour of its own; gngToDestroy is public for other scripts.
/// </summary>
public class enemyDestroy : MonoBehaviour {

	int count;
	public bool gngToDestroy;
	
	public void changeName()
	{
		
	
	}
	

	
	// Update is called once per frame
	void Update () 

	
		{
		
		}
}
