using System.Collections.Generic;

/// <summary>
/// What the server keeps of each player by player id.
/// </summary>
public class PersistentPlayerList
{
	private Dictionary<string, PersistentPlayerData> players = new Dictionary<string, PersistentPlayerData>();

	public PersistentPlayerData GetPlayerData(string _playerId)
	{
		PersistentPlayerData data;
		this.players.TryGetValue(_playerId ?? string.Empty, out data);
		return data;
	}
}
