/// <summary>
/// A number of one item.
/// </summary>
public class ItemStack
{
	public static ItemStack Empty = new ItemStack(ItemValue.None, 0);

	public ItemValue itemValue;

	public int count;

	public ItemStack()
	{
		this.itemValue = ItemValue.None;
	}

	public ItemStack(ItemValue _itemValue, int _count)
	{
		this.itemValue = _itemValue;
		this.count = _count;
	}

	public bool IsEmpty()
	{
		return this.count < 1 || this.itemValue.type == 0;
	}

	public void Clear()
	{
		this.itemValue = ItemValue.None;
		this.count = 0;
	}

	/// <summary>Whether _count more fit onto this stack.</summary>
	public bool CanStack(int _count)
	{
		return this.count + _count <= ItemClass.list[this.itemValue.type].StackNumber;
	}

	/// <summary>Whether anything more fits onto this stack.</summary>
	public bool CanStackPartly(int _count)
	{
		return _count > 0 && this.count < ItemClass.list[this.itemValue.type].StackNumber;
	}

	public static ItemStack[] Clone(ItemStack[] _stacks)
	{
		ItemStack[] copy = new ItemStack[_stacks.Length];
		for (int i = 0; i < _stacks.Length; i++)
		{
			copy[i] = _stacks[i].Clone();
		}
		return copy;
	}

	public static ItemStack[] GetSlice(ItemStack[] _stacks, int _start, int _length)
	{
		ItemStack[] slice = new ItemStack[_length];
		System.Array.Copy(_stacks, _start, slice, 0, _length);
		return slice;
	}

	public ItemStack Clone()
	{
		return new ItemStack(this.itemValue, this.count);
	}
}
