using System.Collections.Generic;

/// <summary>
/// The tile entity of a container: its items (columns x rows), its loot list and whether it was
/// searched before; its listeners hear of each change.
/// </summary>
public class TileEntityLootContainer : TileEntity
{
	public ushort lootListIndex;

	public ItemStack[] items = new ItemStack[0];

	/// <summary>Searched (and filled from its loot list); bWasTouched: as it was before the search that is going on.</summary>
	public bool bTouched;

	public bool bWasTouched;

	public List<ITileEntityChangedListener> listeners = new List<ITileEntityChangedListener>();

	private Vector2i containerSize;

	private bool ignoreServerUpdates;

	public TileEntityLootContainer(Chunk _chunk) : base(_chunk)
	{
	}

	public void SetContainerSize(Vector2i _size)
	{
		this.containerSize = _size;
		this.items = new ItemStack[_size.x * _size.y];
	}

	public Vector2i GetContainerSize()
	{
		return this.containerSize;
	}

	public ItemStack[] GetItems()
	{
		return this.items;
	}

	/// <summary>How long searching takes, in seconds.</summary>
	public float GetOpenTime()
	{
		return LootContainer.lootList[this.lootListIndex].openTime;
	}

	public void UpdateSlot(int _idx, ItemStack _itemStack)
	{
		this.items[_idx] = _itemStack;
	}

	/// <summary>While the player edits the container, changes from the server do not overwrite it.</summary>
	public void IgnoreServerUpdates(bool _ignore)
	{
		this.ignoreServerUpdates = _ignore;
	}

	/// <summary>The first search fills the container from its loot list.</summary>
	public void Touch()
	{
		if (!this.bTouched)
		{
			this.bTouched = true;
			LootContainer.lootList[this.lootListIndex].SpawnItems(this.items);
		}
	}

	public void SetModified()
	{
		foreach (ITileEntityChangedListener listener in this.listeners.ToArray())
		{
			listener.OnTileEntityChanged(this, 0);
		}
	}
}
