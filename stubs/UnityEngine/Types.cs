// Stand-in for the Unity engine's value types and small static classes (Vector2, Vector3, Quaternion,
// Color, Rect, Screen, Debug, LayerMask), with the members and operators the project uses.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y); }
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 Normalize(Vector3 v)
		{
			float length = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
			return length > 1e-5f ? v * (1 / length) : zero;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		/// <summary>
		/// Equal only when every component matches exactly, whereas Unity's == also treats vectors
		/// that differ by a very small distance as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object other)
		{
			return other is Vector3 v && this == v;
		}

		public override int GetHashCode()
		{
			return (x, y, z).GetHashCode();
		}

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
		}
	}

	/// <summary>
	/// Keeps the rotation as its Euler angles, each in 0 to 360 degrees.
	/// </summary>
	public struct Quaternion
	{
		Vector3 angles;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler(float x, float y, float z)
		{
			return Euler(new Vector3(x, y, z));
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return new Quaternion { angles = new Vector3((euler.x % 360 + 360) % 360, (euler.y % 360 + 360) % 360, (euler.z % 360 + 360) % 360) };
		}

		public Vector3 eulerAngles
		{
			get { return angles; }
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString()
		{
			return "(x:" + x.ToString("F2") + ", y:" + y.ToString("F2") + ", width:" + width.ToString("F2") + ", height:" + height.ToString("F2") + ")";
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280, whereas Unity reports the size of the actual screen or window.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static bool autorotateToLandscapeLeft;
		public static bool autorotateToLandscapeRight;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class LayerMask
	{
		/// <summary>
		/// The project's one named layer is "touch"; other names are unknown (-1).
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			return layerName == "touch" ? 8 : -1;
		}
	}
}
