// Stand-in for the Unity engine, written for this project (not Unity's code):
// vectors, quaternions, colours, Mathf, Random and the small geometry structs.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0f);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0f) {
		}

		public static Vector3 zero {
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 one {
			get { return new Vector3(1f, 1f, 1f); }
		}

		public static Vector3 back {
			get { return new Vector3(0f, 0f, -1f); }
		}

		internal float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		internal static Vector3 Scale(Vector3 a, Vector3 b) {
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static float Distance(Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator *(float d, Vector3 a) {
			return a * d;
		}

		public static bool operator ==(Vector3 a, Vector3 b) {
			return Mathf.Near(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static bool operator !=(Vector3 a, Vector3 b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return o is Vector3 && this == (Vector3)o;
		}

		public override int GetHashCode() {
			return HashCode.Combine(x, y, z);
		}

		public override string ToString() {
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Vector4 {
		public float x, y, z, w;
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity {
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		// Unity's order: rotate about Z, then X, then Y.
		public static Quaternion Euler(float x, float y, float z) {
			const double h = Math.PI / 360.0;
			Quaternion qx = new Quaternion((float)Math.Sin(x * h), 0f, 0f, (float)Math.Cos(x * h));
			Quaternion qy = new Quaternion(0f, (float)Math.Sin(y * h), 0f, (float)Math.Cos(y * h));
			Quaternion qz = new Quaternion(0f, 0f, (float)Math.Sin(z * h), (float)Math.Cos(z * h));
			return qy * qx * qz;
		}

		public static Quaternion Euler(Vector3 euler) {
			return Euler(euler.x, euler.y, euler.z);
		}

		public Vector3 eulerAngles {
			get {
				double m12 = 2.0 * (y * z - w * x), m02 = 2.0 * (x * z + w * y), m22 = 1.0 - 2.0 * (x * x + y * y);
				double m10 = 2.0 * (x * y + w * z), m11 = 1.0 - 2.0 * (x * x + z * z);
				double m20 = 2.0 * (x * z - w * y), m00 = 1.0 - 2.0 * (y * y + z * z);
				double ax = Math.Asin(Math.Max(-1.0, Math.Min(1.0, -m12))), ay, az;
				if (Math.Abs(m12) < 0.999999) {
					ay = Math.Atan2(m02, m22);
					az = Math.Atan2(m10, m11);
				} else {
					ay = Math.Atan2(-m20, m00);
					az = 0.0;
				}
				return new Vector3(Deg(ax), Deg(ay), Deg(az));
			}
			set { this = Euler(value); }
		}

		private static float Deg(double rad) {
			double d = rad * 180.0 / Math.PI % 360.0;
			if (d < 0) {
				d += 360.0;
			}
			if (d > 359.9995) {
				d = 0;
			}
			return (float)d;
		}

		internal static Quaternion Inverse(Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n == 0f) {
				return identity;
			}
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			float tx = 2f * (q.y * v.z - q.z * v.y), ty = 2f * (q.z * v.x - q.x * v.z), tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f) {
		}

		public static Color white {
			get { return new Color(1f, 1f, 1f, 1f); }
		}

		public static Color black {
			get { return new Color(0f, 0f, 0f, 1f); }
		}

		public static Color gray {
			get { return new Color(0.5f, 0.5f, 0.5f, 1f); }
		}

		public static Color grey {
			get { return gray; }
		}

		public static Color cyan {
			get { return new Color(0f, 1f, 1f, 1f); }
		}

		public static Color clear {
			get { return new Color(0f, 0f, 0f, 0f); }
		}

		public static Color red {
			get { return new Color(1f, 0f, 0f, 1f); }
		}

		public static Color green {
			get { return new Color(0f, 1f, 0f, 1f); }
		}

		public static Color operator -(Color a, Color b) {
			return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
		}

		public static bool operator ==(Color a, Color b) {
			return Mathf.Near(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
		}

		public static bool operator !=(Color a, Color b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return o is Color && this == (Color)o;
		}

		public override int GetHashCode() {
			return HashCode.Combine(r, g, b, a);
		}
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c) {
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}

		public static implicit operator Color32(Color c) {
			return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
		}

		private static byte ToByte(float f) {
			return (byte)Math.Round(Mathf.Clamp01(f) * 255f);
		}
	}

	public static class Mathf {
		public static int RoundToInt(float f) {
			return (int)Math.Round(f, MidpointRounding.ToEven);
		}

		public static int FloorToInt(float f) {
			return (int)Math.Floor(f);
		}

		public static int CeilToInt(float f) {
			return (int)Math.Ceiling(f);
		}

		public static float Ceil(float f) {
			return (float)Math.Ceiling(f);
		}

		public static float Clamp(float value, float min, float max) {
			return value < min ? min : (value > max ? max : value);
		}

		public static int Clamp(int value, int min, int max) {
			return value < min ? min : (value > max ? max : value);
		}

		public static float Clamp01(float value) {
			return Clamp(value, 0f, 1f);
		}

		public static float Max(float a, float b) {
			return a > b ? a : b;
		}

		public static int Max(int a, int b) {
			return a > b ? a : b;
		}

		public static float Min(float a, float b) {
			return a < b ? a : b;
		}

		public static int Min(int a, int b) {
			return a < b ? a : b;
		}

		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Clamp01(t);
		}

		public static float Pow(float f, float p) {
			return (float)Math.Pow(f, p);
		}

		public static float Log10(float f) {
			return (float)Math.Log10(f);
		}

		// From one value to the other, slow at both ends (half a cosine wave).
		public static float SmoothStep(float from, float to, float t) {
			// Eases along half a cosine wave, whereas Unity's SmoothStep uses the cubic 3t² − 2t³;
			// both meet the end values with zero slope but differ between them: at t = 0.25 this
			// gives 0.146 of the way, Unity 0.156.
			return Lerp(from, to, (1f - (float)Math.Cos(Clamp01(t) * Math.PI)) / 2f);
		}

		// Turns the angle toward the target the shortest way round, each frame by the share of what is
		// left that the frame's time is of smoothTime; the velocity is that step over the frame's time.
		public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime) {
			float left = (target - current) % 360f;
			if (left > 180f) {
				left -= 360f;
			} else if (left < -180f) {
				left += 360f;
			}
			// The incoming currentVelocity is never read and no maxSpeed overload is offered;
			// Unity's SmoothDampAngle runs a damped spring driven by the velocity it is given.
			// Example: 10 degrees left, smoothTime 0.1 and deltaTime 1/30 move a third of it, 3.33
			// degrees, and set the velocity to 100 per second.
			float dt = Time.deltaTime, step = left * Clamp01(smoothTime > 0f ? dt / smoothTime : 1f);
			currentVelocity = dt > 0f ? step / dt : 0f;
			return current + step;
		}

		// Whether the differences of two values' parts are all about zero.
		internal static bool Near(params float[] d) {
			float sum = 0f;
			foreach (float f in d) {
				sum += f * f;
			}
			return sum < 1e-10f;
		}
	}

	public static class Random {
		/// <summary>
		/// Seeded with 0, here and by Reset, so every run draws the same sequence; Unity seeds its
		/// generator randomly at startup.
		/// </summary>
		private static System.Random rng = new System.Random(0);

		public static void InitState(int seed) {
			rng = new System.Random(seed);
		}

		public static int Range(int min, int max) {
			return max <= min ? min : rng.Next(min, max);
		}

		public static float Range(float min, float max) {
			// NextDouble stays below 1, so max is never returned; Unity's float Range includes
			// max.
			return min + (float)rng.NextDouble() * (max - min);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Bounds {
		private Vector3 c, ext;

		public Bounds(Vector3 center, Vector3 size) {
			c = center;
			ext = size * 0.5f;
		}

		public Vector3 extents {
			get { return ext; }
			set { ext = value; }
		}

		public Vector3 max {
			get { return c + ext; }
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		internal Collider hit;

		public Collider collider {
			get { return hit; }
		}
	}
}
