/*
 * A world position with the heading faced there; Undef puts y at float.MinValue.
 */
using UnityEngine;

public struct SpawnPosition
{
	public static SpawnPosition Undef = new SpawnPosition(new Vector3(0f, float.MinValue, 0f), 0f);

	public Vector3 position;

	public float heading;

	public SpawnPosition(Vector3 _position, float _heading)
	{
		this.position = _position;
		this.heading = _heading;
	}
}
