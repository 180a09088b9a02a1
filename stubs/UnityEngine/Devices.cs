// Plain stand-in for the Unity engine's camera, input, audio, saved settings, 2D body and clock:
// they keep values for the host to set and read, with no rendering, sound output or physics.
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Component {
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
		// One world unit a screen unit, from the camera's position.
		public Vector3 ScreenToWorldPoint(Vector3 point) => transform.position + point;
	}

	// Set by the host; a button-up lasts one frame.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseUp;
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
	}

	public class AudioSource : Component {
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	// Kept in memory.
	public static class PlayerPrefs {
		internal static Dictionary<string, int> saved = new Dictionary<string, int>();
		public static bool HasKey(string key) => saved.ContainsKey(key);
		public static int GetInt(string key) => saved.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => saved[key] = value;
	}

	public enum ForceMode2D { Force }

	public class Rigidbody2D : Component {
		// The force pushed so far, for a run to read.
		public Vector2 force { get; private set; }
		public void AddForce(Vector2 push, ForceMode2D mode) => force += push;
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}
}
