/// <summary>
/// Handles "shownexthordetime" by asking the world's aiDirector to display the wandering horde
/// time. When the world has no aiDirector, the command does nothing and prints nothing. Parameters
/// are ignored.
/// </summary>
public class ShowNextHordeTimeCommand : ConsoleCommand 
{
    private GameManager gameManager;

    public ShowNextHordeTimeCommand(ConsoleSdtd _console, GameManager gm) : base(_console)
    {
        this.gameManager = gm;
    }

    public override string[] Names()
    {
        return new string[]
        {
            "shownexthordetime"
        };
    }

    public override void Run(string[] _params)
    {
        if (this.gameManager.World.aiDirector != null)
        {
            this.gameManager.World.aiDirector.DisplayWanderingHordeTime();
        }
    }

    public override string Description()
    {
        return "Displays the wandering horde time";
    }
}
