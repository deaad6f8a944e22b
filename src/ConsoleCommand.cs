/// <summary>
/// A command of the console: its names, its description and what it runs.
/// </summary>
public abstract class ConsoleCommand
{
	protected ConsoleSdtd m_Console;

	public bool IsExecuteOnClient;

	public ConsoleCommand(ConsoleSdtd _console)
	{
		this.m_Console = _console;
	}

	public abstract string[] Names();

	public abstract string Description();

	public abstract void Run(string[] _params);

	/// <summary>How many milliseconds a looped command waits between two runs.</summary>
	public virtual int Timeout()
	{
		return 1000;
	}

	public virtual void Help(ConsoleSdtd _console)
	{
		string names = string.Empty;
		foreach (string name in this.Names())
		{
			if (name.Length > 0)
			{
				names = names + ((names.Length > 0) ? ", " : string.Empty) + name;
			}
		}
		_console.PrintLine(names + " => " + this.Description());
	}

	/// <summary>Runs the command for a connected player whose permission level allows it.</summary>
	public virtual void ExecuteRemote(string _playerId, string[] _params)
	{
		if (!this.m_Console.gameManager.adminTools.IsAllowedToRunCommand(_playerId, this.Names()))
		{
			this.m_Console.PrintLine("*** ERROR: you are not allowed to run '" + this.Names()[0] + "'");
			return;
		}
		this.Run(_params);
	}
}
