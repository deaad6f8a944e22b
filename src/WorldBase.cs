/*
 * Declares only abstract members, so every behaviour comes from a concrete subclass: reading and
 * writing blocks, reaching chunks, tile entities and entities, light, sky and stability queries,
 * falling blocks and mode flags. Nothing here holds state or fixes an order of calls.
 */
using System.Collections.Generic;

/// <summary>
/// What a block sees of the world it stands in.
/// </summary>
public abstract class WorldBase
{
	public abstract BlockValue GetBlock(int _x, int _y, int _z);

	public abstract BlockValue GetBlock(Vector3i _pos);

	public abstract void SetBlockRPC(Vector3i _pos, BlockValue _blockValue);

	public abstract IChunk GetChunkFromWorldPos(int _x, int _y, int _z);

	public abstract TileEntity GetTileEntity(Vector3i _pos);

	public abstract BlockTickScheduler GetWBT();

	public abstract GameManager GetGameManager();

	public abstract bool IsRemote();

	public abstract bool IsEditor();

	public abstract int GetBlockLightValue(Vector3i _pos);

	public abstract float GetLightBrightness(Vector3i _pos);

	public abstract bool CanBlockSeeTheSky(int _x, int _y, int _z);

	public abstract byte GetStability(int _x, int _y, int _z);

	public abstract void AddFallingBlock(int _x, int _y, int _z, bool _bCheckSupport);

	public abstract List<EntityPlayer> GetPlayers();

	public abstract Entity GetEntity(int _entityId);
}
