// Stand-in for the engine's maths types: Vector2, Vector3, Quaternion, Color, Rect and Mathf, doing real maths.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;

		public float y;

		public Vector2(float _x, float _y)
		{
			this.x = _x;
			this.y = _y;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0f, 0f); }
		}

		public override string ToString()
		{
			return "(" + this.x.ToString("F1") + ", " + this.y.ToString("F1") + ")";
		}
	}

	public struct Vector3
	{
		public float x;

		public float y;

		public float z;

		public Vector3(float _x, float _y, float _z)
		{
			this.x = _x;
			this.y = _y;
			this.z = _z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 one
		{
			get { return new Vector3(1f, 1f, 1f); }
		}

		public static Vector3 up
		{
			get { return new Vector3(0f, 1f, 0f); }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z); }
		}

		public static float Distance(Vector3 _a, Vector3 _b)
		{
			return (_a - _b).magnitude;
		}

		public static Vector3 operator +(Vector3 _a, Vector3 _b)
		{
			return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
		}

		public static Vector3 operator -(Vector3 _a, Vector3 _b)
		{
			return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
		}

		public static Vector3 operator -(Vector3 _a)
		{
			return new Vector3(-_a.x, -_a.y, -_a.z);
		}

		public static Vector3 operator *(Vector3 _a, float _d)
		{
			return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
		}

		public static Vector3 operator *(float _d, Vector3 _a)
		{
			return _a * _d;
		}

		public static Vector3 operator /(Vector3 _a, float _d)
		{
			return new Vector3(_a.x / _d, _a.y / _d, _a.z / _d);
		}

		public static bool operator ==(Vector3 _a, Vector3 _b)
		{
			return _a.x == _b.x && _a.y == _b.y && _a.z == _b.z;
		}

		public static bool operator !=(Vector3 _a, Vector3 _b)
		{
			return !(_a == _b);
		}

		public override bool Equals(object _o)
		{
			return _o is Vector3 v && v == this;
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(this.x, this.y, this.z);
		}

		public override string ToString()
		{
			return "(" + this.x.ToString("F1") + ", " + this.y.ToString("F1") + ", " + this.z.ToString("F1") + ")";
		}
	}

	public struct Quaternion
	{
		public float x;

		public float y;

		public float z;

		public float w;

		public Quaternion(float _x, float _y, float _z, float _w)
		{
			this.x = _x;
			this.y = _y;
			this.z = _z;
			this.w = _w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}
	}

	public struct Color
	{
		public float r;

		public float g;

		public float b;

		public float a;

		public Color(float _r, float _g, float _b, float _a = 1f)
		{
			this.r = _r;
			this.g = _g;
			this.b = _b;
			this.a = _a;
		}

		public static Color white
		{
			get { return new Color(1f, 1f, 1f, 1f); }
		}

		public static Color red
		{
			get { return new Color(1f, 0f, 0f, 1f); }
		}

		public static Color yellow
		{
			get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); }
		}

		public override string ToString()
		{
			return "RGBA(" + this.r.ToString("F3") + ", " + this.g.ToString("F3") + ", " + this.b.ToString("F3") + ", " + this.a.ToString("F3") + ")";
		}
	}

	public struct Rect
	{
		public float x;

		public float y;

		public float width;

		public float height;

		public Rect(float _x, float _y, float _width, float _height)
		{
			this.x = _x;
			this.y = _y;
			this.width = _width;
			this.height = _height;
		}
	}

	public static class Mathf
	{
		public const float PI = 3.1415927f;

		public static int Max(int _a, int _b)
		{
			return Math.Max(_a, _b);
		}

		public static int Min(int _a, int _b)
		{
			return Math.Min(_a, _b);
		}

		public static float Max(float _a, float _b)
		{
			return Math.Max(_a, _b);
		}

		public static float Min(float _a, float _b)
		{
			return Math.Min(_a, _b);
		}

		public static float Clamp(float _v, float _min, float _max)
		{
			return Math.Clamp(_v, _min, _max);
		}

		public static int Clamp(int _v, int _min, int _max)
		{
			return Math.Clamp(_v, _min, _max);
		}

		public static float Abs(float _v)
		{
			return Math.Abs(_v);
		}

		public static int FloorToInt(float _v)
		{
			return (int)Math.Floor(_v);
		}

		public static int RoundToInt(float _v)
		{
			return (int)Math.Round(_v, MidpointRounding.ToEven);
		}

		public static float Sin(float _v)
		{
			return (float)Math.Sin(_v);
		}

		public static float Cos(float _v)
		{
			return (float)Math.Cos(_v);
		}

		public static float Sqrt(float _v)
		{
			return (float)Math.Sqrt(_v);
		}

		public static float Lerp(float _a, float _b, float _t)
		{
			return _a + (_b - _a) * Mathf.Clamp(_t, 0f, 1f);
		}
	}
}
