/// <summary>
/// Console command that sets the GameState game stat to the fixed value its description calls
/// GameOver; parameters are ignored.
/// </summary>
public class GameOverCommand : ConsoleCommand
{
    private GameManager gameManager;

    public GameOverCommand(ConsoleSdtd _console, GameManager _gm) : base(_console)
    {
        this.gameManager = _gm;
    }

    public override string[] Names() => new[] { "gameover", "go" };

    public override void Run(string[] _params)
    {
        GameStats.Set(EnumGameStats.GameState, 2);
    }

    public override string Description() => "sets the game state to GameOver";
}
