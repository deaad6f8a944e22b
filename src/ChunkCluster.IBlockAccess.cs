using System;
using UnityEngine;

/// <summary>
/// Provides cached block access to the chunks of a world region.
/// </summary>
public class ChunkBlockAccess : IBlockAccess {
    private int m_ChunkX;
    private int m_ChunkZ;

    private Chunk[,] m_Chunks;

    private World m_World;

    /// <summary>
    /// _dim chunks per side; Init must fit its range into this.
    /// </summary>
    public ChunkBlockAccess(int _dim) {
        this.m_Chunks = new Chunk[_dim, _dim];
    }

    /// <summary>
    /// Initializes the cache
    /// </summary>
    public void Init(World world, int x, int y, int z, int sx, int sy, int sz) {
        this.m_World = world;
        this.m_ChunkX = x >> 4;
        this.m_ChunkZ = z >> 4;
        int _chunkXSize = sx >> 4;
        int _chunkZSize = sz >> 4;

        for (int _chunkX = this.m_ChunkX; _chunkX <= _chunkXSize; _chunkX++) {
            for (int _chunkZ = this.m_ChunkZ; _chunkZ <= _chunkZSize; _chunkZ++) {
                var _chunk = world.ChunkCache.GetChunkSync(_chunkX, _chunkZ);
                if (_chunk == null) {
                    continue;
                }

                this.m_Chunks[_chunkX - this.m_ChunkX, _chunkZ - this.m_ChunkZ] = _chunk;
            }
        }
    }

    /// <summary>
    /// Clears the chunk cache.
    /// </summary>
    public void Clear() {
        Array.Clear(this.m_Chunks, 0, this.m_Chunks.GetLength(0)*this.m_Chunks.GetLength(1));
    }

    /// <summary>
    /// Gets the block at the given world position.
    /// </summary>
    public BlockValue GetBlock(int _x, int _y, int _z) {
        // Heights outside 0 to 255 read as whiteStone.
        if (_y < 0) {
            return BlockValue.whiteStone;
        }

        if (_y >= 256) {
            return BlockValue.whiteStone;
        }

        int _chunkX = (_x >> 4) - this.m_ChunkX;
        int _chunkZ = (_z >> 4) - this.m_ChunkZ;

        // Not in cache, query world
        if (_chunkX < 0 || _chunkX >= this.m_Chunks.GetLength(0) || _chunkZ < 0 || _chunkZ >= this.m_Chunks.GetLength(1)) {
            return this.m_World.GetBlock(_x, _y, _z);
        }

        var _chunk = this.m_Chunks[_chunkX, _chunkZ];
        // A slot inside the range with no chunk reads as whiteStone instead of querying the world.
        if (_chunk == null) {
            return BlockValue.whiteStone;
        }

        // Shifts round down, so x -1 is chunk -1 with local x 15.
        return _chunk.GetBlock(_x & 15, _y, _z & 15);
    }
}
