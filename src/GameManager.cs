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
		base.gameObject.AddComponent<ConnectionManager>();
		base.gameObject.AddComponent<Authenticator>();
		this.World = new World();
		this.windowManager = new GUIWindowManager();
		this.console = new ConsoleSdtd(this);
		this.windowManager.Add(this.console);
		this.addCommands();
	}

	private void addCommands()
	{
		this.console.AddCommand(new AdminCommand(this.console, this));
		this.console.AddCommand(new AiDebugCommand(this.console));
		this.console.AddCommand(new BanCommand(this.console, this));
		this.console.AddCommand(new CommandPermissionCommand(this.console, this));
		this.console.AddCommand(new DebugMenuCommand(this.console, this));
		this.console.AddCommand(new EnableScopeCommand(this.console));
		this.console.AddCommand(new GameOverCommand(this.console, this));
		this.console.AddCommand(new KickCommand(this.console, this));
		this.console.AddCommand(new ListThreadsCommand(this.console));
		this.console.AddCommand(new ModCommand(this.console, this));
		this.console.AddCommand(new SayCommand(this.console, this));
		this.console.AddCommand(new ShutdownCommand(this.console, this));
		this.console.AddCommand(new SoundDebugCommand(this.console));
		this.console.AddCommand(new WhitelistCommand(this.console, this));
	}

	private void Start()
	{
		Network.InitializeServer(32, 25000, false);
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
		ControlPanel.End();
		Application.Quit();
	}
}
