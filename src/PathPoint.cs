using UnityEngine;

/// <summary>
/// A block cell of a path search: its place, the path so far (previous, length), its estimate to
/// the target and its index in the open heap (-1 while it is in none). How a walker enters it: a
/// shift inside the block, climbing, and the yaw to turn to.
/// </summary>
public class PathPoint
{
	public int xCoord;

	public int yCoord;

	public int zCoord;

	public int index = -1;

	/// <summary>Closed: the search expanded it.</summary>
	public bool isFirst;

	public PathPoint previous;

	public float totalPathDistance;

	public float distanceToNext;

	public float distanceToTarget;

	public Vector3 blockShiftModifier;

	public bool isClimb;

	public bool shouldYaw;

	public float yaw;

	private PathPoint(int _x, int _y, int _z)
	{
		this.xCoord = _x;
		this.yCoord = _y;
		this.zCoord = _z;
	}

	public static PathPoint Allocate(int _x, int _y, int _z)
	{
		return new PathPoint(_x, _y, _z);
	}

	/// <summary>Points are not pooled: nothing to give back.</summary>
	public void Release()
	{
	}

	/// <summary>One key for each cell near the origin: 10 bits of x and z and 8 of y, with their signs.</summary>
	public static int makeHash(int _x, int _y, int _z)
	{
		return (_y & 0xFF) | ((_x & 0x3FF) << 8) | ((_z & 0x3FF) << 18) | ((_x < 0) ? int.MinValue : 0) | ((_z < 0) ? 0x10000000 : 0);
	}

	public bool isAssigned()
	{
		return this.index >= 0;
	}

	public float distanceTo(PathPoint _other)
	{
		float dx = _other.xCoord - this.xCoord;
		float dy = _other.yCoord - this.yCoord;
		float dz = _other.zCoord - this.zCoord;
		return (float)System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
	}

	public float distanceToXZ(PathPoint _other)
	{
		float dx = _other.xCoord - this.xCoord;
		float dz = _other.zCoord - this.zCoord;
		return (float)System.Math.Sqrt(dx * dx + dz * dz);
	}

	public override bool Equals(object _obj)
	{
		PathPoint other = _obj as PathPoint;
		return other != null && other.xCoord == this.xCoord && other.yCoord == this.yCoord && other.zCoord == this.zCoord;
	}

	public override int GetHashCode()
	{
		return PathPoint.makeHash(this.xCoord, this.yCoord, this.zCoord);
	}

	public Vector3 ToVector3()
	{
		return new Vector3(this.xCoord + 0.5f, this.yCoord, this.zCoord + 0.5f) + this.blockShiftModifier;
	}
}
