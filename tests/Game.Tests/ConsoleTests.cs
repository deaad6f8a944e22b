/*
 * Drives the in-game console through typed lines, the console window, key events, another logging
 * thread and a telnet socket. Scene.Type runs each given line as a command and returns the console
 * output they produce, and assertions look for exact message texts in it. Some tests switch to
 * client mode or change static flags, and then check what ran or what changed.
 */
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class ConsoleTests
{
	[Fact]
	public void HelpListsEveryCommandAndAnUnknownWordIsAnError()
	{
		GameManager gm = Scene.Start();
		// Both lines run in one call, so the help text and the error for the unknown word appear
		// in the same output.
		string output = Scene.Type(gm, "help", "nosuchword");
		Assert.Contains("listthreads, lt => lists all threads", output);
		Assert.Contains("shutdown => shuts down the game", output);
		Assert.Contains("say => Sends a message to all connected clients", output);
		Assert.Contains("*** ERROR: unknown command 'nosuchword'", output);
	}

	[Fact]
	public void TheConsoleWindowRunsATypedLineRecallsTheLastWithOneUpArrowAndClosesOnItsButton()
	{
		GameManager gm = Scene.Start();
		gm.windowManager.Open(Scene.Console(gm), true);
		string output = Scene.Output(() =>
		{
			Scene.KeyEvent(KeyCode.Return, "say one");
			Scene.KeyEvent(KeyCode.Return, "say two");
			// Up arrow recalls the last entered line, and Return runs it again, so "say two" is
			// echoed a second time.
			Scene.KeyEvent(KeyCode.UpArrow, null);
			Scene.KeyEvent(KeyCode.Return, null);
		});
		// Only echoed input lines, which start with "> ", are kept, which leaves the chat output
		// out of the comparison.
		Assert.Equal(new[] { "> say one", "> say two", "> say two" }, System.Array.FindAll(output.Split(System.Environment.NewLine), (string l) => l.StartsWith("> ")));
		Assert.Contains("Chat: 'Server': one", output);
		GUI.Press("Close");
		Scene.Frames(1);
		Assert.False(gm.windowManager.IsWindowOpen(ConsoleSdtd.WindowName));
	}

	[Fact]
	public void TheConsoleWindowDrawsWhileAnotherThreadLogs()
	{
		GameManager gm = Scene.Start();
		bool done = false;
		System.Exception drawn = null;
		Scene.Output(() =>
		{
			// The logger thread keeps calling Debug.Log until the done flag is set, so every draw
			// happens while logging is going on.
			Thread logger = new Thread(() =>
			{
				// Volatile reads and writes of done make sure the logger sees the stop flag set by
				// this thread and ends.
				while (!Volatile.Read(ref done))
				{
					Debug.Log("from another thread");
				}
			});
			logger.Start();
			// Record.Exception captures any exception from the 300 draws instead of throwing it,
			// so the logger thread is still stopped and joined before the assertion.
			drawn = Record.Exception(() =>
			{
				for (int i = 0; i < 300; i++)
				{
					Scene.Console(gm).DrawWindow(true);
				}
			});
			Volatile.Write(ref done, true);
			logger.Join();
		});
		Assert.Null(drawn);
	}

	[Fact]
	public void LoopRepeatsACommandUntilTheNextOne()
	{
		GameManager gm = Scene.Start();
		Scene.Type(gm, "loop lt");
		// The sleeps of just over one second give the loop time to repeat at least once; the typed
		// empty line then collects the output produced so far.
		Thread.Sleep(1100);
		string looped = Scene.Type(gm, string.Empty);
		Assert.Contains("1 ===", looped);
		Assert.Contains("Threads:", looped);
		// A new command ends the loop, so no further "===" separators appear after "clear".
		Scene.Type(gm, "clear");
		Thread.Sleep(1100);
		Assert.DoesNotContain("===", Scene.Type(gm, string.Empty));
	}

	[Fact]
	public void ListThreadsShowsTheTelnetListener()
	{
		GameManager gm = Scene.Start();
		Assert.Contains("1. TelnetListener", Scene.Type(gm, "lt"));
	}

	[Fact]
	public void EnableScopeSwitchesAScopeOnOnlyForOne()
	{
		GameManager gm = Scene.Start();
		// "1" enables the scope and "true" is taken as a disable, while "es" without parameters is
		// a syntax error.
		string output = Scene.Type(gm, "es ai 1", "es ai true", "es");
		Assert.Contains("Enabled scope ai", output);
		Assert.Contains("Disabled scope ai", output);
		Assert.Contains("Syntax error in params!", output);
	}

	[Fact]
	public void OnAClientOnlyClientCommandsRunHere()
	{
		GameManager gm = Scene.Start(false);
		// With isServer cleared, "es" still runs but "lt" produces no thread list.
		Network.isServer = false;
		string output = Scene.Type(gm, "es net 1", "lt");
		Assert.Contains("Enabled scope net", output);
		Assert.DoesNotContain("Threads:", output);
	}

	[Fact]
	public void DebugTogglesPrintTheirNewState()
	{
		GameManager gm = Scene.Start();
		string output = Scene.Type(gm, "aiddebug", "sounddebug", "dm");
		// The expected text is built from the flag after the toggle has run, so the test passes
		// whichever state the flag started in.
		Assert.Contains("AIDirector debug output is " + (AIDirector.DebugOutput ? "ON." : "OFF."), output);
		Assert.Contains("SoundManager debug output is " + (AudioManager.AudioManager.DebugOutput ? "ON." : "OFF."), output);
		Assert.Contains("debugmenu on", output);
		bool before = AIDirector.DebugOutput;
		// A second aiddebug must flip the flag compared with its value before the call.
		Scene.Type(gm, "aiddebug");
		Assert.NotEqual(before, AIDirector.DebugOutput);
	}

	[Fact]
	public void SaySendsAChatLineFromServerToTheLogAndTheClients()
	{
		GameManager gm = Scene.Start();
		Peer client = new Peer("Reader", "400001");
		Assert.Contains("Chat: 'Server': hello world", Scene.Type(gm, "say hello world"));
		Assert.Equal(new[] { "Server: hello world" }, client.chatLines);
	}

	[Fact]
	public void GameOverSetsTheGameState()
	{
		GameManager gm = Scene.Start();
		Assert.Equal(1, GameStats.GetInt(EnumGameStats.GameState));
		Scene.Type(gm, "go");
		Assert.Equal(2, GameStats.GetInt(EnumGameStats.GameState));
	}

	[Fact]
	public void ShutdownPrintsAndQuits()
	{
		GameManager gm = Scene.Start();
		Assert.Contains("Shutting server down...", Scene.Type(gm, "shutdown"));
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void TelnetClientTypesCommandsAndReadsTheConsole()
	{
		GameManager gm = Scene.Start();
		using (TcpClient client = new TcpClient("127.0.0.1", GamePrefs.GetInt(EnumGamePrefs.TelnetPort)))
		{
			StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
			StreamReader reader = new StreamReader(client.GetStream());
			writer.WriteLine("say via telnet");
			// Waits up to 40 rounds of 50 ms, stepping a frame each round so the game can handle
			// the telnet input, until the socket has data to read.
			for (int i = 0; i < 40 && client.Available == 0; i++)
			{
				Thread.Sleep(50);
				Scene.Frames(1);
			}
			Assert.Equal("Chat: 'Server': via telnet", reader.ReadLine());
		}
	}
}
