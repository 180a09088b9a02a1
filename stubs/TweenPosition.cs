// Small replacement for NGUI's TweenPosition: moves localPosition from `from` to `to` over
// `duration` seconds, ending exactly on `to`.
using UnityEngine;

public class TweenPosition : MonoBehaviour {
	public Vector3 from, to;
	public float duration = 1;
	float factor;
	bool playing = true;

	public void ResetToBeginning() {
		factor = 0;
	}

	public void PlayForward() {
		playing = true;
	}

	void Update() {
		if (!playing)
			return;
		factor = System.Math.Min(1, factor + Time.deltaTime / duration);
		transform.localPosition = factor < 1 ? from + (to - from) * factor : to;
		playing = factor < 1;
	}
}
