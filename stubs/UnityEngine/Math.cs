// Stand-in for the Unity engine (UnityEngine): vectors, rotations, colours and Mathf.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static float Distance (Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

		public static implicit operator Vector3 (Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator * (Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);

		public static implicit operator Vector2 (Vector3 v) => new Vector2(v.x, v.y);

		public override string ToString () => "(" + x + ", " + y + ", " + z + ")";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// Unity turns about z, then x, then y.
		public static Quaternion Euler (Vector3 euler)
		{
			double h = Math.PI / 360;
			Quaternion qx = new Quaternion((float)Math.Sin(euler.x * h), 0, 0, (float)Math.Cos(euler.x * h));
			Quaternion qy = new Quaternion(0, (float)Math.Sin(euler.y * h), 0, (float)Math.Cos(euler.y * h));
			Quaternion qz = new Quaternion(0, 0, (float)Math.Sin(euler.z * h), (float)Math.Cos(euler.z * h));
			return qy * qx * qz;
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color black => new Color(0, 0, 0, 1);
		public static Color white => new Color(1, 1, 1, 1);
		public static Color cyan => new Color(0, 1, 1, 1);

		public override string ToString () => "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
	}

	public static class Mathf
	{
		public static float Sqrt (float f) => (float)Math.Sqrt(f);
	}

	public enum Space { World, Self }
}
