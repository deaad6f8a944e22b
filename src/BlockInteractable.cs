/// <summary>
/// A block that a player uses: activating it runs OnBlockActivated with the block's value, where the
/// player may interact with it, and stores the value that this returns.
/// </summary>
public class BlockInteractable : Block
{
	private BlockActivationCommand[] activationCommands = new BlockActivationCommand[]
	{
		new BlockActivationCommand("use", "use", true)
	};

	/// <summary>The block's one command: using it (index 0 reaches OnBlockActivated).</summary>
	public override BlockActivationCommand[] GetBlockActivationCommands(WorldBase _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing)
	{
		return this.activationCommands;
	}

	public override bool OnBlockActivated(WorldBase _world, Vector3i _blockPos, int _cIdx, BlockValue _blockValue, EntityAlive _player)
	{
		if (!this.CanInteract(_world, _blockPos, _cIdx, _blockValue, _player))
		{
			return false;
		}
		BlockValue blockValue = this.OnBlockActivated(_world, _blockPos, _blockValue, _player);
		if (blockValue.rawData != _blockValue.rawData)
		{
			_world.SetBlockRPC(_blockPos, blockValue);
		}
		return true;
	}

	public virtual BlockValue OnBlockActivated(WorldBase _world, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea)
	{
		return _blockValue;
	}

	public virtual bool CanInteract(WorldBase _world, Vector3i _blockPos, int _cIdx, BlockValue _blockValue, EntityAlive _player)
	{
		return true;
	}

	public override string GetActivationText(WorldBase _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing)
	{
		return this.GetOwnerDescription(_world, _blockValue, _blockPos, _entityFocusing);
	}

	/// <summary>What the player is told when looking at the block.</summary>
	public virtual string GetOwnerDescription(WorldBase _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing)
	{
		return "Press <{0}> to use";
	}
}
