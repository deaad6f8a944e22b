using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loaded chunks of one part of the world, by chunk key, placed at Position.
/// </summary>
public class ChunkCluster
{
	/// <summary>The world does not grow: it has the chunks that it was made with.</summary>
	public bool IsFixedSize = true;

	/// <summary>The chunk positions at the corners of the cluster.</summary>
	public Vector2i ChunkMinPos;

	public Vector2i ChunkMaxPos;

	/// <summary>The renderer's chunk objects: one for each loaded chunk.</summary>
	public int GetDisplayedChunkGameObjectsCount()
	{
		return this.GetChunkArrayCopySync().Count;
	}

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

	public Vector3 Position = Vector3.zero;

	private Dictionary<long, Chunk> chunks = new Dictionary<long, Chunk>();

	public float GetScale()
	{
		return 1f;
	}

	public void AddChunkSync(Chunk _chunk)
	{
		lock (this.chunks)
		{
			this.chunks[_chunk.Key] = _chunk;
		}
	}

	public Chunk GetChunkSync(long _key)
	{
		Chunk chunk;
		lock (this.chunks)
		{
			this.chunks.TryGetValue(_key, out chunk);
		}
		return chunk;
	}

	public Chunk GetChunkSync(int _x, int _z)
	{
		return this.GetChunkSync(Chunk.MakeChunkKey(_x, _z));
	}

	public List<Chunk> GetChunkArrayCopySync()
	{
		lock (this.chunks)
		{
			return new List<Chunk>(this.chunks.Values);
		}
	}

	public BlockValue GetBlock(int _x, int _y, int _z)
	{
		Chunk chunk = this.GetChunkSync(_x >> 4, _z >> 4);
		if (chunk == null || _y < 0 || _y >= Chunk.cSizeY)
		{
			return BlockValue.Air;
		}
		return chunk.GetBlock(_x & 15, _y, _z & 15);
	}
}
