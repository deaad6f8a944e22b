using System.Collections.Generic;

/// <summary>
/// The game world: its time, counted in ticks (24000 to a day), and its entities.
/// </summary>
public class World
{
	public ulong gameTime;

	private Dictionary<int, Entity> entities = new Dictionary<int, Entity>();

	private EntityPlayer localPlayer;

	private int nextEntityId = 1;

	public void Tick()
	{
		this.gameTime++;
	}

	public void AddLocalPlayer(EntityPlayer _player)
	{
		_player.world = this;
		_player.entityId = this.nextEntityId++;
		_player.Spawned = true;
		this.entities[_player.entityId] = _player;
		this.localPlayer = _player;
	}

	public EntityPlayer GetLocalPlayer()
	{
		return this.localPlayer;
	}

	public int GetLocalPlayerId()
	{
		return (this.localPlayer != null) ? this.localPlayer.entityId : -1;
	}
}
