using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The server's connected clients: each logs in with its player's name and id, is refused while
/// banned, and otherwise brings its player into the world.
/// </summary>
public class ConnectionManager : SingletonMonoBehaviour<ConnectionManager>, INetConnectionCallbacks
{
	/// <summary>The id of this machine's player; 0 where no sign-in service gave one.</summary>
	public ulong LocalPlayerId;

	private List<ClientInfo> clients = new List<ClientInfo>();

	/// <summary>On a client: its connection to the server.</summary>
	public NetConnection ServerConnection
	{
		get { return new NetConnection(base.GetComponent<NetworkView>()); }
	}

	public List<ClientInfo> GetClients()
	{
		return new List<ClientInfo>(this.clients);
	}

	public int GetEntityIdForClientId(int _clientId)
	{
		ClientInfo client = this.clients.Find((ClientInfo c) => c.clientId == _clientId);
		return (client != null) ? client.entityId : -1;
	}

	public void SetIsLoggedIn(int _clientId, bool _loggedIn)
	{
		ClientInfo client = this.clients.Find((ClientInfo c) => c.clientId == _clientId);
		if (client != null)
		{
			client.loggedIn = _loggedIn;
		}
	}

	/// <summary>Sends the package to the client whose player has this entity id.</summary>
	public void SendToConnectedClients(int _entityId, int _channel, NetPackage _package)
	{
		foreach (ClientInfo client in this.clients)
		{
			if (client.entityId == _entityId)
			{
				this.sendPackage(client.networkPlayer, _package);
			}
		}
	}

	private void sendPackage(NetworkPlayer _to, NetPackage _package)
	{
		base.GetComponent<NetworkView>().RPC("RPC_NetPackage", _to, new object[]
		{
			_package.ToBytes()
		});
	}

	private void OnPlayerConnected(NetworkPlayer _networkPlayer)
	{
		this.clients.Add(new ClientInfo
		{
			clientId = _networkPlayer.id,
			networkPlayer = _networkPlayer
		});
	}

	private void OnPlayerDisconnected(NetworkPlayer _networkPlayer)
	{
		ClientInfo client = this.clients.Find((ClientInfo c) => c.networkPlayer == _networkPlayer);
		if (client == null)
		{
			return;
		}
		this.clients.Remove(client);
		if (client.entityId != -1)
		{
			Entity.gameManager.biomeIntensityTracker.RemovePlayer((EntityPlayer)Entity.gameManager.World.GetEntity(client.entityId));
			Entity.gameManager.World.RemoveEntity(client.entityId);
		}
	}

	/// <summary>A client presents its player's name and id; a banned id, or one that the whitelist leaves out, is refused.</summary>
	private void RPC_PlayerLogin(string _playerName, string _playerId, NetworkMessageInfo _info)
	{
		ClientInfo client = this.clients.Find((ClientInfo c) => c.networkPlayer == _info.sender);
		if (client == null)
		{
			return;
		}
		bool banned = Entity.gameManager.adminTools.IsBanned(_playerId);
		if (banned || !Entity.gameManager.adminTools.IsAllowedToJoin(_playerId))
		{
			string reason = banned ? "Banned" : "Not on the whitelist";
			Log.Out("Refused player " + _playerName + " (" + _playerId + "): " + reason);
			this.sendPackage(client.networkPlayer, new BanNoticeMessage(reason));
			this.sendPackage(client.networkPlayer, new DisconnectMessage());
			Network.CloseConnection(client.networkPlayer, true);
			return;
		}
		SingletonMonoBehaviour<Authenticator>.Instance.AddPlayer(_playerName, _playerId);
		EntityPlayer player = new GameObject(_playerName).AddComponent<EntityPlayer>();
		player.EntityName = _playerName;
		Entity.gameManager.World.AddPlayer(player);
		client.playerId = _playerId;
		client.entityId = player.entityId;
		client.loggedIn = true;
		Entity.gameManager.biomeIntensityTracker.AddPlayer(player);
		Log.Out("Player " + _playerName + " (" + _playerId + ") joined the game");
	}

	/// <summary>A package from the other side: made from its type byte, read and processed.</summary>
	private void RPC_NetPackage(byte[] _data, NetworkMessageInfo _info)
	{
		System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(_data));
		NetPackage package = NetPackage.Create((NetPackageType)reader.ReadByte());
		package.Read(reader);
		package.Process(Entity.gameManager.World, this);
	}
}
