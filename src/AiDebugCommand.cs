/*
 * Each run of "aiddebug" flips the static AIDirector.DebugOutput flag and prints its new state.
 * The flag is shared, so two runs in a row leave it as it was.
 */
using UnityEngine;

public class AiDebugCommand : ConsoleCommand
{
    public AiDebugCommand(ConsoleSdtd _console) : base(_console)
    {
    }

    public override string[] Names()
    {
        return new string[] {
            "aiddebug"
        };
    }

    public override void Run(string[] _params)
    {
        AIDirector.DebugOutput = !AIDirector.DebugOutput;
        if (AIDirector.DebugOutput)
        {
            this.m_Console.PrintLine("AIDirector debug output is ON.");
            return;
        }
        this.m_Console.PrintLine("AIDirector debug output is OFF.");
    }

    public override string Description()
    {
        return "Toggles AIDirector debug output.";
    }
}
