/// <summary>
/// A number of one item, as a value: a copy is a new stack, two stacks are equal when their item and
/// count are, and a new array of them holds empty stacks.
/// </summary>
public struct ItemStack
{
	public static ItemStack Empty = new ItemStack(ItemValue.None, 0);

	public ItemValue itemValue;

	public int count;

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

	public override bool Equals(object _obj)
	{
		return _obj is ItemStack other && other.count == this.count && other.itemValue.Equals(this.itemValue);
	}

	public override int GetHashCode()
	{
		return this.itemValue.GetHashCode() * 31 + this.count;
	}
}
