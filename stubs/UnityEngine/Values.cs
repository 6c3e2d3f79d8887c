// Stand-in for the Unity engine: the value types and small helpers that the scripts call.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float a_fX, float a_fY)
		{
			x = a_fX;
			y = a_fY;
		}

		public static Vector2 operator +(Vector2 a_v2A, Vector2 a_v2B) { return new Vector2(a_v2A.x + a_v2B.x, a_v2A.y + a_v2B.y); }
		public static Vector2 operator -(Vector2 a_v2A, Vector2 a_v2B) { return new Vector2(a_v2A.x - a_v2B.x, a_v2A.y - a_v2B.y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public Vector3(float a_fX, float a_fY, float a_fZ)
		{
			x = a_fX;
			y = a_fY;
			z = a_fZ;
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	// GUI.matrix is only kept as set: the screen is the size that the scripts design for
	public struct Matrix4x4
	{
		/// <summary>
		/// All arguments are ignored and an empty Matrix4x4 is returned, whereas Unity builds the
		/// translate-rotate-scale matrix.
		/// </summary>
		public static Matrix4x4 TRS(Vector3 a_v3Translation, Quaternion a_rotation, Vector3 a_v3Scale)
		{
			return new Matrix4x4();
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float a_fX, float a_fY, float a_fWidth, float a_fHeight)
		{
			x = a_fX;
			y = a_fY;
			width = a_fWidth;
			height = a_fHeight;
		}

		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }

		public Vector2 center
		{
			get { return new Vector2(x + width / 2, y + height / 2); }
			set { x = value.x - width / 2; y = value.y - height / 2; }
		}

		public void Set(float a_fX, float a_fY, float a_fWidth, float a_fHeight)
		{
			this = new Rect(a_fX, a_fY, a_fWidth, a_fHeight);
		}

		public bool Contains(Vector2 a_v2Point)
		{
			return a_v2Point.x >= x && a_v2Point.x < xMax && a_v2Point.y >= y && a_v2Point.y < yMax;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }

		public Color(float a_fRed, float a_fGreen, float a_fBlue, float a_fAlpha = 1)
		{
			r = a_fRed;
			g = a_fGreen;
			b = a_fBlue;
			a = a_fAlpha;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Pow(float a_fValue, float a_fPower) { return (float)Math.Pow(a_fValue, a_fPower); }
		public static float Tan(float a_fRadians) { return (float)Math.Tan(a_fRadians); }
	}

	public static class Random
	{
		private static readonly System.Random s_random = new System.Random();

		public static float Range(float a_fMin, float a_fMax)
		{
			return a_fMin + (float)s_random.NextDouble() * (a_fMax - a_fMin);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1920 by 1280, unlike Unity, which reports the actual window
		/// size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1280; } }
	}

	public static class Debug
	{
		public static void Log(object a_message)
		{
			Console.Error.WriteLine(a_message);
		}
	}

	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}
}
