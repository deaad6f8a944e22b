/*
 * A spawn-point block that a player activates to make it their only spawn point. Activation also
 * places a copy of the block in the cell its rotation faces, and placement needs that cell to be
 * air. Ownership is found by searching every player's spawn point list for this position. A player
 * who finds the point owned by someone else can't interact with it and sees the owner's name in
 * the description. Removing the block tells the game manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class BlockSpawnPoint : BlockInteractable
{
	public BlockSpawnPoint()
	{
	}

	/// <summary>
	/// Rotation 0 faces +z, 1 faces +x, 2 faces -z and 3 faces -x; any other rotation gives no
	/// offset.
	/// </summary>
	private Vector3i GetOffsetForRotation(int rotation)
	{
		switch (rotation)
		{
		case 0:
			return new Vector3i(0, 0, 1);
		case 1:
			return new Vector3i(1, 0, 0);
		case 2:
			return new Vector3i(0, 0, -1);
		case 3:
			return new Vector3i(-1, 0, 0);
		default:
			return Vector3i.zero;
		}
	}

	public override bool CanPlaceBlockAt(GameWorld _world, Vector3i _blockPos, BlockValue _blockValue)
	{
		// The facing cell must equal BlockValue.Air exactly.
		return base.CanPlaceBlockAt(_world, _blockPos, _blockValue) && _world.GetBlock(_blockPos + this.GetOffsetForRotation(_blockValue.rotation)).Equals(BlockValue.Air);
	}

	public override BlockValue OnBlockActivated(GameWorld _world, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea)
	{
		// Only players are affected. Their spawn list is replaced with just this position, and the
		// first key is selected.
		if (_ea is EntityPlayer)
		{
			((EntityPlayer)_ea).SpawnPoints.Set(new List<Vector3i>
			{
				_blockPos
			});
			((EntityPlayer)_ea).selectedSpawnPointKey = ((EntityPlayer)_ea).SpawnPoints.GetKey(0);
			// The copy is the base block value with this block's rotation.
			BlockValue blockValue = this.baseBlockValue;
			blockValue.rotation = _blockValue.rotation;
			_world.SetBlockRPC(_blockPos + this.GetOffsetForRotation(_blockValue.rotation), blockValue);
		}
		return _blockValue;
	}

	public override void OnBlockRemoved(GameWorld _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
		base.OnBlockRemoved(_world, _chunk, _x, _y, _z, _blockValue);
		// The game manager is notified after the base removal runs.
		_world.GetGameManager().SpawnPointRemoved(_x, _y, _z);
	}

	private bool IsOwnedByOtherPlayer(GameWorld world, BlockValue blockValue, Vector3i blockPos, EntityAlive entity, out int ownerId)
	{
		// The first player whose list holds this position is the owner, and the result is true
		// only when that owner is a different entity.
		List<EntityPlayer> players = world.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			for (int j = 0; j < players[i].SpawnPoints.Count; j++)
			{
				if (players[i].SpawnPoints[j].x == blockPos.x && players[i].SpawnPoints[j].y == blockPos.y && players[i].SpawnPoints[j].z == blockPos.z)
				{
					ownerId = players[i].entityId;
					return entity.entityId != players[i].entityId;
				}
			}
		}
		// When nobody owns the point, ownerId becomes InvalidEntityId and the result is false.
		ownerId = Entity.InvalidEntityId;
		return false;
	}

	public override string GetOwnerDescription(GameWorld _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing)
	{
		int ownerId;
		if (!this.IsOwnedByOtherPlayer(_world, _blockValue, _blockPos, _entityFocusing, out ownerId))
		{
			return base.GetOwnerDescription(_world, _blockValue, _blockPos, _entityFocusing);
		}
		EntityAlive owner = _world.GetEntity(ownerId) as EntityAlive;
		// The owner may not be found as a living entity, and then the text names an unknown
		// player.
		string ownerName = (!(owner != null)) ? "an unknown player" : owner.EntityName;
		return string.Format("{0} is owned by {1}", Localization.Get("useSpawn"), ownerName);
	}

	public override bool CanInteract(GameWorld _world, Vector3i _blockPos, int _cIdx, BlockValue _blockValue, EntityAlive _player)
	{
		int ownerId;
		// A point owned by another player refuses interaction before the base checks run.
		return !this.IsOwnedByOtherPlayer(_world, _blockValue, _blockPos, _player, out ownerId) && base.CanInteract(_world, _blockPos, _cIdx, _blockValue, _player);
	}
}
