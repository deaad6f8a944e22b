using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game world: its time, counted in ticks (24000 to a day), its chunks, the block ticks it has
/// scheduled, and its entities.
/// </summary>
public class World : WorldBase, IBlockAccess
{
	public ulong gameTime;

	public List<ChunkCluster> ChunkClusters = new List<ChunkCluster>();

	public DictionaryList<int, EntityPlayer> playerEntities = new DictionaryList<int, EntityPlayer>();

	public EntityTracker entityTracker;

	/// <summary>The server's; null on a client.</summary>
	public AIDirector aiDirector;

	public WorldSpawnPointList spawnPointList = new WorldSpawnPointList();

	public WorldBiomes Biomes = new WorldBiomes();

	/// <summary>The moon's phase (0 to 7), one step a day.</summary>
	public int m_iMoonPhase;

	public GameNetwork gameNetwork = new GameNetwork();

	public AudioManager.AudioManager audioManager = new AudioManager.AudioManager();

	private GameManager gameManager;

	private BlockTickScheduler blockTickScheduler;

	private System.Random rand = new System.Random();

	private Dictionary<int, Entity> entities = new Dictionary<int, Entity>();

	private EntityPlayer localPlayer;

	private int nextEntityId = 1;

	private static readonly Vector3i[] neighbourOffsets = new Vector3i[]
	{
		new Vector3i(-1, 0, 0),
		new Vector3i(1, 0, 0),
		new Vector3i(0, -1, 0),
		new Vector3i(0, 1, 0),
		new Vector3i(0, 0, -1),
		new Vector3i(0, 0, 1)
	};

	public World(GameManager _gameManager)
	{
		this.gameManager = _gameManager;
		this.ChunkClusters.Add(new ChunkCluster());
		this.blockTickScheduler = new BlockTickScheduler(this);
		this.entityTracker = new EntityTracker(this, 0);
	}

	/// <summary>The chunks of the world itself; the other clusters hold parts placed in it.</summary>
	public ChunkCluster ChunkCache
	{
		get { return this.ChunkClusters[0]; }
	}

	public static int toBlockXZ(int _v)
	{
		return _v & 15;
	}

	public static Vector3i worldToBlockPos(Vector3 _pos)
	{
		return new Vector3i(Mathf.FloorToInt(_pos.x), Mathf.FloorToInt(_pos.y), Mathf.FloorToInt(_pos.z));
	}

	public static Vector3 blockToTransformPos(Vector3i _pos)
	{
		return new Vector3((float)_pos.x, (float)_pos.y, (float)_pos.z);
	}

	/// <summary>One tick: game time, the block ticks, the tile entities.</summary>
	public void Tick()
	{
		this.gameTime++;
		HashSet<long> activeChunks = new HashSet<long>();
		foreach (Chunk chunk in this.ChunkCache.GetChunkArrayCopySync())
		{
			activeChunks.Add(chunk.Key);
			foreach (TileEntity te in chunk.GetTileEntities())
			{
				te.UpdateTick(this);
			}
		}
		this.blockTickScheduler.Tick(activeChunks, this.localPlayer);
		if (this.aiDirector != null)
		{
			this.aiDirector.Tick();
		}
		foreach (Entity entity in this.GetEntities())
		{
			if (entity.IsMarkedForUnload)
			{
				this.RemoveEntity(entity.entityId);
			}
		}
		if (this.gameTime % EntityTracker.DefaultUpdateInterval == 0)
		{
			this.entityTracker.RefreshPlayerList();
		}
	}

	public override GameManager GetGameManager()
	{
		return this.gameManager;
	}

	public override BlockTickScheduler GetWBT()
	{
		return this.blockTickScheduler;
	}

	public System.Random GetRand()
	{
		return this.rand;
	}

	public override bool IsRemote()
	{
		return !Network.isServer;
	}

	public override bool IsEditor()
	{
		return false;
	}

	/// <summary>Day is the first half of the 24000 ticks: from sunrise at 0 to sunset at 12000.</summary>
	public bool IsDaytime()
	{
		return this.gameTime % 24000UL < 12000UL;
	}

	public int calcMoonPhase(float _t)
	{
		return (int)(this.gameTime / 24000UL % 8UL);
	}

	public IChunk GetChunkFromWorldPos(Vector3i _pos)
	{
		return this.GetChunkFromWorldPos(_pos.x, _pos.y, _pos.z);
	}

	public override IChunk GetChunkFromWorldPos(int _x, int _y, int _z)
	{
		return this.ChunkCache.GetChunkSync(_x >> 4, _z >> 4);
	}

	public bool IsChunkAreaLoaded(int _x1, int _y1, int _z1, int _x2, int _y2, int _z2)
	{
		for (int x = _x1 >> 4; x <= _x2 >> 4; x++)
		{
			for (int z = _z1 >> 4; z <= _z2 >> 4; z++)
			{
				if (this.ChunkCache.GetChunkSync(x, z) == null)
				{
					return false;
				}
			}
		}
		return true;
	}

	public override BlockValue GetBlock(int _x, int _y, int _z)
	{
		return this.ChunkCache.GetBlock(_x, _y, _z);
	}

	public override BlockValue GetBlock(Vector3i _pos)
	{
		return this.GetBlock(_pos.x, _pos.y, _pos.z);
	}

