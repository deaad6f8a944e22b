using System.Collections.Generic;

/// <summary>
/// Knows the player id that each player's client presented when it connected; an unknown name has
/// the empty id. The sign-in service that would check the id is not part of the game.
/// </summary>
public class Authenticator : SingletonMonoBehaviour<Authenticator>
{
	private Dictionary<string, string> playerIds = new Dictionary<string, string>();

	public void AddPlayer(string _playerName, string _playerId)
	{
		lock (this.playerIds)
		{
			this.playerIds[_playerName] = _playerId;
		}
	}

	public string GetPlayerId(string _playerName)
	{
		string id;
		lock (this.playerIds)
		{
			if (!this.playerIds.TryGetValue(_playerName, out id))
			{
				id = string.Empty;
			}
		}
		return id;
	}
}
