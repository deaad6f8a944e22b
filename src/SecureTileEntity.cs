using System.Collections.Generic;

/// <summary>
/// The tile entity of a lockable container: a loot container with an owner, a lock, a password and
/// the players it lets in.
/// </summary>
public class SecureTileEntity : TileEntityLootContainer
{
	public bool bPlayerStorage;

	private string owner;

	private bool locked;

	private string password = string.Empty;

	private List<string> allowedUsers = new List<string>();

	public SecureTileEntity(Chunk _chunk) : base(_chunk)
	{
	}

	/// <summary>Empties the container and forgets its owner, lock, password and users.</summary>
	public void SetEmpty()
	{
		for (int i = 0; i < this.items.Length; i++)
		{
			this.items[i].Clear();
		}
		this.owner = null;
		this.locked = false;
		this.password = string.Empty;
		this.allowedUsers.Clear();
		this.bPlayerStorage = false;
	}

	public void SetOwner(string _playerId)
	{
		this.owner = _playerId;
	}

	public string GetOwner()
	{
		return this.owner;
	}

	public bool IsOwner(string _playerId)
	{
		return this.owner != null && this.owner == _playerId;
	}

	public bool IsLocked()
	{
		return this.locked;
	}

	public void SetLocked(bool _locked)
	{
		this.locked = _locked;
	}

	public bool HasPassword()
	{
		return this.password.Length > 0;
	}

	public void SetPassword(string _password)
	{
		this.password = _password;
	}

	/// <summary>The right password lets the user in from now on.</summary>
	public bool CheckPassword(string _password, string _playerId)
	{
		if (!this.HasPassword() || _password != this.password)
		{
			return false;
		}
		this.allowedUsers.Add(_playerId);
		return true;
	}

	/// <summary>The owner and the users who gave the password are let in.</summary>
	public bool IsUserAllowed(string _playerId)
	{
		return this.IsOwner(_playerId) || this.allowedUsers.Contains(_playerId);
	}
}
