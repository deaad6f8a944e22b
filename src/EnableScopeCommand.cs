/// <summary>
/// Console command, run on the client, that enables or disables a named logging scope on
/// Logger.Main. One argument enables the scope, two arguments give the scope and a flag, and any
/// other count prints a syntax error.
/// </summary>
public class EnableScopeCommand : ConsoleCommand
{
    public EnableScopeCommand(ConsoleSdtd _console) : base(_console)
    {
        IsExecuteOnClient = true;
    }

    public override string[] Names()
    {
        return new[] { "enablescope", "es" };
    }

    public override void Run(string[] _params)
    {
        if (_params.Length == 1)
        {
            Logger.Main.EnableScope(_params[0], true);
            m_Console.PrintLine("Enabled scope " + _params[0]);
        }
        else if (_params.Length == 2)
        {
            // Only the exact text "1" enables; "0", "true" or any other text disables.
            bool enabled = _params[1].Equals("1");
            Logger.Main.EnableScope(_params[0], enabled);
            m_Console.PrintLine((enabled ? "Enabled" : "Disabled") + " scope " + _params[0]);
        }
        else
        {
            m_Console.PrintLine("Syntax error in params!");
        }
    }

    public override string Description() => "toggle debug scope";
}
