using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's one game object script: the engine calls it, and it starts, ticks and ends the game.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static bool IsDedicatedServer;

	public static bool bTickingActive = true;

	public static bool bPhysicsActive = true;

	public World World;

	public GUIWindowManager windowManager;

	public GameStatsManager gameStatsManager = new GameStatsManager();

	public AdminTools adminTools = new AdminTools();

	public ChunkProvider ChunkProvider = new ChunkProvider();

	/// <summary>The world's chunks, once the world exists.</summary>
	public ChunkCluster m_ChunkManager;

	/// <summary>What biomes the world has where.</summary>
	public IBiomeProvider biomeProvider;

	public BiomeIntensityTracker biomeIntensityTracker = new BiomeIntensityTracker();

	/// <summary>The sky, light and fog of a client start, on the scene's environment object.</summary>
	public WorldEnvironment worldEnvironment;

	private ConsoleSdtd console;

	private GUIInGame guiInGame;

	/// <summary>The frame rate, counted over half seconds.</summary>
	public FPS fps = new FPS(0.5f);

	/// <summary>The local player has yet to choose how he comes into the world (the respawn window).</summary>
	private bool localPlayerMustSpawn;

	/// <summary>The respawn window is open for the local player, who spawns as it chose when it closes.</summary>
	private bool localPlayerSpawning;

	/// <summary>World blocks across the terrain noise's unit: its hills are tens of blocks wide.</summary>
	private const float cTerrainScale = 256f;

	private NetTelnetServer telnetServer;

	private NetworkView networkView;

	private PersistentPlayerList persistentPlayerList = new PersistentPlayerList();

	/// <summary>Explosions waiting for their delay: when they go off, and what they are.</summary>
	private List<KeyValuePair<float, System.Action>> pendingExplosions = new List<KeyValuePair<float, System.Action>>();

	/// <summary>The tile entities that a player holds open, by position: the player's entity id.</summary>
	public Dictionary<Vector3i, int> lockedTileEntities = new Dictionary<Vector3i, int>();

	private void Awake()
	{
		GameManager.IsDedicatedServer = System.Array.IndexOf(Environment.GetCommandLineArgs(), "-dedicated") >= 0;
		Entity.gameManager = this;
		GamePrefs.InitDefaults();
		GamePrefs.Set(EnumGamePrefs.DedicatedServer, GameManager.IsDedicatedServer);
		GameStats.InitDefaults();
		this.networkView = base.gameObject.AddComponent<NetworkView>();
		base.gameObject.AddComponent<ConnectionManager>();
		base.gameObject.AddComponent<Authenticator>();
		string config = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data", "Config");
		BlocksFromXml.LoadMaterials(System.IO.Path.Combine(config, "materials.xml"));
		LootContainer.LoadLootContainers(System.IO.Path.Combine(config, "loot.xml"));
		BlocksFromXml.LoadBlocks(System.IO.Path.Combine(config, "blocks.xml"));
		BuffsFromXml.LoadBuffs(System.IO.Path.Combine(config, "buffs.xml"));
		ItemClasses.LoadItems(System.IO.Path.Combine(config, "items.xml"));
		CraftingManager.LoadRecipes(System.IO.Path.Combine(config, "recipes.xml"));
		EntityClass.LoadEntityClasses(System.IO.Path.Combine(config, "entityclasses.xml"));
		this.World = new World(this);
		int seed = GameManager.seedFromName(GamePrefs.GetString(EnumGamePrefs.GameName));
		this.biomeProvider = new WorldBiomeProvider(seed);
		this.World.Biomes.Add(WorldBiomeProvider.Default);
		this.m_ChunkManager = this.World.ChunkCache;
		this.createTerrainChunks(seed);
		this.windowManager = new GUIWindowManager();
		this.console = new ConsoleSdtd(this);
		this.windowManager.Add(this.console);
		this.windowManager.Add(new GUIWindowInventory());
		this.windowManager.Add(new GUIWindowCharacter(this));
		this.windowManager.Add(new GUIWindowCrafting(this));
		this.windowManager.Add(new GUIWindowFriends(this));
		this.windowManager.Add(new GUIWindowNGUI(EnumNGUIWindow.Bag));
		this.windowManager.Add(new GUIWindowNGUI(EnumNGUIWindow.TitleMenu));
		this.windowManager.Add(new GUIWindowCreativeMenu(this));
		this.windowManager.Add(new GUIWindowLoot(this));
		this.windowManager.Add(new GUIWindowCampfire(this));
		this.windowManager.Add(new GUIWindowForge(this));
		this.windowManager.Add(new SpawnDebugWindow(this));
		this.windowManager.Add(new PropertiesSelectionWindow());
		this.windowManager.Add(new VisibilityWindow());
		this.windowManager.Add(new SpawnPointPropsWindow(this));
		this.windowManager.Add(new PlaceholderWindow(this));
		this.windowManager.Add(new GUIWindowEditDecal(this));
		this.windowManager.Add(new GUIWindowSkins());
		this.windowManager.Add(new GUIWindowEditTileEntity(this));
		this.windowManager.Add(new GUIWindowOptions());
		this.windowManager.Add(new GUIWindowScoreboard(this));
		this.windowManager.Add(new GUIWindowRadialMenu(this));
		this.windowManager.Add(new GUIWindowLicense());
		this.windowManager.Add(new GUIWindowInfo());
		this.addCommands();
	}

	/// <summary>The world's seed, from its name, the same on every machine.</summary>
	private static int seedFromName(string _name)
	{
		int seed = 0;
		foreach (char c in _name)
		{
			seed = seed * 31 + c;
		}
		return seed;
	}

	/// <summary>
	/// The chunks around the spawn, from the hills-and-flat heights where the biome is as strong as
	/// the provider says: stone below each column's height, fertile dirt at it, air above.
	/// </summary>
	private void createTerrainChunks(int _seed)
	{
		TGMHillsAndFlat terrain = new TGMHillsAndFlat();
		terrain.properties.Values["BaseHeight"] = "8";
		terrain.Init();
		terrain.SetSeed(_seed);
		BlockValue stone = Block.GetBlockValue("stone");
		BlockValue dirt = Block.GetBlockValue("fertileDirt");
		for (int cx = -3; cx < 3; cx++)
		{
			for (int cz = -3; cz < 3; cz++)
			{
				Chunk chunk = new Chunk(cx, cz);
				for (int x = 0; x < Chunk.cSizeXZ; x++)
				{
					for (int z = 0; z < Chunk.cSizeXZ; z++)
					{
						int wx = cx * Chunk.cSizeXZ + x;
						int wz = cz * Chunk.cSizeXZ + z;
						float intensity = (float)this.biomeProvider.GetBiomeIntensityAt(wx, wz).biome1Intensity / 255f;
						int height = (int)(terrain.GetBaseHeight() + terrain.GetValue((float)wx / GameManager.cTerrainScale, (float)wz / GameManager.cTerrainScale, intensity));
						for (int y = 0; y <= height; y++)
						{
							chunk.SetBlockRaw(BlockColumnIndex.GetIndex(x, z), y, (y < height) ? stone : dirt);
						}
					}
				}
				chunk.RefreshSunlight();
				chunk.ResetStability();
				this.World.ChunkCache.AddChunkSync(chunk);
			}
		}
	}

	private void addCommands()
	{
		this.console.AddCommand(new AdminCommand(this.console, this));
		this.console.AddCommand(new AiDebugCommand(this.console));
		this.console.AddCommand(new BanCommand(this.console, this));
		this.console.AddCommand(new CommandPermissionCommand(this.console, this));
		this.console.AddCommand(new ConvertDtmCommand(this.console, this));
		this.console.AddCommand(new DebugMenuCommand(this.console, this));
		this.console.AddCommand(new EnableScopeCommand(this.console));
		this.console.AddCommand(new GameOverCommand(this.console, this));
		this.console.AddCommand(new KickCommand(this.console, this));
		this.console.AddCommand(new ListThreadsCommand(this.console));
		this.console.AddCommand(new ModCommand(this.console, this));
		this.console.AddCommand(new SayCommand(this.console, this));
		this.console.AddCommand(new ShowNextHordeTimeCommand(this.console, this));
		this.console.AddCommand(new SpawnAirDropCommand(this.console, this));
		this.console.AddCommand(new SpawnWanderingHordeCommand(this.console, this));
		this.console.AddCommand(new ShutdownCommand(this.console, this));
		this.console.AddCommand(new SoundDebugCommand(this.console));
		this.console.AddCommand(new WhitelistCommand(this.console, this));
	}

	private void Start()
	{
		Network.InitializeServer(32, 25000, false);
		this.World.audioManager.ServerAudio = new AudioManager.ServerAudio(this.World);
		this.World.aiDirector = new AIDirector(this.World);
		if (GameManager.IsDedicatedServer)
		{
			this.telnetServer = new NetTelnetServer(this.console, GamePrefs.GetInt(EnumGamePrefs.TelnetPort));
			this.console.SetTelnetServer(this.telnetServer);
			ControlPanel.Start(GamePrefs.GetInt(EnumGamePrefs.ControlPanelPort));
			ControlPanel.SetConsole(this.console);
		}
		else
		{
			EntityPlayer player = new GameObject("Player").AddComponent<EntityPlayer>();
			player.EntityName = "Player";
			this.World.AddLocalPlayer(player);
			player.Respawn(RespawnType.NewGame);
			this.guiInGame = new GUIInGame(this);
			this.localPlayerMustSpawn = true;
		}
		GameStats.Set(EnumGameStats.GameState, 1);
		Log.Out("Game started" + (GameManager.IsDedicatedServer ? " (dedicated server)" : string.Empty));
	}

	private void Update()
	{
		foreach (KeyValuePair<float, System.Action> explosion in this.pendingExplosions.ToArray())
		{
			if (explosion.Key <= Time.time)
			{
				this.pendingExplosions.Remove(explosion);
				explosion.Value();
			}
		}
		GameTimer.Instance.ticks++;
		this.fps.Update();
		this.World.Tick();
		GameObject environment = (GameManager.IsDedicatedServer || this.worldEnvironment != null) ? null : GameObject.Find("WorldEnvironment");
		if (environment != null)
		{
			this.worldEnvironment = environment.GetComponent<WorldEnvironment>() ?? environment.AddComponent<WorldEnvironment>();
			this.worldEnvironment.Init(new WorldCreationData(), this.World, this.biomeProvider);
		}
		if (this.worldEnvironment != null)
		{
			this.worldEnvironment.WorldTimeChanged();
		}
		this.biomeIntensityTracker.SendBiomeIntensityUpdates(this.biomeProvider);
		GUIWindowRespawn respawn = (GUIWindowRespawn)this.windowManager.GetWindow(EnumNGUIWindow.Respawn.ToString());
		EntityPlayer localPlayer = this.World.GetLocalPlayer();
		if (localPlayer != null && localPlayer.IsDead() && !this.localPlayerSpawning)
		{
			this.localPlayerMustSpawn = true;
		}
		if (this.localPlayerMustSpawn && respawn != null)
		{
			this.localPlayerMustSpawn = false;
			this.localPlayerSpawning = true;
			respawn.SetBedrollChoiceActive(localPlayer.SpawnPoints.Count > 0);
			this.windowManager.Open(respawn, true);
		}
		else if (this.localPlayerSpawning && !this.windowManager.IsWindowOpen(respawn.ID))
		{
			this.localPlayerSpawning = false;
			localPlayer.Respawn(respawn.IsSpawnOnBedroll ? RespawnType.OnBedroll : RespawnType.NearBedroll);
		}
		if (this.guiInGame != null)
		{
			this.guiInGame.Update();
		}
		this.showDebugWindows(GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled));
		this.windowManager.Update();
		this.console.Update();
	}

	private void OnGUI()
	{
		this.windowManager.OnGUI();
		if (this.guiInGame != null)
		{
			this.guiInGame.OnGUI();
		}
	}

	/// <summary>The debug windows are open while the debug menu is on; the start point's window, opened from one of them, closes with them.</summary>
	private void showDebugWindows(bool _show)
	{
		foreach (string id in new string[] { SpawnDebugWindow.WindowId, PropertiesSelectionWindow.WindowId, VisibilityWindow.WindowId, PlaceholderWindow.WindowId })
		{
			if (_show && !this.windowManager.IsWindowOpen(id))
			{
				this.windowManager.Open(id, false);
			}
			else if (!_show && this.windowManager.IsWindowOpen(id))
			{
				this.windowManager.Close(id);
			}
		}
		if (!_show)
		{
			this.windowManager.Close(SpawnPointPropsWindow.WindowId);
		}
	}

	public bool IsEditMode()
	{
		return this.World.IsEditor();
	}

	public NetworkView GetRPCNetworkView()
	{
		return this.networkView;
	}

	/// <summary>On the server: a client's console line.</summary>
	private void RPC_ServerCommand(string _playerName, string _command, NetworkMessageInfo _info)
	{
		this.console.ExecuteCmdFromClient(_info.sender, _playerName, _command);
	}

	/// <summary>On a client: a line that the server's console printed for it.</summary>
	private void RPC_Console(string _line, bool _bError)
	{
		this.console.PrintLine(_line);
	}

	/// <summary>Drops the item stack into the world at the position, spread by up to _randomPosAdd.</summary>
	public void DropEntityItemServer(int _rawData, int _count, Vector3 _pos, Vector3 _initialMotion, Vector3 _randomPosAdd, float _lifetime, int _entityId)
	{
		EntityItem item = new GameObject("EntityItem").AddComponent<EntityItem>();
		item.itemStack = new ItemStack(new ItemValue(_rawData), _count);
		item.position = _pos + new Vector3(Random.value * _randomPosAdd.x, Random.value * _randomPosAdd.y, Random.value * _randomPosAdd.z);
		item.motion = _initialMotion;
		item.lifetime = _lifetime;
		this.World.AddEntity(item);
	}

	/// <summary>Particles are the engine's part.</summary>
	public void SpawnParticleEffect(ParticleEffect _pe, bool _bLocal, int _entityThatCausedIt)
	{
	}

	/// <summary>
	/// After the delay, the block at the explosion's position goes first when asked, then every block
	/// within the explosion's block radius takes its block damage (a block that this destroys is
	/// destroyed by the explosion), and every living entity within its entity radius takes its entity
	/// damage.
	/// </summary>
	public void ExplosionServer(Vector3 _worldPos, Quaternion _rotation, byte[] _explosionData, int _entityId, float _delay, bool _bRemoveBlockAtExplPosition)
	{
		ExplosionData data = new ExplosionData(_explosionData);
		this.pendingExplosions.Add(new KeyValuePair<float, System.Action>(Time.time + _delay, () =>
		{
			Vector3i center = World.worldToBlockPos(_worldPos);
			if (_bRemoveBlockAtExplPosition)
			{
				this.World.SetBlockRPC(center, BlockValue.Air);
			}
			for (int x = -data.BlockRadius; x <= data.BlockRadius; x++)
			{
				for (int y = -data.BlockRadius; y <= data.BlockRadius; y++)
				{
					for (int z = -data.BlockRadius; z <= data.BlockRadius; z++)
					{
						Vector3i pos = center + new Vector3i(x, y, z);
						BlockValue blockValue = this.World.GetBlock(pos);
						if (blockValue.type == 0 || x * x + y * y + z * z > data.BlockRadius * data.BlockRadius)
						{
							continue;
						}
						if ((float)blockValue.damage + data.BlockDamage >= Constants.MaxBlockDamage)
						{
							Block.list[blockValue.type].OnBlockDestroyedByExplosion(this.World, pos, blockValue, _entityId);
							this.World.SetBlockRPC(pos, BlockValue.Air);
						}
						else
						{
							Block.list[blockValue.type].DamageBlock(this.World, pos, blockValue, data.BlockDamage, _entityId);
						}
					}
				}
			}
			foreach (Entity entity in this.World.GetEntities())
			{
				if (entity is EntityAlive && Vector3.Distance(entity.GetPosition(), _worldPos) <= (float)data.EntityRadius)
				{
					((EntityAlive)entity).DamageEntity(new DamageSource(EnumDamageSourceType.Undef) { attackerEntityId = _entityId }, (int)data.EntityDamage, false);
				}
			}
		}));
	}

	/// <summary>
	/// A player asks to open a tile entity; it is granted when no other player holds it. A loot
	/// container is filled at its first search. The local player then gets the window that fits it.
	/// </summary>
	public void TELockServer(int _x, int _y, int _z, int _tileEntityId, int _entityIdThatOpenedIt)
	{
		Vector3i pos = new Vector3i(_x, _y, _z);
		int holder;
		if (this.lockedTileEntities.TryGetValue(pos, out holder) && holder != _entityIdThatOpenedIt && this.World.GetEntity(holder) != null)
		{
			return;
		}
		this.lockedTileEntities[pos] = _entityIdThatOpenedIt;
		TileEntity te = this.World.GetTileEntity(pos);
		if (te is TileEntityLootContainer)
		{
			((TileEntityLootContainer)te).Touch();
		}
		if (_entityIdThatOpenedIt != this.World.GetLocalPlayerId())
		{
			return;
		}
		if (te is TileEntityLootContainer)
		{
			((GUIWindowLoot)this.windowManager.GetWindow(GUIWindowLoot.ID)).SetTileEntity(Localization.Get(Block.list[this.World.GetBlock(pos).type].GetBlockName()), (TileEntityLootContainer)te);
			this.windowManager.Open(GUIWindowLoot.ID, true);
		}
		else if (te is TileEntityCampfire)
		{
			((GUIWindowCampfire)this.windowManager.GetWindow(GUIWindowCampfire.ID)).SetTileEntity((TileEntityCampfire)te);
			this.windowManager.Open(GUIWindowCampfire.ID, true);
		}
		else if (te is TileEntityForge)
		{
			((GUIWindowForge)this.windowManager.GetWindow(GUIWindowForge.ID)).SetTileEntity((TileEntityForge)te);
			this.windowManager.Open(GUIWindowForge.ID, true);
		}
	}

	/// <summary>The window of a tile entity was closed: another player may open it.</summary>
	public void TEUnlockServer(int _x, int _y, int _z, int _tileEntityId)
	{
		this.lockedTileEntities.Remove(new Vector3i(_x, _y, _z));
	}

	/// <summary>A spawn point block is gone: no player spawns there any more.</summary>
	public void SpawnPointRemoved(int _x, int _y, int _z)
	{
		foreach (EntityPlayer player in this.World.GetPlayers())
		{
			player.SpawnPoints.Remove(new Vector3i(_x, _y, _z));
		}
	}

	public PersistentPlayerList GetPersistentPlayerList()
	{
		return this.persistentPlayerList;
	}

	public void ShowTooltip(string _key)
	{
		Log.Out(Localization.Get(_key));
	}

	/// <summary>Sends the chat line to this game and to every connected client.</summary>
	public void SendChatMessage(string _text, int _senderId, string _playerName)
	{
		this.networkView.RPC("RPC_ChatMessage", RPCMode.All, new object[]
		{
			_text,
			_senderId,
			_playerName
		});
	}

	/// <summary>A chat line: logged, and shown in the chat window where there is one.</summary>
	private void RPC_ChatMessage(string _text, int _senderId, string _playerName)
	{
		Log.Out("Chat: '" + _playerName + "':" + _text);
		NGuiWindowChat chat = (NGuiWindowChat)Object.FindObjectOfType(typeof(NGuiWindowChat));
		if (chat != null)
		{
			chat.AddLine(_playerName, _text);
		}
	}

	public void Shutdown()
	{
		this.console.UnregisterLogCallback();
		if (this.telnetServer != null)
		{
			this.telnetServer.Stop();
		}
		ControlPanel.End();
		Application.Quit();
	}
}
