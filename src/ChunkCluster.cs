using UnityEngine;

public class ChunkCluster
{
	/// <summary>
	/// Follows a position, around which the cluster keeps its chunks.
	/// </summary>
	public class ChunkObserver
	{
		public Vector3 position;

		public void SetPosition(Vector3 _position)
		{
			this.position = _position;
		}
	}
}
