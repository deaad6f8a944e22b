using System;
using System.Collections.Generic;

/// <summary>
/// The server's admins, moderators and whitelist (player id to permission level, 0 the highest), its
/// bans (player id to the time the ban ends) and the permission level that each command needs.
/// </summary>
public class AdminTools
{
	/// <summary>The level of a player who is neither admin nor moderator.</summary>
	public const int cDefaultPlayerLevel = 1000;

	/// <summary>The level that a command without a permission entry needs.</summary>
	public const int cDefaultCommandLevel = 0;

	private Dictionary<string, int> admins = new Dictionary<string, int>();

	private Dictionary<string, int> moderators = new Dictionary<string, int>();

	private Dictionary<string, int> whitelist = new Dictionary<string, int>();

	private Dictionary<string, DateTime> bans = new Dictionary<string, DateTime>();

	private Dictionary<string, int> commandPermissions = new Dictionary<string, int>();

	public void AddAdmin(string _playerId, int _level)
	{
		this.admins[_playerId] = _level;
	}

	public void UpdateAdmin(string _playerId, int _level)
	{
		this.admins[_playerId] = _level;
	}

	public void RemoveAdmin(string _playerId)
	{
		this.admins.Remove(_playerId);
	}

	public void AddModerator(string _playerId, int _level)
	{
		this.moderators[_playerId] = _level;
	}

	public void UpdateModerator(string _playerId, int _level)
	{
		this.moderators[_playerId] = _level;
	}

	public void RemoveModerator(string _playerId)
	{
		this.moderators.Remove(_playerId);
	}

	public void AddWhitelist(string _playerId, int _level)
	{
		this.whitelist[_playerId] = _level;
	}

	public void RemoveWhitelist(string _playerId)
	{
		this.whitelist.Remove(_playerId);
	}

	/// <summary>While the whitelist holds anyone, only its players, the admins and the moderators may join.</summary>
	public bool IsAllowedToJoin(string _playerId)
	{
		return this.whitelist.Count == 0 || (_playerId != null && (this.whitelist.ContainsKey(_playerId) || this.admins.ContainsKey(_playerId) || this.moderators.ContainsKey(_playerId)));
	}

	public void AddBan(string _playerId, DateTime _until)
	{
		this.bans[_playerId] = _until;
	}

	/// <summary>A ban holds until its end time has passed.</summary>
	public bool IsBanned(string _playerId)
	{
		DateTime until;
		return _playerId != null && this.bans.TryGetValue(_playerId, out until) && until > DateTime.Now;
	}

	public void AddCommandPermission(string _command, int _level)
	{
		this.commandPermissions[_command] = _level;
	}

	public void UpdateCommandPermission(string _command, int _level)
	{
		this.commandPermissions[_command] = _level;
	}

	public void RemoveCommandPermission(string _command)
	{
		this.commandPermissions.Remove(_command);
	}

	/// <summary>The best (lowest) of the player's admin, moderator and whitelist levels.</summary>
	public int GetPlayerLevel(string _playerId)
	{
		int level = AdminTools.cDefaultPlayerLevel;
		int value;
		if (_playerId != null && this.admins.TryGetValue(_playerId, out value))
		{
			level = Math.Min(level, value);
		}
		if (_playerId != null && this.moderators.TryGetValue(_playerId, out value))
		{
			level = Math.Min(level, value);
		}
		if (_playerId != null && this.whitelist.TryGetValue(_playerId, out value))
		{
			level = Math.Min(level, value);
		}
		return level;
	}

	/// <summary>The level of the first of the command's names that has a permission entry.</summary>
	public int GetCommandLevel(string[] _names)
	{
		int value;
		foreach (string name in _names)
		{
			if (name.Length > 0 && this.commandPermissions.TryGetValue(name, out value))
			{
				return value;
			}
		}
		return AdminTools.cDefaultCommandLevel;
	}

	public bool IsAllowedToRunCommand(string _playerId, string[] _names)
	{
		return this.GetPlayerLevel(_playerId) <= this.GetCommandLevel(_names);
	}
}
