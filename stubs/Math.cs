// Stand-in for Unity's math types (Vector2, Vector3, Quaternion, Mathf), with the members that the
// game's scripts and the engine stand-in use. Rotations follow the engine's order: Euler(x, y, z)
// turns about z, then x, then y. Own code.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		// The angle in degrees from one direction to the other, counter-clockwise positive.
		public static float SignedAngle(Vector2 from, Vector2 to) =>
			Mathf.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) * Mathf.Rad2Deg;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 back => new Vector3(0, 0, -1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		/// <summary>
		/// Only an exact zero vector stays as it is; Unity returns zero for any vector whose
		/// magnitude is below a small epsilon.
		/// </summary>
		public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";

		internal static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			var axis = new Vector3(q.x, q.y, q.z);
			var t = Cross(axis, v) * 2;
			return v + t * q.w + Cross(axis, t);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.Rotate(q, v);

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion About(float degrees, float ax, float ay, float az)
			{
				float half = degrees * Mathf.Deg2Rad / 2, s = MathF.Sin(half);
				return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
			}
			return About(y, 0, 1, 0) * About(x, 1, 0, 0) * About(z, 0, 0, 1);
		}

		// Angles in degrees, each from 0 to 360, that Euler turns back into this rotation.
		public Vector3 eulerAngles
		{
			get
			{
				float m02 = 2 * (x * z + w * y), m12 = 2 * (y * z - w * x), m22 = 1 - 2 * (x * x + y * y);
				float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				float Degrees(float radians) => (radians * Mathf.Rad2Deg + 360) % 360;
				return new Vector3(Degrees(MathF.Asin(Math.Clamp(-m12, -1, 1))), Degrees(MathF.Atan2(m02, m22)), Degrees(MathF.Atan2(m10, m11)));
			}
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
		public static int RoundToInt(float f) => (int)MathF.Round(f);
		/// <summary>
		/// Math.Clamp throws ArgumentException when min is greater than max, whereas Unity's
		/// Mathf.Clamp returns a value without throwing.
		/// </summary>
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Asin(float f) => MathF.Asin(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);

		public static float MoveTowards(float current, float target, float maxDelta) =>
			Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
	}
}
