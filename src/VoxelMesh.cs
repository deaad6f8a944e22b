/// <summary>
/// A mesh that the renderer, the engine's part, builds from blocks.
/// </summary>
public class VoxelMesh
{
}
