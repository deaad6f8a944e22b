/*
 * In-game console window that captures Unity log messages into a bounded, lock-guarded list, draws
 * them colored by severity above a command field, and dispatches typed, queued or client-sent
 * commands to registered ConsoleCommand objects. Every line passes through AddEntry, which also
 * forwards its text to the telnet server and, on a dedicated server, to the ControlPanel output
 * buffer. Commands reach ExecuteCommand from the text field, RunCommand, or commandQueue, which
 * Update drains one entry per call. ExecuteCmdFromClient sets isRemoteExecution so that PrintLine
 * sends output back over RPC instead of logging locally. A "loop " prefix stores a command that
 * Update reruns each time its timeout elapses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class ConsoleSdtd : ConsoleWindow
{
	/// <summary>
	/// One captured line; DrawWindow uses only Text and Type.
	/// </summary>
	private struct LogEntry
	{
		public string Text;

		public LogType Type;

		public string StackTrace;

		public LogEntry(string _text, string _stackTrace, LogType _type)
		{
			this.Text = _text;
			this.StackTrace = _stackTrace;
			this.Type = _type;
		}
	}

	public static string WindowName = typeof(ConsoleSdtd).Name;

	/// <summary>
	/// Stopwatch milliseconds at the last loop run, compared in Update against
	/// loopCommand.Timeout().
	/// </summary>
	private long lastLoopTime;

	private int loopCount;

	/// <summary>
	/// Index into history; set to history.Count after each add, so the first UpArrow shows the
	/// newest entry.
	/// </summary>
	private int historyIndex;

	private ConsoleCommand loopCommand;

	private bool focusCommandField;

	private NetTelnetServer telnetServer;

	public GameManager gameManager;

	/// <summary>
	/// True only while ExecuteCmdFromClient runs; PrintLine then sends to remotePlayer by RPC.
	/// </summary>
	private bool isRemoteExecution;

	private NetworkPlayer remotePlayer;

	/// <summary>
	/// A huge y offset makes the scroll view open at the bottom of the log.
	/// </summary>
	private Vector2 scrollPosition = new Vector2(0f, float.MaxValue);

	/// <summary>
	/// Capped at 300 entries by AddEntry and always locked, because the log callback is threaded
	/// and can add entries off the main thread.
	/// </summary>
	private List<ConsoleSdtd.LogEntry> logEntries = new List<ConsoleSdtd.LogEntry>();

	protected Stopwatch sw = new Stopwatch();

	private List<ConsoleCommand> commands = new List<ConsoleCommand>();

	private List<string> history = new List<string>();

	private string commandInput = string.Empty;

	/// <summary>
	/// Filled by QueueCommand, possibly from another thread, and drained in Update.
	/// </summary>
	private List<string> commandQueue = new List<string>();

	public ConsoleSdtd(GameManager _gameManager) : base(ConsoleSdtd.WindowName, new Rect(0f, 0f, Screen.width, Screen.height / 3))
	{
		this.sw.Start();
		this.gameManager = _gameManager;
		// The threaded callback means OnLogMessage may run off the main thread, which is why
		// logEntries is locked.
		Application.RegisterLogCallbackThreaded(new Application.LogCallback(this.OnLogMessage));
	}

	public void UnregisterLogCallback()
	{
		Application.RegisterLogCallbackThreaded(null);
	}

	public void SetTelnetServer(NetTelnetServer _listener)
	{
		this.telnetServer = _listener;
	}

	/// <summary>
	/// Every log type keeps the message text unchanged; Assert and Exception also try to open the
	/// window.
	/// </summary>
	private void OnLogMessage(string message, string stackTrace, LogType type)
	{
		string text = string.Empty;
		switch (type)
		{
		case LogType.Log:
			text = message;
			break;
		case LogType.Error:
			text = message;
			break;
		case LogType.Assert:
			text = message;
			this.OpenOnProblem(message);
			break;
		case LogType.Exception:
			text = message;
			this.OpenOnProblem(message);
			break;
		case LogType.Warning:
			text = message;
			break;
		}
		this.AddEntry(new ConsoleSdtd.LogEntry(text, stackTrace, type));
	}

	/// <summary>
	/// Messages with either of these two prefixes never force the console open.
	/// </summary>
	private void OpenOnProblem(string message)
	{
		if (message.StartsWith("Can't send RPC"))
		{
			return;
		}
		if (message.StartsWith("You are trying to load data from"))
		{
			return;
		}
		if (!this.windowManager.IsWindowOpen(ConsoleSdtd.WindowName))
		{
			this.windowManager.Open(this, true);
		}
	}

	/// <summary>
	/// Only the list is locked; forwarding happens outside the lock. The 301st add removes index 0,
	/// so the count returns to 300 and the oldest line is lost.
	/// </summary>
	private void AddEntry(ConsoleSdtd.LogEntry entry)
	{
		lock (this.logEntries)
		{
			this.logEntries.Add(entry);
			if (this.logEntries.Count > 300)
			{
				this.logEntries.RemoveAt(0);
			}
		}
		if (this.telnetServer != null)
		{
			this.telnetServer.WriteToClient(entry.Text);
		}
		if (GameManager.IsDedicatedServer && ControlPanel.IsStarted())
		{
			ControlPanel.AddTextToOutputBuffer(entry.Text);
		}
	}

	public override void DrawWindow(bool _inputActive)
	{
		int x = 0;
		int y = 0;
		int width = Screen.width;
		int height = Screen.height / 3;
		GUI.Box(new Rect(x, y, width, height), string.Empty);
		this.scrollPosition = GUILayout.BeginScrollView(this.scrollPosition, GUILayout.Width(width), GUILayout.Height(height));
		lock (this.logEntries)
		{
			foreach (ConsoleSdtd.LogEntry current in this.logEntries)
			{
				switch (current.Type)
				{
				case LogType.Log:
					GUI.color = Color.white;
					break;
				case LogType.Warning:
					GUI.color = Color.yellow;
					break;
				case LogType.Error:
				case LogType.Assert:
				case LogType.Exception:
					GUI.color = Color.red;
					break;
				}
				GUILayout.Label(current.Text);
				// Negative spacing packs consecutive labels closer together.
				GUILayout.Space(-10f);
			}
		}
		GUILayout.Space(10f);
		GUILayout.EndScrollView();
		GUI.color = Color.white;
		// This name must match the string passed to GUI.FocusControl below.
		GUI.SetNextControlName("CommandField");
		this.commandInput = GUI.TextField(new Rect(x, height, width - 50, 23f), this.commandInput);

		// The focus request set by OnOpen is applied once, on the next draw.
		if (this.focusCommandField)
		{
			this.focusCommandField = false;
			GUI.FocusControl("CommandField");
		}
		// Returning here skips the key handling below for this frame.
		if (GUI.Button(new Rect(x + width - 50, height, 50f, 23f), "Close"))
		{
			this.isClosable = false;
			this.windowManager.Close(this);
			return;
		}
		if (Event.current.isKey && Event.current.type == EventType.KeyDown)
		{
			if (Event.current.keyCode == KeyCode.Escape)
			{
				this.windowManager.Close(this);
			}
			if (Event.current.keyCode == KeyCode.Return && this.commandInput.Length > 0)
			{
				this.PrintLine("> " + this.commandInput);
				this.ExecuteCommand(this.commandInput, false);
				// Consecutive duplicate commands are not stored, and historyIndex is reset only
				// when a command is added.
				if (this.history.Count == 0 || !this.history[this.history.Count - 1].Equals(this.commandInput))
				{
					this.history.Add(this.commandInput);
					this.historyIndex = this.history.Count;
				}
				this.commandInput = string.Empty;
			}
			// The key at index 17 of the default input table also closes the window and discards
			// the typed text.
			if (Event.current.keyCode == CustomInputs.Instance.default_inputKeys[17])
			{
				this.windowManager.Close(this);
				this.commandInput = string.Empty;
			}
			// Up stops at 0 and Down stops at Count-1. With history [a,b] and index 2: Up gives
			// "b", Up gives "a", and a further Up stays on "a".
			if (Event.current.keyCode == KeyCode.UpArrow && this.history.Count > 0)
			{
				this.historyIndex = Mathf.Max(0, this.historyIndex - 1);
				this.commandInput = this.history[this.historyIndex];
			}
			if (Event.current.keyCode == KeyCode.DownArrow && this.history.Count > 0)
			{
				this.historyIndex = Mathf.Min(this.history.Count - 1, this.historyIndex + 1);
				this.commandInput = this.history[this.historyIndex];
			}
		}
	}

	public override void Update()
	{
		// Loop runs always pass empty arguments, whatever followed the command name.
		if (this.loopCommand != null && this.sw.ElapsedMilliseconds - this.lastLoopTime > this.loopCommand.Timeout())
		{
			this.PrintLine(string.Empty + (this.loopCount += 1) + " ===");
			this.lastLoopTime = this.sw.ElapsedMilliseconds;
			this.loopCommand.Run(new string[0]);
		}
		// Only one queued command runs per Update; it runs while the lock is held, so QueueCommand
		// blocks until it finishes.
		if (this.commandQueue.Count > 0)
		{
			lock (this.commandQueue)
			{
				string command = this.commandQueue[0];
				this.commandQueue.RemoveAt(0);
				this.ExecuteCommand(command, false);
			}
		}
	}

	/// <summary>
	/// Remote output goes only to the requesting player. Local output goes to stdout and the log,
	/// and the view scrolls to the bottom.
	/// </summary>
	public void PrintLine(string _line)
	{
		if (this.isRemoteExecution)
		{
			this.gameManager.GetRPCNetworkView().RPC("RPC_Console", this.remotePlayer, _line, false);
			return;
		}
		System.Console.WriteLine(_line);
		this.AddEntry(new ConsoleSdtd.LogEntry(_line, string.Empty, LogType.Log));
		this.scrollPosition.y = 100000f;
	}

	public void ClearLog()
	{
		lock (this.logEntries)
		{
			this.logEntries.Clear();
		}
	}

	public void PrintHelp()
	{
		this.AddEntry(new ConsoleSdtd.LogEntry("*** Commands ***", string.Empty, LogType.Log));
		foreach (ConsoleCommand current in this.commands)
		{
			current.Help(this);
		}
	}

	public void AddCommand(ConsoleCommand _cmd)
	{
		this.commands.Add(_cmd);
	}

	/// <summary>
	/// Only the first space-separated word is compared with each command's non-empty names; the
	/// first registered match wins.
	/// </summary>
	public ConsoleCommand getCommand(string _command)
	{
		string[] words = _command.Split(' ');
		foreach (ConsoleCommand current in this.commands)
		{
			string[] names = current.Names();
			for (int i = 0; i < names.Length; i++)
			{
				string name = names[i];
				if (name.Length > 0 && name.Equals(words[0]))
				{
					return current;
				}
			}
		}
		return null;
	}

	public void QueueCommand(string _command)
	{
		lock (this.commandQueue)
		{
			this.commandQueue.Add(_command);
		}
	}

	/// <summary>
	/// forceLocal makes the command run here even on a client whose command lacks
	/// IsExecuteOnClient.
	/// </summary>
	public void RunCommand(string _command)
	{
		this.ExecuteCommand(_command, true);
	}

	/// <summary>
	/// Holding the queue lock keeps remote execution from interleaving with a queued command in
	/// Update; finally clears the remote flag even if the command throws.
	/// </summary>
	public void ExecuteCmdFromClient(NetworkPlayer _networkPlayer, string _playerID, string _command)
	{
		LanvezoLogFunctions.ExecuteCmdFromClient(this, _networkPlayer, _playerID, _command);
		lock (this.commandQueue)
		{
			this.isRemoteExecution = true;
			this.remotePlayer = _networkPlayer;
			try
			{
				this.ExecuteRemoteCommand(_playerID, _command);
			}
			finally
			{
				this.isRemoteExecution = false;
			}
		}
	}

	/// <summary>
	/// Arguments are the words after the first, so "kick bob now" gives ["bob","now"]; the player
	/// name is turned into an id through the Authenticator before ExecuteRemote.
	/// </summary>
	private void ExecuteRemoteCommand(string playerName, string command)
	{
		string[] words = command.Split(' ');
		if (words.Length == 0)
		{
			this.PrintLine("*** ERROR: empty command '" + command + "'");
			return;
		}
		ConsoleCommand consoleCommand = this.getCommand(command);
		if (consoleCommand != null)
		{
			string[] args = new string[words.Length - 1];
			for (int i = 1; i < words.Length; i++)
			{
				args[i - 1] = words[i];
			}
			consoleCommand.ExecuteRemote(this.GetPlayerId(playerName), args);
			return;
		}
		this.PrintLine("*** ERROR: unknown command '" + words[0] + "'");
	}

	/// <summary>
	/// Any call cancels a running loop. "clear" and "help" are handled before lookup. A "loop "
	/// command is only stored, not run now, and Update runs it once its timeout has passed since
	/// lastLoopTime.
	/// </summary>
	private void ExecuteCommand(string command, bool forceLocal)
	{
		if (command.Length == 0)
		{
			return;
		}
		this.loopCommand = null;
		this.loopCount = 0;
		bool isLoop = false;
		if (command.StartsWith("loop "))
		{
			isLoop = true;
			command = command.Substring(5);
		}
		string[] words = command.Split(' ');
		if (words.Length == 0)
		{
			return;
		}
		if (words[0].Equals("clear"))
		{
			this.ClearLog();
			return;
		}
		if (words[0].Equals("help"))
		{
			this.PrintHelp();
			return;
		}
		ConsoleCommand consoleCommand = this.getCommand(words[0]);
		// An unknown command is an error only on the server; on a client it falls through and is
		// forwarded.
		if (consoleCommand == null && Network.isServer)
		{
			this.PrintLine("*** ERROR: unknown command '" + words[0] + "'");
			return;
		}
		if (consoleCommand != null && (forceLocal || Network.isServer || consoleCommand.IsExecuteOnClient))
		{
			if (isLoop)
			{
				this.loopCommand = consoleCommand;
			}
			else
			{
				string[] args = new string[words.Length - 1];
				for (int i = 1; i < words.Length; i++)
				{
					args[i - 1] = words[i];
				}
				consoleCommand.Run(args);
			}
			return;
		}
		// Sends the command, with any "loop " prefix already stripped, to the server as the local
		// player's name.
		this.gameManager.GetRPCNetworkView().RPC("RPC_ServerCommand", RPCMode.Server, this.gameManager.World.GetLocalPlayer().EntityName, command);
	}

	private string GetPlayerId(string playerName)
	{
		return SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(playerName);
	}

	public override void OnOpen()
	{
		this.focusCommandField = true;
	}
}
