/*
 * Console command, runnable on the client, that flips the DebugMenuEnabled game preference and
 * prints the result, but only when DebugInterface allows the debug menu.
 */
using UnityEngine;

public class DebugMenuCommand : ConsoleCommand
{
    public DebugMenuCommand(ConsoleSdtd _console, GameManager _gm) : base(_console)
    {
        IsExecuteOnClient = true;
    }

    public override string[] Names() => new[] { "debugmenu", "dm" };

    public override void Run(string[] _params)
    {
        if (DebugInterface.Instance.IsDebugMenuEnabled())
        {
            // The new value is the negation of the stored one, and _params is not read.
            GamePrefs.Set(EnumGamePrefs.DebugMenuEnabled, !GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled));
            m_Console.PrintLine("debugmenu " + (GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled) ? "on" : "off"));
        }
        else
        {
            m_Console.PrintLine("debugmenu disabled for this user");
        }
    }

    public override string Description() => "enables/disables the debugmenu (param=on|off)";
}
