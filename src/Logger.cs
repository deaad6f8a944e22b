using System.Collections.Generic;

/// <summary>
/// The debug scopes that are switched on.
/// </summary>
public class Logger
{
	public static Logger Main = new Logger();

	private HashSet<string> enabledScopes = new HashSet<string>();

	public void EnableScope(string _scope, bool _enabled)
	{
		if (_enabled)
		{
			this.enabledScopes.Add(_scope);
		}
		else
		{
			this.enabledScopes.Remove(_scope);
		}
	}
}
