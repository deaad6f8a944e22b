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

	private void Awake()
	{
		GameManager.IsDedicatedServer = System.Array.IndexOf(Environment.GetCommandLineArgs(), "-dedicated") >= 0;
		GamePrefs.InitDefaults();
		GamePrefs.Set(EnumGamePrefs.DedicatedServer, GameManager.IsDedicatedServer);
		this.World = new World();
	}

	private void Start()
	{
		Log.Out("Game started" + (GameManager.IsDedicatedServer ? " (dedicated server)" : string.Empty));
	}

	private void Update()
	{
		this.World.Tick();
	}

	public void Shutdown()
	{
		Application.Quit();
	}
}
