/// <summary>
/// The block of a workstation (campfire, forge): it makes its tile entity when it is added, and
/// activating it asks the server to open it for the player.
/// </summary>
public abstract class BlockWorkstation : Block
{
	private BlockActivationCommand[] activationCommands;

	protected BlockWorkstation(string _command, string _icon)
	{
		this.activationCommands = new BlockActivationCommand[]
		{
			new BlockActivationCommand(_command, _icon, true)
		};
	}

	protected abstract TileEntity createTileEntity(Chunk _chunk);

	public override void OnBlockAdded(WorldBase _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
		base.OnBlockAdded(_world, _chunk, _x, _y, _z, _blockValue);
		if (_world.GetTileEntity(new Vector3i(_x, _y, _z)) != null)
		{
			return;
		}
		TileEntity te = this.createTileEntity(_chunk);
		te.localChunkPos = new Vector3i(World.toBlockXZ(_x), _y, World.toBlockXZ(_z));
		_chunk.AddTileEntity(te);
	}

	public override BlockActivationCommand[] GetBlockActivationCommands(WorldBase _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing)
	{
		return this.activationCommands;
	}

	public override bool OnBlockActivated(WorldBase _world, Vector3i _blockPos, int _cIdx, BlockValue _blockValue, EntityAlive _player)
	{
		TileEntity te = _world.GetTileEntity(_blockPos);
		if (te == null)
		{
			return false;
		}
		_world.GetGameManager().TELockServer(_blockPos.x, _blockPos.y, _blockPos.z, te.entityId, _player.entityId);
		return true;
	}
}
