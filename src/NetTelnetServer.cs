/*
 * Serves the console over TCP. The constructor listens on every local address and starts an accept
 * thread, and each accepted client gets its own thread that reads ASCII lines into the console's
 * command queue. The client list is shared by these threads, WriteToClient and Stop, so each of
 * them touches it only under its lock. The accept loop ends when AcceptTcpClient throws a
 * SocketException, as it does once Stop has stopped the listener.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

/// <summary>
/// The console over telnet: every line that a client sends is queued as a console command, and every
/// console line goes to every connected client.
/// </summary>
public class NetTelnetServer
{
	private ConsoleSdtd console;

	private TcpListener listener;

	private List<TcpClient> clients = new List<TcpClient>();

	public NetTelnetServer(ConsoleSdtd _console, int _port)
	{
		this.console = _console;
		this.listener = new TcpListener(IPAddress.Any, _port);
		this.listener.Start();
		ThreadMaster.Create("TelnetListener", new System.Threading.ThreadStart(this.acceptClients));
		Log.Out("Started telnet server on port " + _port);
	}

	private void acceptClients()
	{
		try
		{
			while (true)
			{
				TcpClient client = this.listener.AcceptTcpClient();
				lock (this.clients)
				{
					this.clients.Add(client);
				}
				// client is declared inside the loop, so each thread's lambda captures its own
				// connection.
				ThreadMaster.Create("TelnetClient " + client.Client.RemoteEndPoint, () => this.readClient(client));
			}
		}
		catch (SocketException)
		{
		}
	}

	private void readClient(TcpClient _client)
	{
		try
		{
			StreamReader reader = new StreamReader(_client.GetStream(), Encoding.ASCII);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				// Lines that are empty or only whitespace are never queued.
				line = line.Trim();
				if (line.Length > 0)
				{
					this.console.QueueCommand(line);
				}
			}
		}
		catch (IOException)
		{
		}
		// Reached when the client ends the stream or a read fails, so the client is dropped and
		// closed.
		lock (this.clients)
		{
			this.clients.Remove(_client);
		}
		_client.Close();
	}

	public void WriteToClient(string _line)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(_line + "\r\n");
		lock (this.clients)
		{
			// Loops over a copy so that removing a failed client does not break the enumeration.
			foreach (TcpClient client in this.clients.ToArray())
			{
				try
				{
					client.GetStream().Write(bytes, 0, bytes.Length);
				}
				catch (IOException)
				{
					this.clients.Remove(client);
				}
			}
		}
	}

	public void Stop()
	{
		this.listener.Stop();
		lock (this.clients)
		{
			foreach (TcpClient client in this.clients)
			{
				client.Close();
			}
			this.clients.Clear();
		}
	}
}
