using System.Collections.Generic;

/// <summary>
/// The game world: its time, counted in ticks (24000 to a day), and its entities.
/// </summary>
public class World
{
	public ulong gameTime;

	public DictionaryList<int, EntityPlayer> playerEntities = new DictionaryList<int, EntityPlayer>();

	private Dictionary<int, Entity> entities = new Dictionary<int, Entity>();

	private EntityPlayer localPlayer;

	private int nextEntityId = 1;

	public void Tick()
	{
		this.gameTime++;
	}

	public void AddPlayer(EntityPlayer _player)
	{
		_player.world = this;
		_player.entityId = this.nextEntityId++;
		_player.Spawned = true;
		this.entities[_player.entityId] = _player;
		this.playerEntities.Add(_player.entityId, _player);
	}

	public void RemovePlayer(int _entityId)
	{
		Entity entity;
		if (this.entities.TryGetValue(_entityId, out entity))
		{
			this.entities.Remove(_entityId);
			this.playerEntities.Remove(_entityId);
			UnityEngine.Object.Destroy(entity.gameObject);
		}
	}

	public void AddLocalPlayer(EntityPlayer _player)
	{
		this.AddPlayer(_player);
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

	public List<EntityPlayer> GetPlayers()
	{
		return this.playerEntities.list;
	}
}
