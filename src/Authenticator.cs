using System.Collections.Generic;

/// <summary>
/// Knows the player id that each player's client presented when it connected.
/// </summary>
public class Authenticator : SingletonMonoBehaviour<Authenticator>
{
	private Dictionary<string, string> playerIds = new Dictionary<string, string>();

	public string GetPlayerId(string _playerName)
	{
		string id;
		lock (this.playerIds)
		{
			this.playerIds.TryGetValue(_playerName, out id);
		}
		return id;
	}
}
