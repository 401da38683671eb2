// Stand-in for Unity's value types and small static helpers (vectors, colours, maths, random, time, input, screen).
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
		public static Vector3 operator *(float k, Vector3 a) { return a * k; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")"; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
	}

	public static class Mathf {
		public static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
	}

	public static class Random {
		static readonly System.Random rnd = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : rnd.Next(min, max); }
		/// <summary>
		/// Never returns max, since NextDouble stays below 1, unlike Unity, whose float Range
		/// includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rnd.NextDouble() * (max - min); }
		public static float value { get { return (float)rnd.NextDouble(); } }
	}

	public static class Time {
		public static float time { get { return EngineHost.time; } }
		public static float deltaTime { get { return EngineHost.frameTime; } }
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		/// <summary>
		/// True on every frame the key is held, unlike Unity, which reports only the frame it goes
		/// down.
		/// </summary>
		public static bool GetKeyDown(KeyCode k) { return EngineHost.heldKey == k; }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 540 by 960 and writable here; Unity reports the real screen size.
		/// </summary>
		public static int width = 540, height = 960;
		public static int sleepTimeout;
	}
}
