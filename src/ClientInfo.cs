using UnityEngine;

/// <summary>
/// A connected client: its connection, the id that it presented and the entity of its player.
/// </summary>
public class ClientInfo
{
	public int clientId;

	public NetworkPlayer networkPlayer;

	public string playerId;

	public int entityId = -1;

	public bool loggedIn;
}
