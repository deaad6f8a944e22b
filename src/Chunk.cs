/*
 * Holds one chunk's blocks, densities and stability in flat arrays indexed by column plus layer
 * times 256. It also keeps per-column heights, tile entities by local position and a per-layer
 * count of randomly ticking blocks. SetBlockRaw is the only writer of blocks and keeps those
 * counts in step, also while Read loads. ResetStability, RefreshSunlight and the Check methods
 * rebuild stability, heights and the sameness flags from the current blocks when called, and Write
 * and Read must keep the same field order.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 16 x 256 x 16 blocks at chunk position (X, Z), with their densities, the height of
/// each column, the blocks' tile entities and, per layer, how many blocks there tick randomly.
/// </summary>
public class Chunk : IChunk
{
	public const int cSizeXZ = 16;

	public const int cSizeY = 256;

	public int X;

	public int Z;

	public bool NeedsLightCalculation;

	public bool NeedsDecoration = true;

	/// <summary>
	/// Index = column + (y &lt;&lt; 8): column 17 at y 3 is 17 + 768 = 785, and 256 columns by 256
	/// layers give 65536 entries.
	/// </summary>
	private BlockValue[] blocks = new BlockValue[Chunk.cSizeXZ * Chunk.cSizeY * Chunk.cSizeXZ];

	private sbyte[] densities = new sbyte[Chunk.cSizeXZ * Chunk.cSizeY * Chunk.cSizeXZ];

	private byte[] heights = new byte[Chunk.cSizeXZ * Chunk.cSizeXZ];

	private byte[] terrainHeights = new byte[Chunk.cSizeXZ * Chunk.cSizeXZ];

	private byte[] stability = new byte[Chunk.cSizeXZ * Chunk.cSizeY * Chunk.cSizeXZ];

	private int[] tickRefCounts = new int[Chunk.cSizeY];

	private Dictionary<Vector3i, TileEntity> tileEntities = new Dictionary<Vector3i, TileEntity>();

	/// <summary>Per layer: whether all its densities, or all its blocks' solidity, are the same.</summary>
	private bool[] sameDensity = new bool[Chunk.cSizeY];

	private bool[] sameSolidState = new bool[Chunk.cSizeY];

	public Chunk()
	{
	}

	public Chunk(int _x, int _z)
	{
		this.X = _x;
		this.Z = _z;
	}

	/// <summary>
	/// Casting x to uint makes it fill only the low 32 bits: x = -1, z = 2 gives 0x2FFFFFFFF,
	/// whereas a sign-extended -1 would overwrite z.
	/// </summary>
	public static long MakeChunkKey(int _x, int _z)
	{
		return ((long)_z << 32) | (uint)_x;
	}

	public long Key
	{
		get { return Chunk.MakeChunkKey(this.X, this.Z); }
	}

	public Vector3i GetWorldPos()
	{
		return new Vector3i(this.X << 4, 0, this.Z << 4);
	}

	public BlockValue GetBlock(int _x, int _y, int _z)
	{
		// No range check: callers pass local x and z from 0 to 15 and y from 0 to 255, as
		// ChunkCluster.GetBlock does by masking x and z and testing y.
		return this.blocks[BlockColumnIndex.GetIndex(_x, _z) + (_y << 8)];
	}

	public void SetBlockRaw(int _x, int _y, int _z, BlockValue _blockValue)
	{
		this.SetBlockRaw(BlockColumnIndex.GetIndex(_x, _z), _y, _blockValue);
	}

	/// <summary>Sets the block of column _index at height _y, keeping the layer's count of randomly ticking blocks.</summary>
	public void SetBlockRaw(int _index, int _y, BlockValue _blockValue)
	{
		int i = _index + (_y << 8);
		Block oldBlock = Block.list[this.blocks[i].type];
		Block newBlock = Block.list[_blockValue.type];
		// The old block's share is removed before the new one's is added, so swapping one ticking
		// block for another leaves the count unchanged.
		if (oldBlock.IsRandomlyTick())
		{
			this.tickRefCounts[_y]--;
		}
		if (newBlock.IsRandomlyTick())
		{
			this.tickRefCounts[_y]++;
		}
		this.blocks[i] = _blockValue;
	}

	public int GetTickRefCount(int _y)
	{
		return this.tickRefCounts[_y];
	}

	public void SetDensity(int _index, int _y, sbyte _density)
	{
		this.densities[_index + (_y << 8)] = _density;
	}

	public void SetHeight(int _x, int _z, byte _height)
	{
		this.heights[BlockColumnIndex.GetIndex(_x, _z)] = _height;
	}

	public byte GetHeight(int _x, int _z)
	{
		return this.heights[BlockColumnIndex.GetIndex(_x, _z)];
	}

	public void SetTerrainHeight(int _x, int _z, byte _height)
	{
		this.terrainHeights[BlockColumnIndex.GetIndex(_x, _z)] = _height;
	}

	public byte GetStability(int _x, int _y, int _z)
	{
		return this.stability[BlockColumnIndex.GetIndex(_x, _z) + (_y << 8)];
	}

	/// <summary>A solid block standing on an unbroken solid column down to the bottom is fully stable (15); any other block has 0.</summary>
	public void ResetStability()
	{
		for (int i = 0; i < Chunk.cSizeXZ * Chunk.cSizeXZ; i++)
		{
			bool grounded = true;
			for (int y = 0; y < Chunk.cSizeY; y++)
			{
				// Once an empty block is met, the column stays ungrounded above it: solid at 0 to
				// 4, empty at 5 and solid at 6 gives 15 up to 4 and 0 from 5 up.
				grounded = grounded && !this.blocks[i + (y << 8)].IsEmpty();
				this.stability[i + (y << 8)] = (byte)(grounded ? 15 : 0);
			}
		}
	}

	/// <summary>Sets each column's height to its highest block.</summary>
	public void RefreshSunlight()
	{
		for (int i = 0; i < Chunk.cSizeXZ * Chunk.cSizeXZ; i++)
		{
			int y = Chunk.cSizeY - 1;
			// Stops at 0 without testing it, so an all-empty column gets height 0, the same as one
			// with only its bottom block.
			while (y > 0 && this.blocks[i + (y << 8)].IsEmpty())
			{
				y--;
			}
			this.heights[i] = (byte)y;
		}
	}

	public void CheckSameDensity()
	{
		for (int y = 0; y < Chunk.cSizeY; y++)
		{
			this.sameDensity[y] = true;
			for (int i = 1; i < Chunk.cSizeXZ * Chunk.cSizeXZ && this.sameDensity[y]; i++)
			{
				// Each cell is compared with the layer's column 0, and the loop condition ends the
				// scan at the first mismatch.
				this.sameDensity[y] = this.densities[i + (y << 8)] == this.densities[y << 8];
			}
		}
	}

	public void CheckSameSolidState()
	{
		for (int y = 0; y < Chunk.cSizeY; y++)
		{
			this.sameSolidState[y] = true;
			for (int i = 1; i < Chunk.cSizeXZ * Chunk.cSizeXZ && this.sameSolidState[y]; i++)
			{
				this.sameSolidState[y] = this.blocks[i + (y << 8)].IsEmpty() == this.blocks[y << 8].IsEmpty();
			}
		}
	}

	public void AddTileEntity(TileEntity _te)
	{
		this.tileEntities[_te.localChunkPos] = _te;
	}

	public TileEntity GetTileEntity(Vector3i _localPos)
	{
		TileEntity te;
		this.tileEntities.TryGetValue(_localPos, out te);
		return te;
	}

	public List<TileEntity> GetTileEntities()
	{
		return new List<TileEntity>(this.tileEntities.Values);
	}

	/// <summary>Position, blocks, densities and heights.</summary>
	public void Write(BinaryWriter _writer)
	{
		_writer.Write(this.X);
		_writer.Write(this.Z);
		foreach (BlockValue blockValue in this.blocks)
		{
			_writer.Write(blockValue.rawData);
		}
		foreach (sbyte density in this.densities)
		{
			_writer.Write(density);
		}
		// The byte arrays go out without a length prefix, so Read takes exactly 256 bytes for
		// each; stability and tile entities are not written.
		_writer.Write(this.heights);
		_writer.Write(this.terrainHeights);
	}

	public void Read(BinaryReader _reader)
	{
		this.X = _reader.ReadInt32();
		this.Z = _reader.ReadInt32();
		for (int i = 0; i < this.blocks.Length; i++)
		{
			// i & 0xFF and i >> 8 invert column + (y << 8), so each block lands back at index i,
			// and going through SetBlockRaw rebuilds the tick counts from the blocks being
			// replaced.
			this.SetBlockRaw(i & 0xFF, i >> 8, new BlockValue(_reader.ReadUInt32()));
		}
		for (int i = 0; i < this.densities.Length; i++)
		{
			this.densities[i] = _reader.ReadSByte();
		}
		this.heights = _reader.ReadBytes(this.heights.Length);
		this.terrainHeights = _reader.ReadBytes(this.terrainHeights.Length);
	}
}
