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
        int chunkXSize = sx >> 4;
        int chunkZSize = sz >> 4;

        for (int chunkX = this.m_ChunkX; chunkX <= chunkXSize; chunkX++) {
            for (int chunkZ = this.m_ChunkZ; chunkZ <= chunkZSize; chunkZ++) {
                var chunk = world.ChunkCache.GetChunkSync(chunkX, chunkZ);
                if (chunk == null) {
                    continue;
                }

                this.m_Chunks[chunkX - this.m_ChunkX, chunkZ - this.m_ChunkZ] = chunk;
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

        int chunkX = (_x >> 4) - this.m_ChunkX;
        int chunkZ = (_z >> 4) - this.m_ChunkZ;

        // Not in cache, query world
        if (chunkX < 0 || chunkX >= this.m_Chunks.GetLength(0) || chunkZ < 0 || chunkZ >= this.m_Chunks.GetLength(1)) {
            return this.m_World.GetBlock(_x, _y, _z);
        }

        var chunk = this.m_Chunks[chunkX, chunkZ];
        // A slot inside the range with no chunk reads as whiteStone instead of querying the world.
        if (chunk == null) {
            return BlockValue.whiteStone;
        }

        // Shifts round down, so x -1 is chunk -1 with local x 15.
        return chunk.GetBlock(_x & 15, _y, _z & 15);
    }
}
