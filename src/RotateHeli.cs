/*
 * Flips the object 180 degrees about Y every repeatAfterThis seconds after firstDelay, and turns
 * it to face 0 degrees when it reaches local (5,0,0).
 */
using UnityEngine;

public class RotateHeli : MonoBehaviour {

    public float firstDelay = 7.0f, repeatAfterThis = 5.0f;
    public void Start() {
        InvokeRepeating("rotateHeli", firstDelay, repeatAfterThis);
    }
    void Update()
    {

        if (transform.localPosition == new Vector3(5, 0, 0))
            transform.localRotation = Quaternion.Euler(0, 0, 0);
    }
    public void rotateHeli() {
        transform.localRotation = Quaternion.Euler(0, transform.localEulerAngles.y + 180, 0);
    }

    public void resetHeliAnimation()
    {
        // Cancelled first so a reset never runs two repeating flips; the position tween then
        // replays from its start.
        CancelInvoke("rotateHeli");
        InvokeRepeating("rotateHeli", firstDelay, repeatAfterThis);
        gameObject.GetComponent<TweenPosition>().ResetToBeginning();
        gameObject.GetComponent<TweenPosition>().PlayForward();
        transform.localPosition = new Vector3(18, 2, 0);
        transform.localRotation = Quaternion.Euler(0, 0, 0);
    }
}
