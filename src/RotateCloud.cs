using UnityEngine;

/// <summary>
/// Flips the object 180 degrees about Y every repeatAfterThis seconds after firstDelay; the invoked
/// method is named by string, so renaming it silently stops the flip.
/// </summary>
public class RotateCloud : MonoBehaviour {
    public float firstDelay = 5.0f, repeatAfterThis = 5.0f;
	// Use this for initialization
	public void Start () {
        InvokeRepeating("rotateCloud", firstDelay, repeatAfterThis);
	}
	
	
	public void rotateCloud() {
        transform.localRotation = Quaternion.Euler(0, transform.localEulerAngles.y + 180, 0);
    }
}
