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

	private ConsoleSdtd console;

	private NetTelnetServer telnetServer;

	private NetworkView networkView;

	private void Awake()
	{
		GameManager.IsDedicatedServer = System.Array.IndexOf(Environment.GetCommandLineArgs(), "-dedicated") >= 0;
		Entity.gameManager = this;
		GamePrefs.InitDefaults();
		GamePrefs.Set(EnumGamePrefs.DedicatedServer, GameManager.IsDedicatedServer);
		GameStats.InitDefaults();
		this.networkView = base.gameObject.AddComponent<NetworkView>();
		this.World = new World();
		this.windowManager = new GUIWindowManager();
		this.console = new ConsoleSdtd(this);
		this.windowManager.Add(this.console);
		this.addCommands();
	}

	private void addCommands()
	{
		this.console.AddCommand(new AiDebugCommand(this.console));
		this.console.AddCommand(new DebugMenuCommand(this.console, this));
		this.console.AddCommand(new EnableScopeCommand(this.console));
		this.console.AddCommand(new GameOverCommand(this.console, this));
		this.console.AddCommand(new ListThreadsCommand(this.console));
		this.console.AddCommand(new SayCommand(this.console, this));
		this.console.AddCommand(new ShutdownCommand(this.console, this));
		this.console.AddCommand(new SoundDebugCommand(this.console));
	}

	private void Start()
	{
		Network.InitializeServer(32, 25000, false);
		if (GameManager.IsDedicatedServer)
		{
			this.telnetServer = new NetTelnetServer(this.console, GamePrefs.GetInt(EnumGamePrefs.TelnetPort));
			this.console.SetTelnetServer(this.telnetServer);
		}
		else
		{
			EntityPlayer player = new GameObject("Player").AddComponent<EntityPlayer>();
			player.EntityName = "Player";
			this.World.AddLocalPlayer(player);
		}
		GameStats.Set(EnumGameStats.GameState, 1);
		Log.Out("Game started" + (GameManager.IsDedicatedServer ? " (dedicated server)" : string.Empty));
	}

	private void Update()
	{
		this.World.Tick();
		this.windowManager.Update();
		this.console.Update();
	}

	private void OnGUI()
	{
		this.windowManager.OnGUI();
	}

	public NetworkView GetRPCNetworkView()
	{
		return this.networkView;
	}

	public void SendChatMessage(string _text, int _senderId, string _playerName)
	{
		Log.Out("Chat: '" + _playerName + "':" + _text);
	}

	public void Shutdown()
	{
		this.console.UnregisterLogCallback();
		if (this.telnetServer != null)
		{
			this.telnetServer.Stop();
		}
		Application.Quit();
	}
}
