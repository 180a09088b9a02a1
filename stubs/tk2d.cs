// Small replacements for the 2D Toolkit classes that the scripts use: a text mesh, a clipped
// sprite and a UI item; they keep what is set on them, with no rendering.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text;
}

public class tk2dClippedSprite : MonoBehaviour {
	public Rect ClipRect;
}

// On a click the UI sends SendMessageOnClickMethodName to its target.
public class tk2dUIItem : MonoBehaviour {
	public string SendMessageOnClickMethodName;
}
