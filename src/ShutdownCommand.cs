/*
 * Console command that prints a notice and then asks the GameManager to shut the game down; it
 * ignores any parameters.
 */
using UnityEngine;

public class ShutdownCommand : ConsoleCommand
{
    private GameManager gameManager;

    public ShutdownCommand(ConsoleSdtd _console, GameManager _gm) : base(_console)
    {
        this.gameManager = _gm;
    }

    public override string[] Names() => new[] { "shutdown", string.Empty };

    public override void Run(string[] _params)
    {
        m_Console.PrintLine("Shutting server down...");
        this.gameManager.Shutdown();
    }

    public override string Description() => "shuts down the game";
}
