// Stand-in for the engine's maths types: Vector2, Vector3, Quaternion, Color, Ray, Rect and Mathf, doing real maths.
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

		public static float Dot(Vector3 _a, Vector3 _b)
		{
			return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z;
		}

		public static Vector3 Cross(Vector3 _a, Vector3 _b)
		{
			return new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x);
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

		/// <summary>
		/// Compares the components exactly, unlike Unity, whose == also counts two vectors equal
		/// when their difference's squared length is below about 1e-10.
		/// </summary>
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

		/// <summary>The rotation by the angles in degrees: z, then x, then y, as the engine turns.</summary>
		public static Quaternion Euler(Vector3 _euler)
		{
			float rad = (float)(Math.PI / 360.0);
			float cx = (float)Math.Cos(_euler.x * rad), sx = (float)Math.Sin(_euler.x * rad);
			float cy = (float)Math.Cos(_euler.y * rad), sy = (float)Math.Sin(_euler.y * rad);
			float cz = (float)Math.Cos(_euler.z * rad), sz = (float)Math.Sin(_euler.z * rad);
			return new Quaternion(cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz, cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
		}

		public static Vector3 operator *(Quaternion _q, Vector3 _v)
		{
			Vector3 u = new Vector3(_q.x, _q.y, _q.z);
			Vector3 t = Vector3.Cross(u, _v) * 2f;
			return _v + t * _q.w + Vector3.Cross(u, t);
		}

		/// <summary>The angles in degrees (0 to 360) that Euler turns into this rotation.</summary>
		public Vector3 eulerAngles
		{
			get
			{
				Vector3 forward = this * new Vector3(0f, 0f, 1f);
				Vector3 up = this * Vector3.up;
				float x = (float)(Math.Asin(Math.Max(-1f, Math.Min(1f, -forward.y))) * 180.0 / Math.PI);
				float y = (float)(Math.Atan2(forward.x, forward.z) * 180.0 / Math.PI);
				Vector3 right = this * new Vector3(1f, 0f, 0f);
				float z = (float)(Math.Atan2(right.y, up.y) * 180.0 / Math.PI);
				return new Vector3((x + 360f) % 360f, (y + 360f) % 360f, (z + 360f) % 360f);
			}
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

		public static Color black
		{
			get { return new Color(0f, 0f, 0f, 1f); }
		}

		public static Color gray
		{
			get { return new Color(0.5f, 0.5f, 0.5f, 1f); }
		}

		public static Color green
		{
			get { return new Color(0f, 1f, 0f, 1f); }
		}

		public float grayscale
		{
			get { return 0.299f * this.r + 0.587f * this.g + 0.114f * this.b; }
		}

		public static Color Lerp(Color _a, Color _b, float _t)
		{
			_t = Mathf.Clamp(_t, 0f, 1f);
			return new Color(_a.r + (_b.r - _a.r) * _t, _a.g + (_b.g - _a.g) * _t, _a.b + (_b.b - _a.b) * _t, _a.a + (_b.a - _a.a) * _t);
		}

		public static Color operator +(Color _a, Color _b)
		{
			return new Color(_a.r + _b.r, _a.g + _b.g, _a.b + _b.b, _a.a + _b.a);
		}

		public static Color operator /(Color _c, float _f)
		{
			return new Color(_c.r / _f, _c.g / _f, _c.b / _f, _c.a / _f);
		}

		public static Color operator *(Color _c, float _f)
		{
			return new Color(_c.r * _f, _c.g * _f, _c.b * _f, _c.a * _f);
		}

		/// <summary>
		/// Compares the channels exactly, unlike Unity, whose Color == also treats nearly equal
		/// colours as equal.
		/// </summary>
		public static bool operator ==(Color _a, Color _b)
		{
			return _a.r == _b.r && _a.g == _b.g && _a.b == _b.b && _a.a == _b.a;
		}

		public static bool operator !=(Color _a, Color _b)
		{
			return !(_a == _b);
		}

		public override bool Equals(object _o)
		{
			return _o is Color c && c == this;
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(this.r, this.g, this.b, this.a);
		}

		public override string ToString()
		{
			return "RGBA(" + this.r.ToString("F3") + ", " + this.g.ToString("F3") + ", " + this.b.ToString("F3") + ", " + this.a.ToString("F3") + ")";
		}
	}

	/// <summary>An axis-aligned box.</summary>
	public struct Ray
	{
		public Vector3 origin;

		public Vector3 direction;

		public Ray(Vector3 _origin, Vector3 _direction)
		{
			this.origin = _origin;
			// Keeps the direction as given, unlike Unity, whose Ray constructor normalizes it; a
			// direction of length 2 stays length 2 here.
			this.direction = _direction;
		}
	}

	public struct Bounds
	{
		public Vector3 center;

		public Vector3 extents;

		public Bounds(Vector3 _center, Vector3 _size)
		{
			this.center = _center;
			this.extents = _size * 0.5f;
		}

		public Vector3 size
		{
			get { return this.extents * 2f; }
		}

		public Vector3 min
		{
			get { return this.center - this.extents; }
			set { this.SetMinMax(value, this.max); }
		}

		public Vector3 max
		{
			get { return this.center + this.extents; }
			set { this.SetMinMax(this.min, value); }
		}

		public void SetMinMax(Vector3 _min, Vector3 _max)
		{
			this.extents = (_max - _min) * 0.5f;
			this.center = _min + this.extents;
		}

		public bool Intersects(Bounds _b)
		{
			return this.min.x <= _b.max.x && this.max.x >= _b.min.x && this.min.y <= _b.max.y && this.max.y >= _b.min.y && this.min.z <= _b.max.z && this.max.z >= _b.min.z;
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

	/// <summary>The engine's random numbers, from one shared generator.</summary>
	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		public static float value
		{
			// NextDouble never returns 1, unlike Unity's Random.value, which can; this shared
			// generator is unseeded and has no way to set its state as Unity's InitState does.
			get { return (float)Random.random.NextDouble(); }
		}

		/// <summary>From _min up to, not including, _max.</summary>
		public static int Range(int _min, int _max)
		{
			return (_max <= _min) ? _min : Random.random.Next(_min, _max);
		}

		public static float Range(float _min, float _max)
		{
			return _min + (float)Random.random.NextDouble() * (_max - _min);
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180.0);

		public const float PI = 3.1415927f;

		public static float Round(float _f)
		{
			return (float)Math.Round(_f);
		}

		public static float Sin(float _f)
		{
			return (float)Math.Sin(_f);
		}

		public static float Cos(float _f)
		{
			return (float)Math.Cos(_f);
		}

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
			// Math.Clamp throws ArgumentException when _min is greater than _max, unlike Unity's
			// Mathf.Clamp, which returns a bound instead of throwing.
			return Math.Clamp(_v, _min, _max);
		}

		public static int Clamp(int _v, int _min, int _max)
		{
			// As with the float overload, _min greater than _max throws here, where Unity's
			// Mathf.Clamp does not.
			return Math.Clamp(_v, _min, _max);
		}

		public static float Clamp01(float _v)
		{
			return Math.Clamp(_v, 0f, 1f);
		}

		public static float Floor(float _v)
		{
			return (float)Math.Floor(_v);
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

		public static float Lerp(float _a, float _b, float _t)
		{
			return _a + (_b - _a) * Mathf.Clamp(_t, 0f, 1f);
		}
	}
}
