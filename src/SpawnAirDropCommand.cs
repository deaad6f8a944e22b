/// <summary>
/// Handles "spawnairdrop" by calling SpawnAirDrop on the world's aiDirector; parameters are ignored
/// and nothing is printed.
/// </summary>
public class SpawnAirDropCommand : ConsoleCommand
{
    private GameManager gameManager;

    public SpawnAirDropCommand(ConsoleSdtd _console, GameManager gm) : base(_console)
    {
        this.gameManager = gm;
    }

    public override string[] Names()
    {
        return new string[] {
            "spawnairdrop"
        };
    }

    public override void Run(string[] _params)
    {
        this.gameManager.World.aiDirector.SpawnAirDrop();
    }

    public override string Description() {
        return "Spawns an air drop";
    }
}
