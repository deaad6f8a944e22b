using System;
using System.Globalization;
using UnityEngine;

public class CommonUtils
{
	/// <summary>"r,g,b" or "r,g,b,a", each 0 to 1.</summary>
	public static Color ParseColor(string _s)
	{
		string[] parts = _s.Split(',');
		return new Color(CommonUtils.ParseFloat(parts[0]), CommonUtils.ParseFloat(parts[1]), CommonUtils.ParseFloat(parts[2]), (parts.Length > 3) ? CommonUtils.ParseFloat(parts[3]) : 1f);
	}

	public static Vector2i ParseVector2i(string _s)
	{
		string[] parts = _s.Split(',');
		return new Vector2i(int.Parse(parts[0].Trim()), int.Parse(parts[1].Trim()));
	}

	/// <summary>The block that a world coordinate lies in.</summary>
	public static int toBlockXZ(float _v)
	{
		return CommonUtils.Fastfloor(_v);
	}

	public static int Fastfloor(double _v)
	{
		return (int)System.Math.Floor(_v);
	}

	public static float ParseFloat(string _s)
	{
		return float.Parse(_s.Trim(), CultureInfo.InvariantCulture);
	}

	/// <summary>The whole-numbered remainder of _v by _mod, from 0 to _mod - 1 also for negative _v.</summary>
	public static float PositiveMod(float _v, int _mod)
	{
		int i = (int)Math.Floor(_v) % _mod;
		return (float)((i < 0) ? (i + _mod) : i);
	}

	public static int MaxInt(int _a, int _b)
	{
		return Math.Max(_a, _b);
	}

	public static float MaxFloat(float _a, float _b)
	{
		return Math.Max(_a, _b);
	}

	public static Color Saturate(Color _c)
	{
		return new Color(Mathf.Clamp(_c.r, 0f, 1f), Mathf.Clamp(_c.g, 0f, 1f), Mathf.Clamp(_c.b, 0f, 1f), Mathf.Clamp(_c.a, 0f, 1f));
	}
}
