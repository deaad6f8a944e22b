/*
 * Works out a displacement for one mesh vertex from the eight blocks that share it as a corner.
 * Each block with jitter enabled pulls the vertex along its own diagonal, scaled by its horizontal
 * and vertical amounts. The summed pull is averaged over the enabled blocks and multiplied by a
 * strength taken from a table indexed by how many were enabled. Perlin noise that depends only on
 * the corner's world position is then added. If any of the eight blocks forbids jitter, the result
 * is zero; if any keeps height, the y part is zero.
 */
using UnityEngine;

public class VertexJitter
{
    /// <summary>
    /// Indexed by the count of enabled corner blocks, 0 to 8. Index 0 is zero, so a vertex with no
    /// enabled blocks never moves.
    /// </summary>
    private static readonly float[] jitterStrength = new float[] { 0f, 0.2f, 0.15f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f };
    private static readonly PerlinNoise noiseX = new PerlinNoise(1);
    private static readonly PerlinNoise noiseY = new PerlinNoise(2);
    private static readonly PerlinNoise noiseZ = new PerlinNoise(3);

    static VertexJitter()
    {
        for (int i = 0; i < jitterStrength.Length; i++)
        {
            // After scaling, the table runs 0, 0.3, 0.225, 0.15, and so on.
            jitterStrength[i] *= 1.5f;
        }
    }

    public static Vector3 GetVertexOffset(INeighborBlockCache _nBlocks, Vector3i _worldPos, Vector3 _vertex)
    {
        // The vertex is offset by one from the block origin, so subtracting 1 gives the shared
        // corner. Neighbouring blocks that share the vertex therefore reach the same world corner
        // and the same noise.
        int worldX = (int)(_worldPos.x + _vertex.x - 1f);
        int worldY = (int)(_worldPos.y + _vertex.y - 1f);
        int worldZ = (int)(_worldPos.z + _vertex.z - 1f);
        int localX = (int)(_vertex.x - 1f);
        int localZ = (int)(_vertex.z - 1f);

        bool keepHeight = false;
        bool noJitter = false;
        int count = 0;
        Vector3 offset = Vector3.zero;

        // upper corners
        addCorner(_nBlocks, localX, worldY + 1, localZ + 1, -1f, 1f, 1f, ref offset, ref count, ref keepHeight, ref noJitter);
        addCorner(_nBlocks, localX + 1, worldY + 1, localZ + 1, 1f, 1f, 1f, ref offset, ref count, ref keepHeight, ref noJitter);
        addCorner(_nBlocks, localX, worldY + 1, localZ, -1f, 1f, -1f, ref offset, ref count, ref keepHeight, ref noJitter);
        addCorner(_nBlocks, localX + 1, worldY + 1, localZ, 1f, 1f, -1f, ref offset, ref count, ref keepHeight, ref noJitter);

        // lower corners
        addCorner(_nBlocks, localX, worldY, localZ + 1, -1f, -1f, 1f, ref offset, ref count, ref keepHeight, ref noJitter);
        addCorner(_nBlocks, localX + 1, worldY, localZ + 1, 1f, -1f, 1f, ref offset, ref count, ref keepHeight, ref noJitter);
        addCorner(_nBlocks, localX, worldY, localZ, -1f, -1f, -1f, ref offset, ref count, ref keepHeight, ref noJitter);
        addCorner(_nBlocks, localX + 1, worldY, localZ, 1f, -1f, -1f, ref offset, ref count, ref keepHeight, ref noJitter);

        // This also guards the division by count: count 0 gives strength 0 and returns before
        // dividing.
        float strength = jitterStrength[count];
        if (strength < 0.01f)
            return Vector3.zero;

        // Sampled at half the world frequency, with separate generators per axis so the three
        // components are uncorrelated.
        float nx = noiseX.noise(worldX * 0.5f, worldY * 0.5f, worldZ * 0.5f);
        float ny = noiseY.noise(worldX * 0.5f, worldY * 0.5f, worldZ * 0.5f);
        float nz = noiseZ.noise(worldX * 0.5f, worldY * 0.5f, worldZ * 0.5f);
        Vector3 noise = 0.2f * new Vector3(nx, ny, nz);

        // noJitter is tested first, so it wins over keepHeight when both are set.
        if (noJitter)
        {
            offset = Vector3.zero;
            noise = Vector3.zero;
        }
        else if (keepHeight)
        {
            offset.y = 0f;
            noise.y = 0f;
        }

        // Example: one enabled block at (+x, +y, +z) with horizontal h and vertical v gives count
        // 1 and strength 0.3, so the result is (h, v, h) * 0.3 plus noise.
        return offset / count * strength + noise;
    }

    private static void addCorner(INeighborBlockCache _nBlocks, int _x, int _y, int _z, float _dirX, float _dirY, float _dirZ, ref Vector3 _offset, ref int _count, ref bool _keepHeight, ref bool _noJitter)
    {
        // Only enabled blocks add to the count and offset, but keepHeight and noJitter are
        // gathered from all eight blocks, enabled or not.
        Block block = Block.list[_nBlocks.Get(_x, _y, _z).type];
        float horizontal = block.jitter.GetHorizontal();
        float vertical = block.jitter.GetVertical();

        if (block.jitter.enabled)
        {
            _count++;
            _offset += new Vector3(_dirX * horizontal, _dirY * vertical, _dirZ * horizontal);
        }

        _keepHeight |= block.jitter.keepHeight;
        _noJitter |= horizontal == 0f && vertical == 0f || !block.allowJitter;
    }
}
