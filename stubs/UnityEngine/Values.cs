// Stand-in for the Unity engine: vectors, rotations, colours, curves and random numbers.
using System;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0, 0);

		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

		public static implicit operator N.Vector3(Vector3 v) { return new N.Vector3(v.x, v.y, v.z); }
		public static implicit operator Vector3(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return N.Vector3.Add(a, b); }
		public static Vector3 operator -(Vector3 a) { return N.Vector3.Negate(a); }
		public static Vector3 operator *(Vector3 a, float d) { return N.Vector3.Multiply(a, d); }
		/// <summary>
		/// Compares exactly, unlike Unity, whose == counts vectors within about 1e-5 of each other
		/// as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return ((N.Vector3)this).GetHashCode(); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return N.Vector3.Lerp(a, b, Math.Clamp(t, 0, 1)); }
	}

	public struct Quaternion {
		N.Quaternion q;
		public static readonly Quaternion identity = new Quaternion { q = N.Quaternion.Identity };

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			return new Quaternion { q = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), angle * MathF.PI / 180) };
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion { q = a.q * b.q }; }
		public static Vector3 operator *(Quaternion r, Vector3 v) { return N.Vector3.Transform(v, r.q); }
		// The same rotation, within float error, whatever the sign.
		public static bool operator ==(Quaternion a, Quaternion b) { return Math.Abs(N.Quaternion.Dot(a.q, b.q)) > 1 - 1e-6f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals(object o) { return o is Quaternion r && this == r; }
		public override int GetHashCode() { return q.GetHashCode(); }

		// Degrees in [0, 360), applied z first, then x, then y.
		public Vector3 eulerAngles {
			get {
				float x = MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
				float y = MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y));
				float z = MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z));
				return new Vector3(Degrees(x), Degrees(y), Degrees(z));
			}
		}

		static float Degrees(float radians) {
			float degrees = radians * 180 / MathF.PI;
			// Only a negative angle is moved up, which keeps the float error of the others.
			return degrees < 0 ? (degrees + 360) % 360 : degrees;
		}
	}

	public static class Mathf {
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Round(float f) { return MathF.Round(f); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float InverseLerp(float a, float b, float value) { return a == b ? 0 : Math.Clamp((value - a) / (b - a), 0, 1); }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Keyframe {
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent) {
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	public class AnimationCurve {
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, 0), new Keyframe(timeEnd, valueEnd, 0, 0));
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, slope), new Keyframe(timeEnd, valueEnd, slope, 0));
		}

		// Hermite between the two keys around time; clamped to the first and last key.
		public float Evaluate(float time) {
			int i = Array.FindIndex(keys, k => k.time > time);
			if (i <= 0) {
				return i == 0 ? keys[0].value : keys[keys.Length - 1].value;
			}
			Keyframe k0 = keys[i - 1], k1 = keys[i];
			float dt = k1.time - k0.time, s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * k0.value + (s3 - 2 * s2 + s) * dt * k0.outTangent +
				(3 * s2 - 2 * s3) * k1.value + (s3 - s2) * dt * k1.inTangent;
		}
	}

	public static class Random {
		static readonly System.Random generator = new System.Random();

		// The upper end is left out.
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}
}
