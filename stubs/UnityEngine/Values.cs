// Plain stand-in for the Unity engine's value types: vectors, rotations kept as Euler angles
// (0..360), rects, rays and touches.
using System;

namespace UnityEngine {
	public record struct Vector2(float x, float y) {
		public float magnitude => MathF.Sqrt(x * x + y * y);
		public Vector2 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
		public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float k) => new Vector2(a.x * k, a.y * k);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public override string ToString() => $"({x:0.##}, {y:0.##})";
	}

	public record struct Vector3(float x, float y, float z) {
		public static Vector3 zero => default;
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	/// <summary>
	/// Unlike Unity's quaternion with four components, this keeps only wrapped Euler angles, and
	/// equality compares those angles.
	/// </summary>
	public record struct Quaternion(Vector3 eulerAngles) {
		public static Quaternion identity => default;
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(new Vector3(Wrap(x), Wrap(y), Wrap(z)));
		static float Wrap(float degrees) => (degrees % 360 + 360) % 360;
	}

	public record struct Rect(float x, float y, float width, float height);
	public struct RaycastHit { }
	public struct Touch { public Vector2 position; }
}