	/// <summary>
	/// Sets the block and tells the blocks: the old one that it was removed, the new one that it was
	/// added (or, of the same type, that its value changed), and the six neighbours that it changed.
	/// </summary>
	public override void SetBlockRPC(Vector3i _pos, BlockValue _blockValue)
	{
		Chunk chunk = (Chunk)this.GetChunkFromWorldPos(_pos.x, _pos.y, _pos.z);
		if (chunk == null || _pos.y < 0 || _pos.y >= Chunk.cSizeY)
		{
			return;
		}
		BlockValue old = chunk.GetBlock(World.toBlockXZ(_pos.x), _pos.y, World.toBlockXZ(_pos.z));
		if (old.Equals(_blockValue))
		{
			return;
		}
		chunk.SetBlockRaw(World.toBlockXZ(_pos.x), _pos.y, World.toBlockXZ(_pos.z), _blockValue);
		if (old.type != _blockValue.type)
		{
			if (old.type != 0)
			{
				Block.list[old.type].OnBlockRemoved(this, chunk, _pos.x, _pos.y, _pos.z, old);
			}
			if (_blockValue.type != 0)
			{
				Block.list[_blockValue.type].OnBlockAdded(this, chunk, _pos.x, _pos.y, _pos.z, _blockValue);
			}
		}
		else
		{
			Block.list[_blockValue.type].OnBlockValueChanged(this, _pos.x, _pos.y, _pos.z, old, _blockValue);
		}
		foreach (Vector3i offset in World.neighbourOffsets)
		{
			Vector3i neighbour = _pos + offset;
			BlockValue neighbourValue = this.GetBlock(neighbour);
			if (neighbourValue.type != 0)
			{
				Block.list[neighbourValue.type].OnNeighborBlockChange(this, neighbour, _blockValue, old, _pos);
			}
		}
	}

	public override TileEntity GetTileEntity(Vector3i _pos)
	{
		Chunk chunk = (Chunk)this.GetChunkFromWorldPos(_pos.x, _pos.y, _pos.z);
		return (chunk != null) ? chunk.GetTileEntity(new Vector3i(World.toBlockXZ(_pos.x), _pos.y, World.toBlockXZ(_pos.z))) : null;
	}

	/// <summary>True when only blocks that let light through stand above.</summary>
	public override bool CanBlockSeeTheSky(int _x, int _y, int _z)
	{
		for (int y = _y + 1; y < Chunk.cSizeY; y++)
		{
			if (Block.lightOpacity[this.GetBlock(_x, y, _z).type] > 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>15 under the open sky, else the light of the brightest block at or next to the position.</summary>
	public override int GetBlockLightValue(Vector3i _pos)
	{
		if (this.CanBlockSeeTheSky(_pos.x, _pos.y, _pos.z))
		{
			return 15;
		}
		BlockValue blockValue = this.GetBlock(_pos);
		int light = (int)Block.list[blockValue.type].GetLightValue(blockValue);
		foreach (Vector3i offset in World.neighbourOffsets)
		{
			blockValue = this.GetBlock(_pos + offset);
			light = Mathf.Max(light, (int)Block.list[blockValue.type].GetLightValue(blockValue));
		}
		return light;
	}

	public override float GetLightBrightness(Vector3i _pos)
	{
		return (float)this.GetBlockLightValue(_pos) / 15f;
	}

	public override byte GetStability(int _x, int _y, int _z)
	{
		Chunk chunk = (Chunk)this.GetChunkFromWorldPos(_x, _y, _z);
		return (chunk != null) ? chunk.GetStability(World.toBlockXZ(_x), _y, World.toBlockXZ(_z)) : (byte)0;
	}

	/// <summary>The block falls straight down until it lands on a block that it cannot fall into.</summary>
	public override void AddFallingBlock(int _x, int _y, int _z, bool _bCheckSupport)
	{
		BlockValue blockValue = this.GetBlock(_x, _y, _z);
		int y = _y;
		while (y > 0 && Block.CanFallBelow(this, _x, y, _z))
		{
			y--;
		}
		if (y != _y)
		{
			this.SetBlockRPC(new Vector3i(_x, _y, _z), BlockValue.Air);
			this.SetBlockRPC(new Vector3i(_x, y, _z), blockValue);
		}
	}

	/// <summary>A new entity in the world; the server's tracker follows it.</summary>
	public void AddEntity(Entity _entity)
	{
		_entity.world = this;
		_entity.entityId = this.nextEntityId++;
		_entity.Spawned = true;
		this.entities[_entity.entityId] = _entity;
		if (!this.IsRemote())
		{
			this.entityTracker.RefreshTrackedEntity(_entity);
		}
	}

	public void RemoveEntity(int _entityId)
	{
		Entity entity;
		if (this.entities.TryGetValue(_entityId, out entity))
		{
			this.entities.Remove(_entityId);
			this.playerEntities.Remove(_entityId);
			this.entityTracker.RemoveEntity(entity);
			UnityEngine.Object.Destroy(entity.gameObject);
		}
	}

	/// <summary>An entity that a spawner or the debug tools made comes into the world.</summary>
	public void SpawnEntityInWorld(Entity _entity, bool _bFromSpawner)
	{
		this.AddEntity(_entity);
	}

	public void AddPlayer(EntityPlayer _player)
	{
		this.AddEntity(_player);
		this.playerEntities.Add(_player.entityId, _player);
	}

	public List<Entity> GetEntities()
	{
		return new List<Entity>(this.entities.Values);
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

	public override List<EntityPlayer> GetPlayers()
	{
		return this.playerEntities.list;
	}

	public override Entity GetEntity(int _entityId)
	{
		Entity entity;
		this.entities.TryGetValue(_entityId, out entity);
		return entity;
	}
}
