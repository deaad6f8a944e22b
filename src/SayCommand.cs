/// <summary>
/// Broadcasts all parameters as a single chat message sent as "Server".
/// </summary>
public class SayCommand : ConsoleCommand
{
    private GameManager gameManager;

    public SayCommand(ConsoleSdtd _console, GameManager _gm) : base(_console)
    {
        this.gameManager = _gm;
    }

    public override string[] Names()
    {
        return new string[] {
            "say",
            string.Empty
        };
    }

    public override void Run(string[] _params)
    {
        string message = string.Empty;
        // Every word is prefixed with a space, so the message starts with one. With no parameters, an
        // empty message is still sent.
        for (int i = 0; i < _params.Length; i++)
        {
            message = message + " " + _params[i];
        }

        this.gameManager.SendChatMessage(message, -1, "Server");
    }

    public override string Description() {
        return "Sends a message to all connected clients";
    }
}
