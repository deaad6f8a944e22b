/// <summary>
/// The state that a block keeps beside its BlockValue, stored in its chunk at its local position.
/// </summary>
public class TileEntity
{
	public Chunk chunk;

	public Vector3i localChunkPos;

	public int entityId = -1;

	public TileEntity(Chunk _chunk)
	{
		this.chunk = _chunk;
	}

	public Vector3i ToWorldPos()
	{
		return this.chunk.GetWorldPos() + this.localChunkPos;
	}

	public virtual void UpdateTick(World _world)
	{
	}
}
