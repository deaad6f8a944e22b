using System.Collections.Generic;

/// <summary>
/// The tile entity of a lockable container: its items, its loot list, its owner, whether it is
/// locked, its password and the players it lets in.
/// </summary>
public class SecureTileEntity2 : TileEntity
{
	public ushort lootListIndex;

	public ItemStack[] items = new ItemStack[0];

	public bool bPlayerStorage;

	public bool bTouched;

	public bool bWasTouched;

	private string owner;

	private bool locked;

	private string password = string.Empty;

	private List<string> allowedUsers = new List<string>();

	public SecureTileEntity2(Chunk _chunk) : base(_chunk)
	{
	}

	public void SetContainerSize(int _size)
	{
		this.items = new ItemStack[_size];
		for (int i = 0; i < _size; i++)
		{
			this.items[i] = ItemStack.Empty.Clone();
		}
	}

	/// <summary>Empties the container and forgets its owner, lock, password and users.</summary>
	public void SetEmpty()
	{
		foreach (ItemStack stack in this.items)
		{
			stack.Clear();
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

	/// <summary>The owner and the users who gave the password are let in.</summary>
	public bool IsUserAllowed(string _playerId)
	{
		return this.IsOwner(_playerId) || this.allowedUsers.Contains(_playerId);
	}
}
