using System.Collections.Generic;

/// <summary>
/// A player's access list: the ids of the players that it shares its things with.
/// </summary>
public class PersistentPlayerData
{
	public HashSet<string> ACL = new HashSet<string>();
}
