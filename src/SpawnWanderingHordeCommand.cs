/// <summary>
/// Handles "spawnwanderinghorde" by calling SpawnWanderingHorde(false) on the world's aiDirector;
/// parameters are ignored and nothing is printed.
/// </summary>
public class SpawnWanderingHordeCommand : ConsoleCommand
{
    private GameManager gameManager;

    public SpawnWanderingHordeCommand(ConsoleSdtd _console, GameManager gm) : base(_console)
    {
        this.gameManager = gm;
    }

    public override string[] Names()
    {
        return new string[] {
            "spawnwanderinghorde"
        };
    }

    public override void Run(string[] _params)
    {
        this.gameManager.World.aiDirector.SpawnWanderingHorde(false);
    }

    public override string Description()
    {
        return "Spawns a wandering horde of zombies";
    }
}
