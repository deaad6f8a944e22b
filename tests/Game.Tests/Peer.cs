using System.Collections.Generic;
using UnityEngine;

/// <summary>Plays a client's part on the engine's network: it connects, logs its player in and keeps what the server sends it.</summary>
public class Peer
{
	public NetworkPlayer player;

	public List<string> consoleLines = new List<string>();

	public List<string> chatLines = new List<string>();

	public List<NetPackageType> packages = new List<NetPackageType>();

	public Peer(string _name, string _playerId)
	{
		this.player = Network.Connect((string _rpc, object[] _args) =>
		{
			if (_rpc == "RPC_Console")
			{
				this.consoleLines.Add((string)_args[0]);
			}
			else if (_rpc == "RPC_ChatMessage")
			{
				this.chatLines.Add((string)_args[2] + ":" + (string)_args[0]);
			}
			else if (_rpc == "RPC_NetPackage")
			{
				this.packages.Add((NetPackageType)((byte[])_args[0])[0]);
			}
		});
		Network.Send(this.player, "RPC_PlayerLogin", _name, _playerId);
	}

	public void Command(string _name, string _command)
	{
		Network.Send(this.player, "RPC_ServerCommand", _name, _command);
	}
}
