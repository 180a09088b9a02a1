/*
 * Flips the object 180 degrees about Y on a repeating timer, faces it 180 degrees at local
 * (-5,0,0), and resets it to (-18,2,0).
 */
using UnityEngine;

public class RotateHeli2 : MonoBehaviour {
    public float firstDelay = 7.0f, repeatAfterThis = 5.0f;
	
/// <summary>
/// Started in OnEnable, cancelling first so a re-enable never stacks a second repeating flip.
/// </summary>
public void OnEnable() {
        CancelInvoke("rotateHeli");
        InvokeRepeating("rotateHeli", firstDelay, repeatAfterThis);
    }
    void Update()
    {

        if (transform.localPosition == new Vector3(-5, 0, 0))
            transform.localRotation = Quaternion.Euler(0, 180, 0);
    }

    public void rotateHeli() {
        // Adds 180 to the current yaw, so 180 becomes 360, the same facing as 0; the flips
        // alternate between two headings.
        transform.localRotation = Quaternion.Euler(0, transform.localEulerAngles.y + 180, 0);
    }

    public void resetHeliAnimation() 
    {
        // Cancelled before restarting so only one repeating flip is ever scheduled.
        CancelInvoke("rotateHeli");
        InvokeRepeating("rotateHeli", firstDelay, repeatAfterThis);
        gameObject.GetComponent<TweenPosition>().ResetToBeginning();
        gameObject.GetComponent<TweenPosition>().PlayForward();
        transform.localPosition = new Vector3(-18, 2, 0);
        transform.localRotation = Quaternion.Euler(0, 180, 0);
    }
}
