using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Starts the game's named threads and keeps the names of those still running.
/// </summary>
public class ThreadMaster
{
	private static List<string> names = new List<string>();

	public static List<string> ThreadNames
	{
		get
		{
			lock (ThreadMaster.names)
			{
				return new List<string>(ThreadMaster.names);
			}
		}
	}

	public static Thread Create(string _name, ThreadStart _start)
	{
		Thread thread = new Thread(() =>
		{
			try
			{
				_start();
			}
			finally
			{
				lock (ThreadMaster.names)
				{
					ThreadMaster.names.Remove(_name);
				}
			}
		});
		thread.Name = _name;
		thread.IsBackground = true;
		lock (ThreadMaster.names)
		{
			ThreadMaster.names.Add(_name);
		}
		thread.Start();
		return thread;
	}
}
