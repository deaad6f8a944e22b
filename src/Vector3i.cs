/*
 * Integer 3D vector for block and chunk positions, with addition, subtraction, value equality and
 * a text form. ToString writes "x, y, z" and Parse reads that back, so a position survives a round
 * trip through text.
 */
using UnityEngine;

public struct Vector3i
{
	public static readonly Vector3i zero = new Vector3i(0, 0, 0);

	public static readonly Vector3i one = new Vector3i(1, 1, 1);

	public static readonly Vector3i up = new Vector3i(0, 1, 0);

	public int x;

	public int y;

	public int z;

	public Vector3i(int _x, int _y, int _z)
	{
		this.x = _x;
		this.y = _y;
		this.z = _z;
	}

	public Vector3 ToVector3()
	{
		return new Vector3((float)this.x, (float)this.y, (float)this.z);
	}

	public static Vector3i operator +(Vector3i _a, Vector3i _b)
	{
		return new Vector3i(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
	}

	public static Vector3i operator -(Vector3i _a, Vector3i _b)
	{
		return new Vector3i(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
	}

	public static bool operator ==(Vector3i _a, Vector3i _b)
	{
		return _a.x == _b.x && _a.y == _b.y && _a.z == _b.z;
	}

	public static bool operator !=(Vector3i _a, Vector3i _b)
	{
		return !(_a == _b);
	}

	public override bool Equals(object _o)
	{
		return _o is Vector3i && (Vector3i)_o == this;
	}

	public override int GetHashCode()
	{
		// Weights x and y by large constants so nearby positions hash apart; for example (0, 1, 0)
		// gives 981131 and (0, 0, 1) gives 1.
		return this.x * 8976890 + this.y * 981131 + this.z;
	}

	/// <summary>Reads what ToString writes: "x, y, z".</summary>
	public static Vector3i Parse(string _s)
	{
		string[] parts = _s.Split(',');
		// Each part is trimmed, so "1,2,3" and "1, 2, 3" both parse; fewer than three parts throws
		// IndexOutOfRangeException, and extra parts are ignored.
		return new Vector3i(int.Parse(parts[0].Trim()), int.Parse(parts[1].Trim()), int.Parse(parts[2].Trim()));
	}

	public override string ToString()
	{
		return string.Format("{0}, {1}, {2}", this.x, this.y, this.z);
	}
}
