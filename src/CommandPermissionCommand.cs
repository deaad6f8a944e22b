/// <summary>
/// Handles the "cp" console command, which manages the permission level attached to a console
/// command name through gameManager.adminTools. The first parameter picks add, remove or update,
/// and the second is the command name, passed on as typed with no check that such a command exists.
/// Add and update also need a third parameter, read with int.Parse, which throws on text that is
/// not an integer. Without it they print the usage and an example such as "cp add dm 0". Fewer than
/// two parameters print the usage, and an unknown action prints nothing.
/// </summary>
public class CommandPermissionCommand : ConsoleCommand
{
    private GameManager gameManager;

    public CommandPermissionCommand(ConsoleSdtd _console, GameManager _gm)
        : base(_console)
    {
        this.gameManager = _gm;
    }

    public override string[] Names()
    {
        return new string[]
        {
            "cp",
            string.Empty
        };
    }

    public override void Run(string[] _params)
    {
        if (_params.Length >= 2)
        {
            string action = _params[0];
            string commandName = _params[1];
            if (action == "add")
            {
                if (_params.Length >= 3)
                {
                    this.gameManager.adminTools.AddCommandPermission(commandName, int.Parse(_params[2]));
                    this.m_Console.PrintLine(string.Format("command {0} added to command permissions with permission level of {1}.", commandName, _params[2]));
                }
                else
                {
                    this.m_Console.PrintLine("Missing permission level, use \"cp add command permission_level\"");
                    this.m_Console.PrintLine("example: \"cp add dm 0\"");
                }
            }
            else if (action == "remove")
            {
                this.gameManager.adminTools.RemoveCommandPermission(commandName);
                this.m_Console.PrintLine(string.Format("{0} removed from command permissions", commandName));
            }
            else if (action == "update")
            {
                if (_params.Length >= 3)
                {
                    this.gameManager.adminTools.UpdateCommandPermission(commandName, int.Parse(_params[2]));
                    this.m_Console.PrintLine(string.Format("command {0} updated with permission level of {1}.", commandName, _params[2]));
                }
                else
                {
                    this.m_Console.PrintLine("Missing permission level, use \"cp update command permission_level\"");
                    this.m_Console.PrintLine("example: \"cp update dm 1\"");
                }
            }
        }
        else
        {
            this.m_Console.PrintLine("Invalid syntax. " + this.Description());
        }
    }

    public override string Description()
    {
        return "command permission control, use cp add command permissionLevel, cp remove command, cp update command permissionLevel";
    }
}
